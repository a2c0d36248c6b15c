using UnityEngine;
using System;

[Serializable]
public class CircuitMenu : MonoBehaviour {
	private GUIScale guiScale;
	public GUISkin customSkin;
	public Texture2D Circuit1Texture;
	public Texture2D Circuit2Texture;
	public Texture2D Circuit3Texture;
	public Texture2D Circuit4Texture;
	public Texture2D Locked2CircuitTexture;
	public Texture2D Locked3CircuitTexture;
	public Texture2D Locked4CircuitTexture;
	public Texture FirstPlaceTexture;
	public Texture SecondPlaceTexture;
	public Texture ThirdPlaceTexture;
	public Texture FourthPlaceTexture;
	private Texture2D MenuTexture;
	public Texture2D MenuTextureUp;
	public Texture2D MenuTextureDown;
	public Texture2D AdvanceTexture;
	public Texture2D SelectCircuitTexture;
	private int unlockedCircuits;
	public Texture BackgroundTexture;

	//we'll record the best ranks for each circuit into an array.
	private int[] bestPlacement;
	
	public CircuitMenu ()
	{
		// Only a placeholder; Start resizes it to NumberOfCircuits().
		bestPlacement = new int[12];
	}
	
	public virtual void Start() {
		guiScale = (GUIScale) gameObject.GetComponentInChildren(typeof(GUIScale));

		//if we don't have a flag to start with only first circuit unlocked, add it.
		if(!PlayerPrefs.HasKey("UnlockedCircuits"))
		{
			// Default of 1 means only circuit index 0 can be picked on a first run.
			PlayerPrefs.SetInt("UnlockedCircuits", 1);
		}

		unlockedCircuits = PlayerPrefs.GetInt("UnlockedCircuits");

		//set the number of circuits
		int numCircuits = CircuitManager.NumberOfCircuits();

		//record that number of circuits into our array
		bestPlacement = new int[numCircuits];

		//go through each circuit and load its best placement.
		for(int i = 0; i < numCircuits; i++)
		{
			// A value of 0 means no result was ever recorded, so none of the 1 to 4 icons is
			// drawn.
			bestPlacement[i] = PlayerPrefs.GetInt("BestRankCircuit" + i, 0);
		}

		MenuTexture = MenuTextureUp;
	}
			
	public virtual void CircuitButton(int x, int y, int circuitNum, Texture2D texture, Texture2D lockedTexture) {
		//enable GUI for circuits that are unlocked
		GUI.enabled = unlockedCircuits >= circuitNum + 1;
			
		//if the button for this circuit is depressed, load that circuit
		if(GUI.Button(new Rect(x, y, 200, 200), (GUI.enabled ? texture : lockedTexture)))
		{
			StartCircuit(circuitNum);
		}

		int placement = bestPlacement[circuitNum];
		
		//hide icon unless circuit has been completed
		if(placement == 1)
		{
			//draw placement icon if it's there
			if(FirstPlaceTexture)
			{		
				GUI.DrawTexture(new Rect(x+2, y+2, 30, 30), FirstPlaceTexture);
			}
		}
		else
		{ 
		    if(placement == 2)
			{
				if(SecondPlaceTexture)
			    {
				    GUI.DrawTexture(new Rect(x+2, y+2, 30, 30), SecondPlaceTexture);
			    }
			}
			else
			{
		        if(placement == 3)
				{
			        if(ThirdPlaceTexture)
			        {
					    GUI.DrawTexture(new Rect(x+2, y+2, 30, 30), ThirdPlaceTexture);
			        }
				}else
				{
		            if(placement == 4)
					{
						if(FourthPlaceTexture)
				        {
					        GUI.DrawTexture(new Rect(x+2, y+2, 30, 30), FourthPlaceTexture);
				        }
					}
				}
			}		
		}
	}
	
	public virtual void OnGUI() {
		//set background
	
		if(BackgroundTexture)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), BackgroundTexture, ScaleMode.StretchToFill);
		}

        // The background is drawn before the matrix is set, so Screen.width/height cover the real
        // screen. Everything after uses the scaled layout.
        GUI.matrix = guiScale.GetGUIMatrix();
		GUI.skin = customSkin;
	
		//draw a title
		GUI.Box (new Rect (390-60, 10, 120, 60), SelectCircuitTexture);

		//x, then y
		CircuitButton(45, 50, 0, Circuit1Texture, null);
		// The first circuit passes no locked texture because it starts unlocked.
		CircuitButton(240-20, 275-20, 1, Circuit2Texture, Locked2CircuitTexture);
		CircuitButton(540, 50, 2, Circuit3Texture, Locked3CircuitTexture);
		CircuitButton(480-20, 275-20, 3, Circuit4Texture, Locked4CircuitTexture);
		
		// Needed because CircuitButton leaves GUI.enabled as the last circuit set it; a locked
		// fourth circuit would otherwise disable the menu button.
		GUI.enabled = true;       

		GUI.Box(new Rect(675, 500, 100, 100), AdvanceTexture);

		if(GUI.Button(new Rect(600, 250, 200, 200), MenuTexture))
		{
			MenuTexture = MenuTextureDown;
			Application.LoadLevel("menuScene");
		}
	}

	//jump back to menu when escape key pressed for convenience
	public virtual void Update() {
		if(Input.GetKey(KeyCode.Escape))
		{
			//exit to main menu if escape key pressed
			Application.LoadLevel("menuScene");
		}
	}

	//load the circuit and start on first track
	public virtual void StartCircuit(int circuit) 
	{
		CircuitManager.StartCircuit(circuit);
		// Order matters: GetCurrentTrack reads the circuit number and track index that
		// StartCircuit has just reset.
		Application.LoadLevel(CircuitManager.GetCurrentTrack());
	}
}
