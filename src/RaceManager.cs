/*
 * Runs one race scene from countdown to results, in one of four modes read from PlayerPrefs. Start
 * places the racers and, in Race and Circuit, holds them still; Update then drives a PreRace,
 * Racing, PostRace state machine. Checkpoint triggers report through CheckpointHitByRacer, which
 * advances laps and calls FinishRace once the player completes the last lap. FinishRace saves the
 * best time and rank for the level, stops ghost recording and hands placements to CircuitManager
 * in circuit mode. OnGUI draws the timer, the player's rank and, after the race, the result panels
 * and buttons that load the next scene.
 */
using UnityEngine;

/// <summary>
/// Phases of the race; Start sets PreRace, StartRace sets Racing and FinishRace sets PostRace.
/// </summary>
enum RaceState
{
    PreRace,
    Racing,
    PostRace
}

/// <summary>
/// Stored as an int under the RaceMode PlayerPrefs key, so the numeric order of these values must
/// stay as it is; a missing key reads as 0, which is FreeRide.
/// </summary>
enum RaceMode
{
    FreeRide,
    TimeTrial,
    Race,
    Circuit
}

public class RaceManager : MonoBehaviour
{
    private RaceMode raceMode;

    private RaceState state;

    public Transform playerBike;

    private PlayerMoto playerMotoScript;

    private RaceParticipant playerRacer;

    public AIcar_Script[] aiTrucks;

    private RaceParticipant[] aiRacers;

    public GameObject waypoints;

    private int numAiCars;

    /// <summary>
    /// Seconds of countdown before the start; PreRaceUpdate decrements this field in place, so it
    /// ends at or below zero.
    /// </summary>
    public float raceCountdown = 5.0f;

    public int numLaps = 3;

    public Checkpoint[] checkpoints;

    /// <summary>
    /// Sideways gap for the first AI truck on the grid; Start doubles it after each truck, so with
    /// the default 15 the trucks sit 15, 30 and 60 units to the player's left.
    /// </summary>
    public float distanceBetweenRacers = 15.0f;

    private int numCheckpoints;

    private Waypoint[] allWaypoints;

    private float raceTime;

    /// <summary>
    /// Best player race time for this level, loaded in Start; Mathf.Infinity when none is saved,
    /// which FormatTime shows as dashes.
    /// </summary>
    private float bestRaceTime;

    private string totalTimeKey;

    private bool lapRecord;

    /// <summary>
    /// Set by FinishRace when the player beats the stored best time; it gates both the new-record
    /// banner and saving the ghost.
    /// </summary>
    private bool raceRecord;

    private string bestRankKey;

    public Rect timeDisplayRect = new Rect(0, 0, 150, 150);

    public TextFloaty textFloaty;

    public Texture2D[] positionTextures;

    public Transform ghostManager;

    private GhostRecorder ghostRecorder;

    private GhostPlayer ghostPlayer;

    private bool ghostMode;

    private GUIScale guiScale;

    public GameObject startGate;

    private Texture2D RaceAgainTexture;

    private Texture2D LevelSelectTexture;

    private Texture2D ResultsTexture;

    private Texture2D NextRaceTexture;

    public Texture2D RaceAgainTextureUp;

    public Texture2D RaceAgainTextureDown;

    public Texture2D LevelSelectTextureUp;

    public Texture2D LevelSelectTextureDown;

    public Texture2D ResultsTextureUp;

    public Texture2D ResultsTextureDown;

    public Texture2D NextRaceTextureUp;

    public Texture2D NextRaceTextureDown;

    private Texture2D RestartTexture;

    public Texture2D RestartTextureUp;

    public Texture2D RestartTextureDown;

    private Rect restartRect;

    private Texture2D trophyTexture;

    public Texture2D firstPlaceTexture;

    public Texture2D secondPlaceTexture;

    public Texture2D thirdPlaceTexture;

    public Texture2D fourthPlaceTexture;

    public Texture2D newRecordTexture;

    public GUISkin customSkin;

