/*
 * One recorded sample: game time in seconds and a 2D position holding world Z then world Y.
 */
using UnityEngine;

[System.Serializable]
public class GhostTick {
	public float timestamp;
	public Vector2 position;
}
