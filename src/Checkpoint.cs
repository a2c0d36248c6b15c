/*
 * Marks a trigger volume as a race checkpoint. When a collider whose object or children carry a
 * RaceParticipant enters, it reports the hit to the RaceManager found by name at Start, and
 * LightUp switches the material between two colors.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour {
	
	// singleton object
	RaceManager raceManager;
	
	public Color activeColor;
	public Color inactiveColor;
	
	public void Start() {
		raceManager = (RaceManager)GameObject.Find("RaceManager").GetComponent(typeof(RaceManager));
		if(!raceManager)
			Debug.LogError("Checkpoint " + this.name + " could not find RaceManager!");
	}
	
	// test to see if our racer reached the next checkpoint
	public void OnTriggerEnter(Collider other) {
		RaceParticipant racer = 
			(RaceParticipant)other.gameObject.GetComponentInChildren(typeof(RaceParticipant));
		if(!racer) return;
		
		raceManager.CheckpointHitByRacer(this, racer);
	}
	
	public void LightUp(bool light) {
		if(light)
			renderer.material.color = activeColor;
		else
			renderer.material.color = inactiveColor;
	}
	
}