    public void Awake()
    {
        // Keys are built from the scene name, so each level keeps its own best time and best rank
        // in PlayerPrefs.
        totalTimeKey = "BestTime" + Application.loadedLevelName;
        
        // Collected in Awake so GetClosestWaypoint, called from Start, can search every waypoint
        // under the waypoints object.
        allWaypoints = waypoints.GetComponentsInChildren<Waypoint>();
        bestRankKey = "BestRank" + Application.loadedLevelName;
    }

    public void Start()
    {
        // OnGUI uses this helper's matrix for every draw, so the fixed rectangles there are
        // transformed by it.
        guiScale = gameObject.GetComponentInChildren<GUIScale>(); 
        
        // Buttons start with their Up textures; a click swaps in the Down texture just before a
        // scene load.
        RaceAgainTexture = RaceAgainTextureUp;
        LevelSelectTexture = LevelSelectTextureUp;
        ResultsTexture = ResultsTextureUp;
        NextRaceTexture = NextRaceTextureUp;
        RestartTexture = RestartTextureUp;
        
        // Written by the menu scene before loading this one; a missing key yields 0, which is
        // FreeRide.
        raceMode = (RaceMode)PlayerPrefs.GetInt("RaceMode");
        
        numCheckpoints = checkpoints.Length;
        // Ghosts need both a recorder and a player under ghostManager; if either is missing, ghost
        // features are turned off for this race.
        ghostMode = ghostManager != null;
        if (ghostMode)
        {
            ghostRecorder = ghostManager.GetComponentInChildren<GhostRecorder>();
            ghostPlayer = ghostManager.GetComponentInChildren<GhostPlayer>();
            if (!ghostRecorder || !ghostPlayer)
            {
                Debug.LogError("Unable to properly set up Ghost Manager. Ghosts not supported.");
                ghostMode = false;
            }
        }
        
        playerMotoScript = playerBike.GetComponentInChildren<PlayerMoto>();
        if (!playerMotoScript)
            Debug.LogError("RaceManager is not able to find a player bike script.");
        
        playerRacer = playerBike.GetComponentInChildren<RaceParticipant>();
        if (!playerRacer)
            Debug.LogError("RaceManager is not able to find a race participant on the player bike.");
        
        state = RaceState.PreRace;
        
        // The player cannot ride during the countdown in the timed modes; StartRace re-enables the
        // bike script.
        if (raceMode == RaceMode.Race || raceMode == RaceMode.TimeTrial || raceMode == RaceMode.Circuit)
            playerMotoScript.enabled = false;
        
        numAiCars = aiTrucks.Length;
        // Time trial removes all AI trucks and sets numAiCars to 0, so every later AI loop is
        // skipped and aiRacers is never allocated.
        if (raceMode == RaceMode.TimeTrial)
        {
            for (int i = 0; i < numAiCars; ++i)
                Destroy(aiTrucks[i].gameObject, 0);
            numAiCars = 0;
            if (ghostMode) ghostPlayer.ShowGhost();
        }
        else if (raceMode == RaceMode.Race || raceMode == RaceMode.FreeRide || raceMode == RaceMode.Circuit)
        {
            aiRacers = new RaceParticipant[numAiCars];
            for (int i = 0; i < numAiCars; ++i)
            {
                aiRacers[i] = aiTrucks[i].gameObject.GetComponentInChildren<RaceParticipant>();
                
                // In Race and Circuit the trucks are lined up beside the player, facing the same
                // way, and held still until StartRace; in free ride they keep their scene
                // placement and stay active.
                if (raceMode != RaceMode.FreeRide)
                {
                    aiTrucks[i].transform.position = playerBike.transform.position 
                        - playerBike.transform.right * distanceBetweenRacers;
                    distanceBetweenRacers *= 2;
                    aiTrucks[i].transform.rotation = playerBike.transform.rotation;
                    aiTrucks[i].enabled = false;
                }
            }
        }
        
        // Each remaining truck is pointed at its nearest waypoint, so its driving starts from
        // where it stands.
        if (raceMode != RaceMode.TimeTrial)
            for (int j = 0; j < numAiCars; j++)
                GetClosestWaypoint(aiTrucks[j]);
        
        // Free ride has no checkpoints: they are destroyed, and Update and OnGUI skip all race
        // logic in this mode.
        if (raceMode == RaceMode.FreeRide)
        {
            for (int i = 0; i < numCheckpoints; ++i)
                Destroy(checkpoints[i].gameObject, 0);
        }
        else
        {
            // All checkpoints start dark; StartRace lights the first one for the player.
            for (int i = 0; i < numCheckpoints; ++i)
                checkpoints[i].LightUp(false);
                
            playerRacer.raceTime = 0;
            for (int i = 0; i < numAiCars; ++i)
                aiRacers[i].raceTime = 0;
            
            if (PlayerPrefs.HasKey(totalTimeKey))
                bestRaceTime = PlayerPrefs.GetFloat(totalTimeKey);
            else
                bestRaceTime = Mathf.Infinity;
        }
        // Restart rect is a square one eighth of the screen width, centred horizontally and
        // resting on the bottom edge; on a 1024x768 screen it is 128 px at (448, 640).
        float restartSize = Screen.width * .125f;
        restartRect = new Rect((Screen.width - restartSize) * 0.5f, Screen.height - restartSize, restartSize, restartSize);
    }

