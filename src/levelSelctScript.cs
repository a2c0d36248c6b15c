/*
 * Draws the level-select screen: a background, a scaled 800x600 layout of twelve level buttons in
 * four columns, and a menu button, loading the chosen scene on click. Start reads the race mode
 * and, for each level, whether a ghost file exists and the stored best rank. LevelButton then
 * overlays a ghost badge in time-trial mode, or a rank badge otherwise. The layout matrix comes
 * from a GUIScale on this object or its children.
 */
using UnityEngine;

public class levelSelctScript : MonoBehaviour {

	public GUISkin customSkin;
	private GUIScale guiScale;
	
	public Texture2D Level1Texture;
	public Texture2D Level2Texture;
	public Texture2D Level3Texture;
	public Texture2D Level4Texture;
	public Texture2D Level5Texture;
	public Texture2D Level6Texture;
	public Texture2D Level7Texture;
	public Texture2D Level8Texture;
	public Texture2D Level9Texture;
	public Texture2D Level10Texture;
	public Texture2D Level11Texture;
	public Texture2D Level12Texture;
	public Texture BackgroundTexture;
	
	public Texture GhostTexture;
	public Texture FirstPlaceTexture;
	public Texture SecondPlaceTexture;
	public Texture ThirdPlaceTexture;
	public Texture FourthPlaceTexture;
	
	private Texture2D MenuTexture;
	public Texture2D MenuTextureUp;
	public Texture2D MenuTextureDown;
	
	public Texture2D SelectCourseTexture;
	public Texture2D ForestSeriesTexture;
	public Texture2D FarmSeriesTexture;
	public Texture2D StadiumSeries1Texture;
	
	private bool ghostMode = false;
	/// <summary>
	/// Both arrays are indexed by level number minus one, so Level1 is slot 0.
	/// </summary>
	private bool[] ghostAvailability = new bool[12];
	private int[] bestPlacement = new int[12];
	
	public void Start ()
	{
		guiScale = gameObject.GetComponentInChildren(typeof(GUIScale)) as GUIScale;
		ghostMode = PlayerPrefs.GetInt("RaceMode") == (int)RaceMode.TimeTrial;
		
		for ( int i = 0 ; i < 12 ; i ++ )
		{
			// Matches the path GhostPlayer builds from the loaded level name, since levels load
			// under the names Level1 to Level12.
			ghostAvailability[i] = System.IO.File.Exists( Application.persistentDataPath+"/Level"+(i+1)+".ghost");
			// A missing rank key defaults to 0, which matches no badge case, so no badge is drawn.
			bestPlacement[i] = PlayerPrefs.GetInt("BestRankLevel"+(i+1).ToString(), 0);
		}
		
		MenuTexture = MenuTextureUp;
	}
	
	public void LevelButton (int x, int y, int levelNum, Texture2D texture, string levelStr )
	{
		if (GUI.Button (new Rect(x, y, 150,150), texture )) 
		{
			Application.LoadLevel(levelStr);
		}
		
		// for ghost mode
		if(ghostMode)
		{
			if(ghostAvailability [levelNum - 1])
				GUI.DrawTexture (new Rect (x, y, 50,50), GhostTexture );
		}
		// best placement badge
		else
		{
			// Only ranks 1 to 4 draw a badge, inset 2 pixels, and only when that texture is
			// assigned.
			int place = bestPlacement[levelNum - 1];
			if( place == 1 )
				if(FirstPlaceTexture)
					GUI.DrawTexture (new Rect (x+2, y+2, 50,50), FirstPlaceTexture );
			if( place == 2 )
				if(SecondPlaceTexture)
					GUI.DrawTexture (new Rect (x+2, y+2, 50,50), SecondPlaceTexture );
			if( place == 3 )
				if(ThirdPlaceTexture)
					GUI.DrawTexture (new Rect (x+2, y+2, 50,50), ThirdPlaceTexture );
			if( place == 4 )
				if(FourthPlaceTexture)
					GUI.DrawTexture (new Rect (x+2, y+2, 50,50), FourthPlaceTexture );
		}
	}
		
	public void OnGUI () {
		
		// The background is drawn before GUI.matrix is set, so it fills the real screen rather
		// than the scaled layout.
		if (BackgroundTexture)
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), BackgroundTexture, ScaleMode.StretchToFill);
		
		GUI.matrix = guiScale.GetGUIMatrix();
		GUI.skin = customSkin;
		
		GUI.Box (new Rect (10, 10, 650, 35), SelectCourseTexture);
		
		//Forest Series Levels
		GUI.Box (new Rect (20, 40, 150, 35), ForestSeriesTexture);
		// Rows sit 160 units apart (a 150-unit button plus a 10-unit gap) in design space; the
		// matrix maps them to screen size.
		LevelButton( 20, 70, 1, Level1Texture, "Level1" );
		LevelButton( 20, 230, 2, Level2Texture, "Level2" );
		LevelButton( 20, 390, 3, Level3Texture, "Level3" );
		
		//Farm Series Levels
		GUI.Box (new Rect (180, 40, 150, 35), FarmSeriesTexture);
		LevelButton( 180, 70, 4, Level4Texture, "Level4" );
		LevelButton( 180, 230,5, Level5Texture, "Level5" );
		LevelButton( 180, 390,6, Level6Texture, "Level6" );
		
		//Stadium Series Levels
		GUI.Box (new Rect (340, 40, 310, 35), StadiumSeries1Texture);
		LevelButton( 340, 70,7, Level7Texture, "Level7" );
		LevelButton( 340, 230,8, Level8Texture, "Level8" );
		LevelButton( 340, 390, 9, Level9Texture, "Level9" );
		LevelButton( 500, 70, 10, Level10Texture, "Level10" );
		LevelButton( 500, 230, 11, Level11Texture, "Level11" );
		LevelButton( 500, 390, 12, Level12Texture, "Level12" );

		if (GUI.Button (new Rect (650,450,150,100), MenuTexture ))
		{
			MenuTexture = MenuTextureDown;
			Application.LoadLevel("menuScene");
		}

	}
	public void Update ()
	{
		if(Input.GetKey("escape"))
			Application.LoadLevel("menuScene");
	}
}
