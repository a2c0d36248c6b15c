using UnityEngine;
using System;

[Serializable]
public class CircuitResultsMenu : MonoBehaviour {
	private GUIScale guiScale;
	public GUISkin customSkin;

	private string placementString;

	//for new record bestRankKey will hold the key for BestRankCircuitX, 
	//where X == the circuit number
	private string bestRankKey;
	bool recordRank;

	//is this the first time the player has won the circuit?
	bool unlockedNext;

	//how many circuits are unlocked/available to select?
	int unlockedCircuits;

	//in the final level we'll want to have a trophy, so let's designate textures for that.
	public Texture FirstPlaceTexture;
	public Texture SecondPlaceTexture;
	public Texture ThirdPlaceTexture;
	public Texture FourthPlaceTexture;
	private Texture trophyImage;

	private Texture2D MainMenuTexture;
	public Texture2D MainMenuTextureUp;
	public Texture2D MainMenuTextureDown;

	//same as Menu.cs and CircuitMenu.cs basically -- stores texture for background GUI.
	public Texture BackgroundTexture;
	
	public virtual void Start() {
		guiScale = (GUIScale) gameObject.GetComponentInChildren(typeof(GUIScale));

		///figure out where the player came in

		//index into the results array
		int playerPlacement = 0;
		//iterate through circuit results
		for(int i = 0; i < 4; i++)
		{
			//find the results object with player (#0) in it
			if(CircuitManager.GetResultsByIndex(i).playerNumber == 0)
			{
				//break early
				break;
			}
			//add to the counter if it wasn't the player 
			playerPlacement++;
		}

		//this is the player number as the index + 1, so it's consistent with the way the placment
		//works: meaning, third player's circuit results will be third in line in their own array, 
		//but their index is 2 (+1 for player number). 
		playerPlacement++;
		
		bestRankKey = "BestRankCircuit" + CircuitManager.CircuitNumber();
			
		//if this circuit is best or re-firsted, we define recordRank as true.
		if(!PlayerPrefs.HasKey(bestRankKey) || playerPlacement < PlayerPrefs.GetInt(bestRankKey))
		{
			//overwrite best rank with placement
			PlayerPrefs.SetInt(bestRankKey, playerPlacement);

			recordRank = true;
		}

		//write the placement as a string we can print to the results screen
		switch(playerPlacement)
		{
			case 1:
				placementString = "FIRST PLACE!";
				trophyImage = FirstPlaceTexture;
				break;
			case 2:
				placementString = "SECOND PLACE!";
				trophyImage = SecondPlaceTexture;
				break;
			case 3:
				placementString = "THIRD PLACE!";
				trophyImage = ThirdPlaceTexture;
				break;
			case 4:
				placementString = "FOURTH PLACE!";
				trophyImage = FourthPlaceTexture;
				break;
		}

		//if this circuit is a new best score, "drop a new record"
		if(recordRank)
		{
			placementString += "     A NEW RECORD!";
		}
		
		unlockedCircuits = PlayerPrefs.GetInt("UnlockedCircuits");

		//this circuit is unlocked if it's THIS circuit, we have enough points to unlock 
		//next one, and we haven't reached the end of the circuits list.
		if(unlockedCircuits == CircuitManager.CircuitNumber()+1 
		   && CircuitManager.GetPoints(0) >= CircuitManager.PointsToUnlockNext()
		   && unlockedCircuits < CircuitManager.NumberOfCircuits())
		{
			unlockedNext = true;
		
			//enable next circuit 
			unlockedCircuits += 1;
			PlayerPrefs.SetInt("UnlockedCircuits", unlockedCircuits);
		}
		
		MainMenuTexture = MainMenuTextureUp;
	}

	//jump back to menu when escape key pressed for convenience
	public virtual void Update() {
		if(Input.GetKey(KeyCode.Escape))
		{
			//exit to main menu if escape key pressed
			Application.LoadLevel("menuScene");
		}
	}
			
	public virtual void OnGUI() {
		//save depth for later, and move background back -- should always be behind everything else
		//(but if something ever needs to be there, this can be adjusted)
		int temp = GUI.depth;
		GUI.depth = 1000;
		
		if(BackgroundTexture)
		{
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), BackgroundTexture, ScaleMode.StretchToFill);
		}

		GUI.depth = temp;

		GUI.matrix = guiScale.GetGUIMatrix();
		GUI.skin = customSkin;

		//one row per placement, first place at the top.
		Rect resultsRect = new Rect(410, 150, 200, 200);

		//set up results box with title
		GUI.Box(resultsRect, "Circuit " + (CircuitManager.CircuitNumber()+1) + " Results");
		resultsRect.y += 40;
		resultsRect.x += 20;

		int playerLabel;
		//loop through the results by placement (key held by circuit results)
		for(int i = 0; i < 4; i++)
		{
			//set this label to the player at that placement
			playerLabel = CircuitManager.GetResultsByIndex(i).playerNumber;
			
			//display the name, a hyphen, and points
			GUI.Label(resultsRect, 
			          CircuitManager.GetName(playerLabel) 
			          + " - " + CircuitManager.GetPoints(playerLabel) + " points");
			
			resultsRect.y += 25;
		}
	
		if(trophyImage)
		{
			GUI.DrawTexture(new Rect(190,150,200,200), trophyImage);
		}

		//the player's place, and a new record if there is one
		GUI.Label(new Rect(190,360,420,30), placementString);
		
		//if a new circuit has been unlocked by this round, display it
		if(unlockedNext)
		{
			resultsRect.y += 20;
			// unlockedCircuits is a count, so after the increment it equals the one-based number
			// of the newly unlocked circuit.
			GUI.Label(resultsRect, "Circuit #" + unlockedCircuits + " Unlocked!");
		}
		
		//button to move back to the main menu
		if(GUI.Button(new Rect(325, 400, 150, 50), MainMenuTexture))
		{
			MainMenuTexture = MainMenuTextureDown;
			Application.LoadLevel("menuScene");
		}

    }
}
