// Stands in for the touch Joystick of the Unity engine's Standard Assets; it is not that script.
using UnityEngine;

// Its position (-1..1 on each axis) follows a touch held inside its GUITexture's pixelInset, and
// returns to zero when the touch lifts.
public class Joystick : MonoBehaviour
{
	public Vector2 position;

	public void Update()
	{
		position = Vector2.zero;
		GUITexture gui = GetComponent<GUITexture>();
		if (!gui)
			return;
		Rect inset = gui.pixelInset;
		foreach (Touch touch in Input.touches)
			if (inset.Contains(touch.position))
			{
				position = new Vector2(
					Mathf.Clamp((touch.position.x - inset.center.x) / (inset.width * 0.5f), -1f, 1f),
					Mathf.Clamp((touch.position.y - inset.center.y) / (inset.height * 0.5f), -1f, 1f));
				return;
			}
	}
}
