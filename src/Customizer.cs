using UnityEngine;
using System;

[Serializable]
public class Customizer : MonoBehaviour {
	public SuspensionGUI backLeft;
	public SuspensionGUI backRight;
	public SensitivityGUI sensitivity;
	public GUISkin customSkin;
	public int buttonWidth;
    public int buttonHeight;
	Rect button1Rect;
	Rect button2Rect;
	Rect button3Rect;
	private Texture2D ExitWOSaveTexture;
	private Texture2D ExitAndSaveTexture;
	private Texture2D TestTexture;
	public Texture2D ExitWOSaveTextureUp;
	public Texture2D ExitWOSaveTextureDown;
	public Texture2D ExitAndSaveTextureUp;
	public Texture2D ExitAndSaveTextureDown;
	public Texture2D TestTextureUp;
	public Texture2D TestTextureDown;
    private GUIScale guiScale;
	public Texture BackgroundTexture;
	
	public virtual void Start() {
		// Layout assumes an 800x600 reference: button 1 right-aligned, button 2 at the left,
		// button 3 centred, all along the bottom edge.
		button1Rect = new Rect(750-buttonWidth, 600-buttonHeight, buttonWidth, buttonHeight);
		button2Rect = new Rect(50, 600-buttonHeight, buttonWidth, buttonHeight);
		button3Rect = new Rect(400-0.5f*buttonWidth, 600-buttonHeight, buttonWidth, buttonHeight);
		guiScale = (GUIScale) gameObject.GetComponentInChildren(typeof(GUIScale));

		//make sure test mode is off
		if(PlayerPrefs.GetInt("TestMode",0)==1){ PlayerPrefs.SetInt("TestMode",0); }


		ExitWOSaveTexture = ExitWOSaveTextureUp;
		ExitAndSaveTexture = ExitAndSaveTextureUp;
		TestTexture = TestTextureUp;
	}
			
	public virtual void OnGUI() {
		
		//draw the main background of the scene first, if it exists
		if(BackgroundTexture)
		{
			GUI.DrawTexture(new Rect(0, 100, Screen.width, Screen.height-50), BackgroundTexture, ScaleMode.StretchToFill);
		}

		GUI.matrix = guiScale.GetGUIMatrix();
		GUI.skin = customSkin;
			
		if(GUI.Button(button1Rect, ExitAndSaveTexture))
		{
			ExitAndSaveTexture = ExitAndSaveTextureDown;

			// The two back wheels and the steering sensitivity must be saved before the scene
			// changes.
			backLeft.SaveToPlayerPrefs();
			backRight.SaveToPlayerPrefs();
			sensitivity.SaveToPlayerPrefs();
			
			Application.LoadLevel("menuScene");
		}

		if(GUI.Button(button2Rect, ExitWOSaveTexture))
		{
			ExitWOSaveTexture = ExitWOSaveTextureDown;
			Application.LoadLevel("menuScene");
		}

		if(GUI.Button(button3Rect, TestTexture))
		{
			TestTexture = TestTextureDown;
			//save customized test settings and go to test track
			//(they'll get deleted at end of test)
			backLeft.SaveSettingsForTest();
			backRight.SaveSettingsForTest();

			//set flag so we know to load values after test mode ends.
			PlayerPrefs.SetInt("TestMode",1);

			Application.LoadLevel("testTrack");
		}
    }
}
