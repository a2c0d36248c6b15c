/*
 * Draws a centered panel with one slider for steering sensitivity and a button that resets it to
 * sensitivityDefault. Start loads the value from the "SteeringSensitivity" PlayerPrefs key,
 * falling back to the default. After that the value lives only in this object until
 * SaveToPlayerPrefs writes it back.
 */
using UnityEngine;
using System;

[Serializable]
public class SensitivityGUI : MonoBehaviour {
	public int width;
    public int height;
	Rect guiRect;
	public GUISkin customSkin;
	public float sensitivityDefault;
	public float sensitivityMin;
    public float sensitivityMax;
	float sensitivity;
	private GUIScale guiScale;
	
	public SensitivityGUI() {
		sensitivityDefault = 100;
		sensitivityMin = 50;
		sensitivityMax = 150;
	}
	
	public virtual void Start() {
		//set gui boundaries
		guiRect = new Rect((800-width)*0.5f, 0, width, height);
		LoadFromPlayerPrefs();
		guiScale = (GUIScale) transform.parent.gameObject.GetComponentInChildren(typeof(GUIScale));
	}
			
	public virtual void OnGUI() {
        GUI.matrix = guiScale.GetGUIMatrix();
		GUI.skin = customSkin;

		Rect position = new Rect(guiRect.x+10, guiRect.y+10, guiRect.width-20, 20);
	
		GUI.Box(guiRect, "Steering Sensitivity");
		position.y += 20;

		sensitivity = GUI.HorizontalSlider(position, sensitivity, sensitivityMin, sensitivityMax);
		position.y += 40;

		if(GUI.Button(position, "Restore to defaults"))
        {
			RestoreToDefaults();
		}

    }

	public virtual void LoadFromPlayerPrefs() {
		sensitivity = PlayerPrefs.GetFloat("SteeringSensitivity", sensitivityDefault);
	}
	
	public virtual void SaveToPlayerPrefs() {
		PlayerPrefs.SetFloat("SteeringSensitivity", sensitivity);
	}

	/// <summary>
	/// This resets only the in-memory value; the stored key keeps its old value until a save.
	/// </summary>
	public virtual void RestoreToDefaults() {
		sensitivity = sensitivityDefault;
	}
}
