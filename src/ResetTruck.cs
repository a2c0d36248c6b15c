using UnityEngine;

[System.Serializable]
public class ResetTruck : MonoBehaviour
{
	RaceManager raceManager;
	Rect resetRect;
	GUIScale guiScale;
	
	//our custom skin we will use for our new GUI
	public GUISkin customSkin;
	
	virtual public void Start ()
	{
		GameObject raceManagerGO = GameObject.Find("RaceManager");
		if(raceManagerGO)
			raceManager = (RaceManager)raceManagerGO.GetComponent(typeof(RaceManager));
		
		resetRect = new Rect(295,0,100,50);
		
		guiScale = (GUIScale)gameObject.GetComponentInChildren(typeof(GUIScale));
	}
	
	virtual public void OnGUI()
	{
		//set our scaling to make the below always look the same despite screen resolution
		GUI.matrix = guiScale.GetGUIMatrix();
		//Use our custom skin throghout the racecontroller menu
		GUI.skin = customSkin;
		
		if(raceManager)
			if(GUI.Button(resetRect, "Reset Bike"))
				raceManager.ResetBike();
	}
}