    public void Update()
    {
        // Free ride runs no state machine; only the escape check below applies.
        if (raceMode != RaceMode.FreeRide)
        {
            switch (state)
            {
                case RaceState.PreRace:
                    PreRaceUpdate();
                    break;
                case RaceState.Racing:
                    RacingUpdate();
                    // Ranks are recomputed on every racing frame, but only in modes with AI
                    // racers; once the state leaves Racing they stop changing.
                    if (raceMode == RaceMode.Race || raceMode == RaceMode.Circuit)
                        DetermineRanks();
                    break;
                case RaceState.PostRace:
                    PostRaceUpdate();
                    break;
                default:
                    break;
            }
        }
        
        // Escape returns to circuit selection in circuit mode and to level select otherwise, in
        // any state.
        if (Input.GetKey("escape"))
            if (raceMode == RaceMode.Circuit)
                Application.LoadLevel("CircuitSelection");
            else
                Application.LoadLevel("LevelSelect");
    }
    
    /// <summary>
    /// Formats seconds as m:ss.hh; 75.456 gives min 1, sec 15 and hundredths round(7545.6) % 100 =
    /// 46, so 1:15.46. Infinity, the no-record value, shows as --:--.--.
    /// </summary>
    public string FormatTime(float time)
    {
        if (time == Mathf.Infinity)
            return "--:--.--";
    
        // 0.016666668 is 1/60, which turns seconds into whole minutes.
        int min = Mathf.FloorToInt( (time * 0.016666668f)  );
        int sec = ( Mathf.FloorToInt(time) ) % 60;
        int mil = (int)( Mathf.Round( time * 100 ) % 100 );
        return string.Format("{0}:{1:00}.{2:00}", min, sec, mil);
    }

