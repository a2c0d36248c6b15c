using UnityEngine;

[System.Serializable]
public class camSwitch2 : MonoBehaviour
{
	public GameObject camera1;
	public GameObject camera2;
	
	GUIScale guiScale;
	
	int cameraMode;
	
	//our custom skin we will use for our new GUI
	public GUISkin customSkin;

	virtual public void Start ()
	{
		// default to in front of the bike for the first run through
		if(!PlayerPrefs.HasKey("CameraMode"))
			PlayerPrefs.SetInt("CameraMode", 0);
		
		guiScale = (GUIScale)gameObject.GetComponentInChildren(typeof(GUIScale));
	
		cameraMode = PlayerPrefs.GetInt("CameraMode");
	
		SetCameraMode(cameraMode);
	}
	
	virtual public void OnGUI()
	{
		//set our scaling to make the below always look the same despite screen resolution
		GUI.matrix = guiScale.GetGUIMatrix();
		
		//Use our custom skin throghout the racecontroller menu
		GUI.skin = customSkin;
		
		if(GUI.Button(new Rect(405, 0, 100, 50), "Camera"))
		{
			cameraMode = (cameraMode + 1) % 2;
			SetCameraMode(cameraMode);
			PlayerPrefs.SetInt("CameraMode", cameraMode);
		}
	}
	
	public virtual void SetCameraMode (int mode)
	{
		camera1.camera.enabled = (mode == 0);
		
		camera2.camera.enabled = (mode == 1);
	}
}
