/*
 * Gives a button that moves this object's rigidbody between its starting position and a second
 * spot shifted by trackOffset along x. Each move stops all motion and resets the rotation. The
 * button is disabled while the RiderCrashScript found among the children reports a crash.
 */
using UnityEngine;
using System;

[Serializable]
public class ToggleStart : MonoBehaviour {
	public float trackOffset;
	public Rect buttonRect;
	private Vector3 location1;
	private Vector3 location2;
	private bool toggled;
	private RiderCrashScript rcs;
	private GUIScale guiScale;
	public GUISkin customSkin;
	private Texture2D ToggleTexture;
	public Texture2D ToggleTextureUp;
	public Texture2D ToggleTextureDown;
	public ToggleStart() {
	    trackOffset = -45;
	    buttonRect = new Rect(650, 0, 100, 100);
	}
	
	public virtual void Start() {
		guiScale = (GUIScale) gameObject.GetComponentInChildren(typeof(GUIScale));
		location1 = rigidbody.position;
		location2 = location1;
		// With the default offset of -45, the second spot is 45 units toward negative x.
		location2.x += trackOffset;
		rcs = (RiderCrashScript) gameObject.GetComponentInChildren(typeof(RiderCrashScript));
		
		ToggleTexture = ToggleTextureUp;
	}
			
	public virtual void OnGUI(){
        GUI.matrix = guiScale.GetGUIMatrix();
		GUI.skin = customSkin;
		GUI.enabled = !rcs.IsCrashed();


		if (GUI.Button(buttonRect, ToggleTexture)) 
		{
			ToggleTexture = ToggleTextureDown;

			ToggleLane();
		}
		else
		{
			ToggleTexture = ToggleTextureUp;
		}

	}
	
	public virtual void ToggleLane() {
		if (toggled)
			rigidbody.MovePosition(location1);
		else
			rigidbody.MovePosition(location2);
		
		// Clearing both velocities and the rotation leaves the body still and upright at the new
		// spot. Flipping toggled afterwards makes the next click go back.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.rotation = Quaternion.identity;
		
		toggled = !toggled;
	}
}