    public void OnGUI()
    {
        GUI.matrix = guiScale.GetGUIMatrix();
 
        GUI.skin = customSkin;
        
        if (raceMode == RaceMode.FreeRide)
            return;
            
        Rect tempRect;
        
        // Time panel rows are stacked inside timeDisplayRect in 20 px steps, with an extra 20 px
        // gap before the best time.
        tempRect = new Rect(timeDisplayRect.x + 10, timeDisplayRect.y + 20, timeDisplayRect.width - 20, 20);
        GUI.Box(timeDisplayRect, "Times");
        GUI.Label(tempRect, "Race Time: ");
        tempRect.y += 20;
        GUI.Label(tempRect, "    " + FormatTime(playerRacer.raceTime));
        tempRect.y += 40;
        GUI.Label(tempRect, "Best Race Time:");
        tempRect.y += 20;
        GUI.Label(tempRect, "    " + FormatTime(bestRaceTime));
        
        if (raceMode == RaceMode.Race || raceMode == RaceMode.Circuit)
        {
            tempRect = timeDisplayRect;
            tempRect.x += timeDisplayRect.width + 20;   // adding 20 for best placement
            // position is -1 until DetermineRanks first runs, so the index is clamped to 0;
            // otherwise position 2 picks positionTextures[1].
            GUI.Label(tempRect, positionTextures[Mathf.Max(playerRacer.position - 1, 0)]);
        }
        
        if (state == RaceState.PostRace)
        {
            // Circuit results show the trophy panel, the circuit standings beside it and one
            // continue button; other modes show the trophy centred with race-again and
            // level-select buttons.
            if (raceMode == RaceMode.Circuit)
            {
                tempRect = new Rect(190, 150, 200, 200);
                tempRect = RaceResultsGUI(tempRect);
                
                tempRect = new Rect(410, 150, 200, 200);
                tempRect = CircuitResultsGUI(tempRect);
                
                tempRect = new Rect(340, 350, 330, 100);
                tempRect = CircuitModeButtonsGUI(tempRect);
            }
            else
            {
                tempRect = new Rect(300, 150, 200, 200);
                tempRect = RaceResultsGUI(tempRect);
                
                tempRect = new Rect(140, 250, 570, 100);
                tempRect = RaceModeButtonsGUI(tempRect);
            }
        }
    }

    /// <summary>
    /// Draws the trophy chosen in FinishRace, if any, and overlays the new-record banner 50 px down
    /// when this race set a best time; returns the rect unchanged.
    /// </summary>
    public Rect RaceResultsGUI(Rect tempRect)
    {
        
        if (trophyTexture)
            GUI.DrawTexture(tempRect, trophyTexture);
    
        if (newRecordTexture && raceRecord)
            GUI.DrawTexture(new Rect(tempRect.x, tempRect.y + 50, tempRect.width, 50), newRecordTexture);
        return tempRect;
    }
    
    /// <summary>
    /// Race-again reloads the current scene by index, and level select loads the LevelSelect scene;
    /// each button is 35% of the rect wide, the second starting 50 px left of the 65% mark.
    /// </summary>
    public Rect RaceModeButtonsGUI(Rect tempRect)
    {
        if (GUI.Button(new Rect(tempRect.x, tempRect.y, tempRect.width * .35f, 50), RaceAgainTexture))
        {
            RaceAgainTexture = RaceAgainTextureDown;
            Application.LoadLevel(Application.loadedLevel);
        }
        
        if (GUI.Button(new Rect(tempRect.x + tempRect.width * .65f - 50, tempRect.y, tempRect.width * .35f, 50)
                , LevelSelectTexture))
        {
            LevelSelectTexture = LevelSelectTextureDown;
            Application.LoadLevel("LevelSelect");
        }
        
        return tempRect;
    }

    /// <summary>
    /// Lists circuit standings in CircuitManager's sorted order, one row per racer including the
    /// player, 30 px apart; a total of exactly 1 prints point and any other total prints points.
    /// </summary>
    public Rect CircuitResultsGUI(Rect tempRect)
    {
        GUI.Box(tempRect, "Circuit Points:");
        tempRect.y += 40;
        tempRect.x += 20;
        int playernum;
        for (int i = 0; i < numAiCars + 1; i++)
        {
            playernum = CircuitManager.GetResultsByIndex(i).playerNumber;
            
            GUI.Label(tempRect, CircuitManager.GetName(playernum) + " - " + CircuitManager.GetPoints(playernum) +
                             " point" + (CircuitManager.GetPoints(playernum) == 1 ? "" : "s"));

            tempRect.y += 30;
        }
        return tempRect;
    }

    public Rect CircuitModeButtonsGUI(Rect tempRect)
    {
        // FinishRace has already advanced the track, so this button loads CircuitManager's current
        // track; its texture reads Results once CircuitComplete is true. It draws at a fixed rect
        // and returns tempRect unchanged.
        if (GUI.Button(new Rect(325, 375, 150, 50), CircuitManager.CircuitComplete() ? ResultsTexture : NextRaceTexture))
        {
            ResultsTexture = ResultsTextureDown;
            NextRaceTexture = NextRaceTextureDown;
            Application.LoadLevel(CircuitManager.GetCurrentTrack());
        }
        return tempRect;
    }
    
