/*
 * Builds a GUI matrix once at Start that shifts the layout down 100 pixels and scales an 800x600
 * design into the remaining screen; for example, a 1600x700 screen gives a scale of 2 by 1.
 */
using UnityEngine;

public class GUIScale : MonoBehaviour {

	private float nativeWidth = 800f;
	private float nativeHeight = 600f; 
	private Matrix4x4 guiMatrix;

	public void Start ()	
	{
		var trans = new Vector3(0,100,0);
		var scale = new Vector3 ( Screen.width/nativeWidth, (Screen.height-100)/nativeHeight, 1);
		guiMatrix = Matrix4x4.TRS (trans, Quaternion.identity, scale);
	}
	
	public Matrix4x4 GetGUIMatrix ()
	{
		return guiMatrix;
	}
}
