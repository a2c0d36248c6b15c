/*
 * Shows a suspension panel for one wheel in a corner of an 800x600 layout, with sliders for
 * distance, spring and dampening. The values live in fields and are stored under PlayerPrefs keys
 * prefixed with the wheel's name, so each wheel keeps its own set. Awake loads either the saved
 * values or the test-track copies, depending on the TestMode flag. Start places the panel, and the
 * save methods run only when another script calls them.
 */
using UnityEngine;
using System;

public enum Placement
{
	TopLeft,
	TopRight,
	BottomLeft,
	BottomRight
}

[Serializable]
public class SuspensionGUI : MonoBehaviour {
	public Placement position;
	public int width;
    public int height;
	Rect guiRect;
	public GUISkin customSkin;
	public WheelCollider wheel;
	public float distanceDefault;
	public float distanceMin;
    public float distanceMax;
	float distance;
	public float springDefault;
	public float springMin;
    public float springMax;
	float spring;
	public float dampeningDefault;
	public float dampeningMin;
    public float dampeningMax;
	float dampening;
	private GUIScale guiScale;
	private Texture2D RestoreTexture;
	public Texture2D RestoreTextureUp;
	public Texture2D RestoreTextureDown;

	public SuspensionGUI()
	{
		distanceDefault = 100;
		distanceMin = 50;
		distanceMax = 150;
		springDefault = 100;
		springMin = 50;
		springMax = 150;
		dampeningDefault = 100;
		dampeningMin = 50;
		dampeningMax = 150;
	}

	//load from prefs right away, or the test settings in test mode
	public virtual void Awake() {
		// Loading in Awake matters, because Unity runs every Awake before any Start. The TestMode
		// flag is therefore still 1 here when Customizer.Start later clears it, so the values
		// tried on the test track come back.
		if(PlayerPrefs.GetInt("TestMode",0)==0)
		{
			LoadFromPlayerPrefs();
		}
		else
		{
			LoadSettingsFromTest();
		}
	}

	public virtual void Start() {
		//set gui boundaries
		if(position == Placement.TopLeft)
		{
			// Each corner sits flush with the layout edges; for example, width 200 and height 300
			// at BottomRight give x = 600 and y = 300.
			guiRect = new Rect(0, 0, width, height);
		}
		else if(position == Placement.TopRight)
		{
			guiRect = new Rect(800-width, 0, width, height);
		}
		else if(position == Placement.BottomLeft)
		{
			guiRect = new Rect(0, 600-height, width, height);
		}
		else if(position == Placement.BottomRight)
		{
			guiRect = new Rect(800-width, 600-height, width, height);
		}

		guiScale = (GUIScale) transform.parent.gameObject.GetComponentInChildren(typeof(GUIScale));
		RestoreTexture = RestoreTextureUp;
	}
			
	public virtual void OnGUI() {
        GUI.matrix = guiScale.GetGUIMatrix();
        GUI.depth = 0;
		GUI.skin = customSkin;
		Rect rowRect = new Rect(guiRect.x+10, guiRect.y+20, guiRect.width-20, 20);
	
		GUI.Box(guiRect, "Suspension");
		GUI.Label(rowRect, "Distance");
		rowRect.y += 30;
		distance = GUI.HorizontalSlider(rowRect, distance, distanceMin, distanceMax);
		rowRect.y += 30;
		// Shows the slider's place in its range as a percentage: a distance of 100 with min 50 and
		// max 150 gives (50/100)*100 = 50. The "#" format prints nothing for zero, so at the
		// minimum only the colon shows.
		GUI.Label(rowRect, ": " + (((distance - distanceMin)/(distanceMax-distanceMin))*100).ToString("#"));
		rowRect.y += 60;
		GUI.Label(rowRect, "Spring");
		rowRect.y += 30;
		spring = GUI.HorizontalSlider(rowRect, spring, springMin, springMax);
		rowRect.y += 30;
		GUI.Label(rowRect, ": " + (((spring - springMin)/(springMax-springMin))*100).ToString("#"));
		rowRect.y += 60;
		GUI.Label(rowRect, "Dampening");
		rowRect.y += 30;
		dampening = GUI.HorizontalSlider(rowRect, dampening, dampeningMin, dampeningMax);
		rowRect.y += 30;
		GUI.Label(rowRect, ": " + (((dampening - dampeningMin)/(dampeningMax-dampeningMin))*100).ToString("#"));
		rowRect.y += 75;

		// On every OnGUI pass without a click the texture goes back to Up, so the Down image shows
		// only on the pass that registers the click.
		if(GUI.Button(rowRect, RestoreTexture))
        {
			RestoreTexture = RestoreTextureDown;
			RestoreToDefaults();
		}
		else
		{
			RestoreTexture = RestoreTextureUp;
		}
    }
	
	public virtual void LoadFromPlayerPrefs() {
		// Keys that are missing fall back to the defaults.
		distance = PlayerPrefs.GetFloat(wheel.name + "Distance", distanceDefault);
		spring = PlayerPrefs.GetFloat(wheel.name + "Spring", springDefault);
		dampening = PlayerPrefs.GetFloat(wheel.name + "Damper", dampeningDefault);
	}
	
	public virtual void SaveToPlayerPrefs() {
		PlayerPrefs.SetFloat(wheel.name + "Distance", distance);
		PlayerPrefs.SetFloat(wheel.name + "Spring", spring);
		PlayerPrefs.SetFloat(wheel.name + "Damper", dampening);
		
	}

	//save test settings - this is called from Customizer.cs, and actually saving
	//settings is called from FadeLevel.cs when the game gets back from the mode.
	public virtual void SaveSettingsForTest() {
		// The Test keys are kept apart from the permanent keys, so trying settings on the test
		// track doesn't overwrite the saved ones.
		PlayerPrefs.SetFloat(wheel.name+"TestDistance", distance);
		PlayerPrefs.SetFloat(wheel.name + "TestSpring", spring);
		PlayerPrefs.SetFloat(wheel.name + "TestDamper", dampening);
	}

	public virtual void LoadSettingsFromTest() {
		distance = PlayerPrefs.GetFloat(wheel.name + "TestDistance", distanceDefault);
		spring = PlayerPrefs.GetFloat(wheel.name + "TestSpring", springDefault);
		dampening = PlayerPrefs.GetFloat(wheel.name + "TestDamper", dampeningDefault);
	}

	public virtual void RestoreToDefaults() {
		distance = distanceDefault;
		spring = springDefault;
		dampening = dampeningDefault;
	}
}