    /// <summary>
    /// Ranks by pairwise comparison: every racer starts at numAiCars + 1 and the one ahead in each
    /// pair moves up one place. With 3 AI trucks all start at 4, and a racer ahead of the other
    /// three ends at 4 - 3 = 1. The first loop also resets each AI's rank, so the result is rebuilt
    /// from scratch every frame.
    /// </summary>
    public void DetermineRanks()
    {
        playerRacer.position = numAiCars + 1;
        int i;
        int j;
        for (i = 0; i < numAiCars; ++i)
        {
            aiRacers[i].position = numAiCars + 1;
            if (IsRacerAhead(playerRacer, aiRacers[i]))
                playerRacer.position--;
            else
                aiRacers[i].position--;
        }
        
        for (i = 0; i < numAiCars; ++i)
        {
            for (j = i + 1; j < numAiCars; ++j)
                if (IsRacerAhead(aiRacers[i], aiRacers[j]))
                    aiRacers[i].position--;
                else
                    aiRacers[j].position--;
        }
    }
    
    /// <summary>
    /// check counts as ahead only while other has not finished; a finished check then wins,
    /// otherwise the larger world z position wins, so progress is measured along the z axis. When
    /// both have finished it returns false, and the place goes to other.
    /// </summary>
    public bool IsRacerAhead(RaceParticipant check, RaceParticipant other)
    {
        return other.finishPosition <= 0 && (check.finishPosition > 0 || check.transform.position.z > other.transform.position.z);
    }

    public void PreRaceUpdate()
    {
        float previousCountdown = raceCountdown;
        raceCountdown -= Time.deltaTime;
        // A number floats up each time the countdown crosses a whole second: from 5.0 the first
        // frame drops the floor from 5 to 4 and shows 5, and so on down to 1. The crossing below 0
        // shows RACE!, plays the start gate and, in the same frame, runs StartRace.
        int previousSecond = Mathf.FloorToInt(previousCountdown);
        if (previousSecond != Mathf.FloorToInt(raceCountdown))
            if (previousSecond > 0)
                DoFloaty(previousSecond.ToString(), playerRacer.transform.position);
            else
            {
                DoFloaty("RACE!", playerRacer.transform.position);
                if (startGate)
                    startGate.animation.Play();
            }
        
        if (raceCountdown <= 0)
        {
            StartRace();
        }
    }

    public void RacingUpdate()
    {
        raceTime += Time.deltaTime;
        playerRacer.raceTime += Time.deltaTime;
        for (int i = 0; i < numAiCars; ++i)
        {
            // An AI clock stops once that truck has completed all laps; the player's clock stops
            // because FinishRace leaves the Racing state.
            if (aiRacers[i].currentLap < numLaps)
                    aiRacers[i].raceTime += Time.deltaTime;
        }
    }

    public void PostRaceUpdate()
    {
    }

    /// <summary>
    /// Releases the racers and resets every participant's lap and checkpoint counters to zero, so
    /// lastCheckpoint equals targetCheckpoint until the first checkpoint is passed. Only Race and
    /// Circuit re-enable the AI trucks; in time trial a stored ghost plays back while a new one
    /// records.
    /// </summary>
    public void StartRace()
    {
        state = RaceState.Racing;
        playerMotoScript.enabled = true;
        if (raceMode == RaceMode.Race || raceMode == RaceMode.Circuit)
        {
            for (int i = 0; i < numAiCars; ++i)
            {
                aiTrucks[i].enabled = true;
            }
        }
        playerRacer.currentLap = 0;
        playerRacer.targetCheckpoint = 0;
        playerRacer.lastCheckpoint = 0;
        checkpoints[0].LightUp(true);
        
        for (int i = 0; i < numAiCars; ++i)
        {
            aiRacers[i].currentLap = 0;
            aiRacers[i].targetCheckpoint = 0;
            aiRacers[i].lastCheckpoint = 0;
        }
        
        if (ghostMode)
        {
            ghostRecorder.StartRecording();
            if (raceMode == RaceMode.TimeTrial)
                ghostPlayer.StartPlayback();
        }
    }

