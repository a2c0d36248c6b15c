using UnityEngine;

enum MenuState
{
	Main,
	Play
}

[System.Serializable]
public class menuScript : MonoBehaviour
{
	Rect controlBox;
	Rect buttonBox;
	MenuState menuState;
	int skillButtonWidth;
	Texture2D PlayTexture;
	Texture2D CreditsTexture;
	Texture2D GarageTexture;
	Texture2D RaceTexture;
	Texture2D GhostTexture;
	Texture2D CircuitTexture;
	Texture2D ExitTexture;
	Texture2D BackTexture;
	public Texture2D PlayTextureUp;
	public Texture2D PlayTextureDown;
	public Texture2D CreditsTextureUp;
	public Texture2D CreditsTextureDown;
	public Texture2D GarageTextureUp;
	public Texture2D GarageTextureDown;
	public Texture2D RaceTextureUp;
	public Texture2D RaceTextureDown;
	public Texture2D GhostTextureUp;
	public Texture2D GhostTextureDown;
	public Texture2D CircuitTextureUp;
	public Texture2D CircuitTextureDown;
	public Texture2D ExitTextureUp;
	public Texture2D ExitTextureDown;
	public Texture2D BackTextureUp;
	public Texture2D BackTextureDown;
	GUIScale guiScale;
	public Texture BackgroundTexture;
	public GUISkin customSkin;
	

	virtual public void Start ()
	{
		PlayerPrefs.SetInt("TestMode", 0);
		
		//Construct our control box
		controlBox = new Rect(500,500, 300, 100);
		//Calculate skillButtonWidth. We want our control box to have a 10 pixel outside border and we
		//want 3 equally spaced buttons inside it with a 10 pixel spacing. We take the width of our
		//control configured in the line above, subtract 20 top and 20 bottom to get the total borderless
		//area, and then divide that by 3 to get our ideal button width if spacing is 10
		skillButtonWidth = (int)((controlBox.width - 20 - 20)/3);
		
		//fixed width for the menu buttons
		float buttonWidth = 180;
		//center the button box horizontally around x = 120
		buttonBox = new Rect(120 - buttonWidth * 0.5f, 50, buttonWidth, 90);
		
		menuState = MenuState.Main;
		
		guiScale = (GUIScale)gameObject.GetComponentInChildren(typeof(GUIScale));
		
		// initialize performance game settings
		// huge spring constants make impulse dampers that oscillate exponentially
		// which in turn causes physically unrealistic motions of the wheel, but man do they good!
		if (!PlayerPrefs.HasKey("FWCDamper")) {
			// raise this value to raise the maximum movement rate of the damper.
			// DO IT.
			// audible stretching at 10000
			PlayerPrefs.SetFloat("FWCDamper", 560.0f);
			// I have no idea why but this needs to be somewhere above 1.2, at least with this damper
			// configuration
			PlayerPrefs.SetFloat("FWCDistance", 1.68f);
			// raise this to create larger impulses that push the wheel out.
			PlayerPrefs.SetFloat("FWCSpring", 9350.0f);
			// same as above but for rear wheels
			PlayerPrefs.SetFloat("RWCDamper", 660.0f);
			PlayerPrefs.SetFloat("RWCDistance", 1.445f);
			PlayerPrefs.SetFloat("RWCSpring", 9950.0f);
		}
		
		ClearButtons();
	}
	
	public virtual void ClearButtons()
	{
		ClearMainButtons();
		ClearPlayButtons();
	}
	
	public virtual void ClearMainButtons()
	{
		PlayTexture = PlayTextureUp;
		CreditsTexture = CreditsTextureUp;
		GarageTexture = GarageTextureUp;
		RaceTexture = RaceTextureUp;
	}
	
	public virtual void ClearPlayButtons()
	{
		GhostTexture = GhostTextureUp;
		CircuitTexture = CircuitTextureUp;
		ExitTexture = ExitTextureUp;
		BackTexture = BackTextureUp;
	}
	
	virtual public void OnGUI()
	{
		//handle background textures I know it's deprecated whatever
		if(BackgroundTexture)
			GUI.DrawTexture(new Rect(0, 100, Screen.width, Screen.height - 100), BackgroundTexture, ScaleMode.StretchToFill);
		
		
		//set our scaling to make the below always look the same despite screen resolution
		GUI.matrix = guiScale.GetGUIMatrix();
		//Use our custom skin throghout the racecontroller menu
		GUI.skin = customSkin;
		
		switch(menuState)
		{
		case MenuState.Main:
			MainGUI();
			break;
		case MenuState.Play:
			PlayGUI();
			break;
		}
	
		if(GUI.Button(new Rect(25,500, 180, 100), "Tired of the ads?\nTap here."))
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.BrideLor.CheckersOrWreckersMX");
		}
	}
	
	virtual public void MainGUI()
	{
		Rect newRect = buttonBox;
		//race type buttons
		if (GUI.Button(newRect, PlayTexture)){
			ClearButtons();
			PlayTexture = PlayTextureDown;
			menuState = MenuState.Play;
		}
		newRect.y +=  (buttonBox.height + 20);
		if (GUI.Button(newRect, GarageTexture)){
			ClearButtons();
			GarageTexture = GarageTextureDown;
			Application.LoadLevel("Customization");
		}
		newRect.y +=  (buttonBox.height + 20);	
		if (GUI.Button(newRect, CreditsTexture)){
			ClearButtons();
			CreditsTexture = CreditsTextureDown;
			Application.LoadLevel("Credits");
		}
		newRect.y +=  (buttonBox.height + 20);
		if (GUI.Button(newRect, ExitTexture)){
			ClearButtons();
			ExitTexture = ExitTextureDown;
			Application.Quit();
		}
	}
	
	virtual public void PlayGUI()
	{
		Rect newRect = buttonBox;
		if (GUI.Button(newRect, RaceTexture)){
			ClearButtons();
			RaceTexture = RaceTextureDown;
			PlayerPrefs.SetInt("RaceMode", (int)RaceMode.Race);
			Application.LoadLevel("LevelSelect");
		}
		newRect.y +=  (buttonBox.height + 20);
		if (GUI.Button(newRect, GhostTexture)){
			ClearButtons();
			GhostTexture = GhostTextureDown;
			PlayerPrefs.SetInt("RaceMode", (int)RaceMode.TimeTrial);
			Application.LoadLevel("LevelSelect");
		}
		newRect.y +=  (buttonBox.height + 20);
		if (GUI.Button(newRect, CircuitTexture)){
			ClearButtons();
			CircuitTexture = CircuitTextureDown;
			PlayerPrefs.SetInt("RaceMode", (int)RaceMode.Circuit);
			Application.LoadLevel("CircuitSelection");
		}
		newRect.y +=  (buttonBox.height + 20);
		if (GUI.Button(newRect, BackTexture)){
			ClearButtons();
			BackTexture = BackTextureDown;
			menuState = MenuState.Main;
		}
	}
}
