/*
 * Loads the menu on Escape, but only after Escape has been seen released once, so a key still held
 * from the previous scene is ignored.
 */
using UnityEngine;

public class escape : MonoBehaviour {
	
	private bool canExit = false;
	
	public void Update () {
		
		if(Input.GetKey("escape"))
		{
			if(canExit)
				Application.LoadLevel("menuScene");
		}
		else
		{
			canExit = true;	
		}
	}
}