    /// <summary>
    /// Only the player's lap count ends the race; AI trucks keep counting laps.
    /// </summary>
    public void CompleteLap(RaceParticipant racer)
    {
        racer.currentLap++;
        if (racer == playerRacer && racer.currentLap == numLaps)
            FinishRace();
    }

    public void FinishRace()
    {
        state = RaceState.PostRace;
        
        // A lower time is a new best: it is saved for this level and flagged for the record banner
        // and ghost saving.
        if (playerRacer.raceTime < bestRaceTime)
        {
            bestRaceTime = playerRacer.raceTime;
            PlayerPrefs.SetFloat(totalTimeKey, bestRaceTime);
            raceRecord = true;
        }
        // The player's target is still the last checkpoint here, because CheckpointHitByRacer
        // advances it only after CompleteLap returns, so that light is the one switched off.
        checkpoints[playerRacer.targetCheckpoint].LightUp(false);
        
        // rank checks
        if (raceMode == RaceMode.Race &&
                (!PlayerPrefs.HasKey(bestRankKey)
                || playerRacer.position < PlayerPrefs.GetInt(bestRankKey)))
            PlayerPrefs.SetInt(bestRankKey, playerRacer.position);
        
        // The ghost is kept only for a new record, and only when the recorder reports it was not
        // capped.
        if (ghostMode)
        {
            ghostRecorder.StopRecording();
            if (raceRecord && !ghostRecorder.WasCapped())
                ghostRecorder.StoreRecording();
        }
          
        if (raceMode == RaceMode.Circuit)
        {
            // The player is registered as racer 0 and AI truck i as i + 1; results are sorted and
            // the track advanced before the results screen reads them.
            CircuitManager.RegisterPlacement(0, playerRacer.finishPosition);
            for (int i = 0; i < numAiCars; i++)
                CircuitManager.RegisterPlacement(i + 1, aiRacers[i].finishPosition);

            CircuitManager.SortResults();
            CircuitManager.AdvanceTrack();
        }
        if (raceMode == RaceMode.Circuit || raceMode == RaceMode.Race)
        {
            // finishPosition was fixed from the live rank just before the lap that called this
            // method; places beyond 4 leave trophyTexture unset, so no trophy is drawn.
            int finishPosition = playerRacer.finishPosition;
            if (finishPosition == 1)
                trophyTexture = firstPlaceTexture;
            else if (finishPosition == 2)
                trophyTexture = secondPlaceTexture;
            else if (finishPosition == 3)
                trophyTexture = thirdPlaceTexture;
            else if (finishPosition == 4)
                trophyTexture = fourthPlaceTexture;
        }
    }

