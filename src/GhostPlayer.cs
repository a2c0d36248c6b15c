/*
 * Loads a recorded run from a per-level file in persistent storage and replays it as a ghost
 * object. Awake builds the path from the level name and reads every tick into a list. ShowGhost
 * spawns the ghost at the first tick, and StartPlayback arms playback. FixedUpdate then advances
 * through ticks by elapsed fixed time and interpolates between the previous and next recorded
 * positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class GhostPlayer : MonoBehaviour {

	public Transform ghostPrefab;
	private Transform ghost;
	private Vector3 ghostDesiredPosition;
	private Vector3 ghostLastPosition;
	/// <summary>
	/// Reciprocal of the gap in seconds between the current pair of ticks, so each frame's
	/// interpolation multiplies instead of divides.
	/// </summary>
	private float ooTimeToNextTick;
	
	/// <summary>
	/// Fixed world X for the ghost; recorded positions supply only Y and Z.
	/// </summary>
	public float ghostXPosition = -6;
	
	// Loading Variables
	private bool isLoaded = false;
	private bool isPlayingBack = false;
	private float playbackTime = 0;
	private int playbackIndex = 0;
	
	// File-specific variables
	private string filename;
	private int version;
	private List<GhostTick> recording = new List<GhostTick>();
	
	public void Awake() {
		filename = Application.persistentDataPath + "/" + Application.loadedLevelName + ".ghost";
		LoadPlayback();
	}
	
	// loads the specified ghosting file
	public void LoadPlayback() {
		if(!isLoaded) {
			if(!File.Exists(filename)) {
				Debug.Log("Unable to find ghost file: " + filename);
			} else {
				FileStream fs = new FileStream(filename, FileMode.Open);
				BinaryReader br = new BinaryReader(fs);
				
				// The file layout is one Int32 header, then repeated float triples (timestamp, x,
				// y) until the stream ends.
				version = br.ReadInt32();
				
				recording.Clear();
				// The loop ends on EndOfStreamException; a tick cut off mid-triple throws before
				// Add, so it is dropped.
				try{
					while(true) {
						GhostTick tick = new GhostTick();
						tick.timestamp = br.ReadSingle();
						tick.position.x = br.ReadSingle();
						tick.position.y = br.ReadSingle();
						recording.Add(tick);
					}
				} catch (EndOfStreamException) {
				} finally {
					br.Close();
					fs.Close();
					isLoaded = true;
				}
				
			}
		}
	}
	
	// show the ghostly figure, minus playback
	public void ShowGhost() {
		if(isLoaded) {
			ghostLastPosition = ghostDesiredPosition = ConvertPosition(recording[0].position);
			ghost = (Transform)Instantiate(ghostPrefab, ghostDesiredPosition, Quaternion.identity);
		}
	}
	
	// if we're already playing back, do nothing
	// otherwise, start playing
	public void StartPlayback() {
		if(!isPlayingBack && isLoaded && recording.Count > 0) {
			ResetPlayback();
			isPlayingBack = true;
		}
	}
	
	public void StopPlayback() {
		if(isPlayingBack) {
			isPlayingBack = false;
		}
	}
	
	public void ResetPlayback() {
		playbackTime = 0;
		playbackIndex = 0;
	}
	
	// Update the ghost's position every Fixed Interval
	public void FixedUpdate() {
		if(isPlayingBack) {
			
			playbackTime += Time.fixedDeltaTime;
			
			while(isPlayingBack && playbackIndex < recording.Count && recording[playbackIndex].timestamp <= playbackTime) {
				
				// store the last position for lerping
				ghostLastPosition = ConvertPosition(recording[playbackIndex].position);
				
				if(playbackIndex >= recording.Count - 1) {
					
					// this is the last point!
					ghost.position = ghostDesiredPosition = ghostLastPosition;
					playbackIndex = recording.Count - 1;
					StopPlayback();
					
				} else {
					playbackIndex ++;
					
					// set the new desired position
					ghostDesiredPosition = ConvertPosition(recording[playbackIndex].position);
					// store the value so we don't need to continually calculate it
					ooTimeToNextTick = 1 / (recording[playbackIndex].timestamp - recording[playbackIndex-1].timestamp);
					
				}
				
			}
			
			// Example: ticks at 1.0s and 1.1s give ooTimeToNextTick 10, so at playbackTime 1.05
			// the factor is 0.5, halfway between the two positions.
			if(isPlayingBack)
				ghost.position = Vector3.Lerp(ghostLastPosition, ghostDesiredPosition, (playbackTime - recording[playbackIndex-1].timestamp) * ooTimeToNextTick);
		}
	}
	
	private Vector3 ConvertPosition(Vector2 pos) {
		return new Vector3(ghostXPosition, pos.y, pos.x);
	}
}
