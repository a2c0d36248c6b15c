using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Samples the target's position each interval during a run and writes them to the scene's ghost
/// file in the layout GhostPlayer reads.
/// </summary>
public class GhostRecorder : MonoBehaviour {
	
	public Transform target;
	
	// seconds between recording ticks
	// to set it to 30ticks/second, 1/30 = 0.033333.... seconds between recordings
	public float recordingInterval = 1f / 30f;
	
	// 3 minutes (3 * 60s/min) is the max track length
	public float maxSeconds = 3 * 60;
	
	// flag for controlling the recording
	private bool isRecording = false;
	private bool wasCapped = false;
	
	// When the player started recording (in game time)
	private float recordTime = 0;
	// track the last recorded time
	private float lastRecordedTime = 0;
	
	// file-specific variables
	private string filename;
	// uint as Int32
	private int version = 1;
	private List<GhostTick> recording = new List<GhostTick>();
	
	// Use this for initialization
	public void Start () {
		
		filename = Application.persistentDataPath + "/" + Application.loadedLevelName + ".ghost";
		Debug.Log("Ghost Recorder will be writing to: " + filename);
		
		// Reserves one slot per tick of the longest run. For example, 180 s at 30 ticks/s gives
		// 5400.
		recording.Capacity = (int)(maxSeconds * (1/recordingInterval));
		Debug.Log("Ghost Recorder reserving " + recording.Capacity + " entries in its list.");
		
	}
	
	// Start recording a high score ride
	public void StartRecording () {
		if(!isRecording) {
			isRecording = true;
			wasCapped = false;
			recordTime = 0;
			recording.Clear();
			// The time-0 tick is stored at once, because FixedUpdate always compares against the
			// last stored tick.
			StoreTick();
		}
	}
	
	// Last high score recorded!
	public void StopRecording () {
		if(isRecording) {
			isRecording = false;
		}
	}
	
	public void StoreRecording () {
		// Nothing is written unless at least one fixed step was recorded. FileMode.Create replaces
		// any earlier ghost.
		if(recordTime > 0) {
			Debug.Log("Writing data to: " + filename);
			
			FileStream fs = new FileStream(filename, FileMode.Create);
			
			BinaryWriter bw = new BinaryWriter(fs);
			
			bw.Write(version);
			// write the data
			foreach(GhostTick tick in recording) {
				bw.Write(tick.timestamp);
				bw.Write(tick.position.x);
				bw.Write(tick.position.y);
			}
			bw.Close();
			fs.Close();
		}
	}
	
	public void FixedUpdate() {
		
		// store a new tick once the interval has passed and the target has moved
		if(isRecording) {
			
			recordTime += Time.fixedDeltaTime;
			
			// Samples are skipped while the target stands still, so gaps between stored timestamps
			// can exceed the interval.
			if(recordTime >= recording[recording.Count-1].timestamp + recordingInterval) {
				// Vector2 != uses Unity's approximate equality.
				if( ConvertPosition(target.transform.position) != recording[recording.Count-1].position ) {
					StoreTick();
				}
			}
			
			// the run took too long, cap it and stop recording
			if(recordTime > maxSeconds) {
				wasCapped = true;
				StopRecording();
			}
		}
	}
	
	private void StoreTick() {
		GhostTick tick = new GhostTick();
		tick.timestamp = recordTime;
		tick.position = ConvertPosition(target.transform.position);
		recording.Add(tick);
	}
	
	private Vector2 ConvertPosition(Vector3 pos) {
		// z goes into x and y stays y. GhostPlayer swaps them back.
		return new Vector2(pos.z, pos.y);
	}
	
	public bool WasCapped() {
		return wasCapped;
	}
}