    /// <summary>
    /// Hits before the race, or on any checkpoint other than the racer's target, are ignored, so
    /// checkpoints must be taken in array order.
    /// </summary>
    public void CheckpointHitByRacer(Checkpoint other, RaceParticipant racer)
    {
        if (state == RaceState.PreRace || other != checkpoints[racer.targetCheckpoint])
            return;
        
        RiderCrashScript tmpRiderCrash = 
                racer.gameObject.GetComponentInChildren<RiderCrashScript>();
        // A player hit counts only when a RiderCrashScript is found under the player's object.
        if (racer == playerRacer && !tmpRiderCrash)
            return;
        
        // Passing the final checkpoint on the final lap fixes the racer's finish place from its
        // current rank and brings its speed down to zero.
        if (racer.targetCheckpoint == numCheckpoints - 1 && racer.currentLap == numLaps - 1)
        {
            racer.finishPosition = racer.position;
            maxspeed speedScript = racer.gameObject.GetComponentInChildren<maxspeed>();
            if (speedScript)
            {
                speedScript.decelerate = true;
                speedScript.decelerationRate = 5.0f;
                speedScript.SetMaxVelocity(0);
            }
            // When the player finishes, every AI still at -1 is frozen at its current rank, so all
            // placements exist before FinishRace registers them.
            if (racer == playerRacer)
            {
                for (int i = 0; i < numAiCars; ++i)
                    if (aiRacers[i].finishPosition == -1)
                        aiRacers[i].finishPosition = aiRacers[i].position;
            }
        }
        // The last checkpoint ends a lap; CompleteLap finishes the player's race after the last lap.
        if (racer.targetCheckpoint == numCheckpoints - 1)
            CompleteLap(racer);
        
        racer.lastCheckpoint = racer.targetCheckpoint;
        // Target wraps to 0 after the last checkpoint; with 4 checkpoints, hitting checkpoint 3
        // sets lastCheckpoint to 3 and target to 0.
        racer.targetCheckpoint = (racer.targetCheckpoint + 1) % numCheckpoints;
        
        // Lights move only during Racing; after FinishRace the state is PostRace and no new
        // checkpoint is lit.
        if (racer == playerRacer && state == RaceState.Racing)
        {
            checkpoints[playerRacer.lastCheckpoint].LightUp(false);
            checkpoints[playerRacer.targetCheckpoint].LightUp(true);
        }
    }

    /// <summary>
    /// Spawns a copy of the textFloaty prefab facing the camera and sets its text and its colour
    /// from the prefab's TextColor; does nothing when no prefab is assigned.
    /// </summary>
    public void DoFloaty(string message, Vector3 position) 
    {
        if (textFloaty)
        {
            TextFloaty tmpFloaty = Instantiate(textFloaty, position, Camera.main.transform.rotation) as TextFloaty;
            TextMesh textMesh = tmpFloaty.GetComponent(typeof(TextMesh)) as TextMesh;
            if (textMesh)
            {
                textMesh.text = message;
                textMesh.renderer.material.color = textFloaty.TextColor;
            }
        }
    }

    /// <summary>
    /// Overload for callers without a participant; it resets the player.
    /// </summary>
    public void ResetBike()
    {
        ResetBike(playerRacer);
    }
    
    /// <summary>
    /// In free ride, after the race, or when the racer has passed no checkpoint since the start
    /// (last equals target), the bike only has its rotation cleared where it stands; otherwise it
    /// is moved and turned to match its last checkpoint. Velocity, spin and inertia rotation are
    /// zeroed in every case.
    /// </summary>
    public void ResetBike(RaceParticipant racer)
    {
        if (raceMode == RaceMode.FreeRide
            || racer.lastCheckpoint == racer.targetCheckpoint
            || state == RaceState.PostRace)
            racer.gameObject.rigidbody.transform.rotation = Quaternion.identity;
            
        else
        {
            racer.gameObject.rigidbody.MovePosition(
                checkpoints[racer.lastCheckpoint].transform.position);
            racer.gameObject.rigidbody.transform.rotation = 
                checkpoints[racer.lastCheckpoint].transform.rotation;
        }
        racer.gameObject.rigidbody.velocity = Vector3.zero;
        racer.gameObject.rigidbody.angularVelocity = Vector3.zero;
        racer.gameObject.rigidbody.inertiaTensorRotation = Quaternion.identity;
    }

    /// <summary>
    /// Linear search over all waypoints by squared distance, which orders the same as distance
    /// without a square root; the truck's next waypoint becomes the nearest one and its destination
    /// a point from that waypoint's GetPointInRadius.
    /// </summary>
    public void GetClosestWaypoint(AIcar_Script truck) 
    {
        Waypoint closestWaypoint = null;
        float shortestDistance = Mathf.Infinity;
        for (int i = 0; i < allWaypoints.Length; ++i)
        {
            float tmpDist = (allWaypoints[i].transform.position - truck.transform.position).sqrMagnitude;
            if (tmpDist < shortestDistance)
            {
                shortestDistance = tmpDist;
                closestWaypoint = allWaypoints[i];
            }
        }
        truck.next = closestWaypoint;
        truck.destination = closestWaypoint.GetPointInRadius();
    }
}
