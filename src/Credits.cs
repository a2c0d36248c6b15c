using UnityEngine;
using System;

[Serializable]
public class Credits : MonoBehaviour {
	public int buttonWidth;
    public int buttonHeight;
	public GUISkin customSkin;
	private Texture2D MenuTexture;
	public Texture2D MenuTextureUp;
	public Texture2D MenuTextureDown;
	Rect buttonRect;
	private GUIScale guiScale;
	public Texture BackgroundTexture;
	
	public virtual void Start() {
		buttonRect = new Rect(400, 600-buttonHeight, buttonWidth, buttonHeight);
		guiScale = (GUIScale) gameObject.GetComponentInChildren(typeof(GUIScale));
		
		MenuTexture = MenuTextureUp;
	}
			
	public virtual void OnGUI() {

		//draw the main background of the scene first, if it exists
		if(BackgroundTexture)
		{
			// Drawn before GUI.matrix is set, so this rectangle is in real screen pixels, starting
			// 100 pixels down.
			GUI.DrawTexture(new Rect(0, 100, Screen.width, Screen.height-100), BackgroundTexture, ScaleMode.StretchToFill);
		}

		GUI.skin = customSkin;
		GUI.matrix = guiScale.GetGUIMatrix();

		if(GUI.Button(new Rect(300, 500, 200, 100), MenuTexture))
		{
			MenuTexture = MenuTextureDown;
			// The down texture shows only on the frame of the click, because the level load
			// follows straight away.
			Application.LoadLevel("menuScene");
		}
	}

	//jump back to menu when escape key pressed for convenience
	public virtual void Update() {
		// GetKey is true on every frame the key is held, so the load can be requested more than
		// once.
		if(Input.GetKey(KeyCode.Escape))
		{
			//exit to main menu if escape key pressed
			Application.LoadLevel("menuScene");
		}
	}
}
