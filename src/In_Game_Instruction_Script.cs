/*
 * Draws two fixed text labels near the top-left every GUI pass.
 */
using UnityEngine;

public class In_Game_Instruction_Script : MonoBehaviour
{

	public void OnGUI () {
	
		GUI.Label(new Rect(130, 5, 500, 100), "RC4187");
		GUI.Label(new Rect(130, 20, 500, 100), "WASD or ARROW keys or XBOX 360 controller.");

	}

}
