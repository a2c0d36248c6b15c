/*
 * Holds per-racer progress that RaceManager reads and writes; position and finishPosition stay -1
 * until the racer is ranked or finishes.
 */
using UnityEngine;

public class RaceParticipant : MonoBehaviour
{
    [HideInInspector]
    public int targetCheckpoint;
    [HideInInspector]
    public int lastCheckpoint;
    [HideInInspector]
    public int currentLap;
    [HideInInspector]
    public float raceTime;
    [HideInInspector]
    public float[] lapTimes;
    [HideInInspector]
    public int position = -1;
    [HideInInspector]
    public int finishPosition = -1;
}
