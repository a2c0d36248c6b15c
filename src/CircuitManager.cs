using UnityEngine;
using System;

/// <summary>
/// All state here is static, so it lives across scene loads. StartCircuit must run before any other
/// call, or circuitResults is still null.
/// </summary>
public static class CircuitManager {
	[NonSerialized] static int circuitNumber;
	[NonSerialized] static int currentTrack;
	[NonSerialized] static bool circuitComplete;
	[NonSerialized] static CircuitResult[] circuitResults;

	//define levels of circuits: each vector holds a list
	//of level names (which must also be scenes) in order
	//for that particular circuit.
	[NonSerialized] static string[][] circuitScenes = new string[][] { 
		new string[] {"Level1", "Level2", "Level3"},
		new string[] {"Level4", "Level5", "Level6"},
		new string[] {"Level7", "Level8", "Level9", "Level10", "Level11", "Level12"},
		new string[] {"Level1", "Level2", "Level3", "Level4", "Level5", "Level6", "Level7", "Level8", "Level9", "Level10", "Level11", "Level12"}
	};
	[NonSerialized] static string resultsSceneName = "CircuitResults";

	//holds the points awarded for each place (first, second, third, fourth)
	[NonSerialized] static int[] circuitScores = new int[4]{3,2,1,0};

	//will be used for displaying names on circuit results screen
	[NonSerialized] static string[] playerNames = new string[4]{"Player","Blue","Green","Yellow"};

	//how many points must the player have accumulated to unlock next circuit?
	[NonSerialized] static int pointsToUnlockNext = 5;

	/// <summary>
	/// Indexed by player number (0 to 3). circuitResults is reordered by SortResults, so its index
	/// is a placement, not a player.
	/// </summary>
	[NonSerialized] static int[] scores = new int[4];

	public static int PointsToUnlockNext () {return pointsToUnlockNext;}

	//make the circuit results the end scene for all circuits.
	public static string GetResultsScene()
	{
		return resultsSceneName;
	}

	public static int CircuitNumber () {return circuitNumber;}
	public static bool CircuitComplete () {return circuitComplete;}

	//get a circuit started:
	//set the number for this circuit and start at its first track.
	//also clear out all the previous circuit scores and results.
	public static void StartCircuit(int num) {

		//set circuit number
		circuitNumber = num;

		//set track to 0, circuit not complete
		currentTrack = 0;
		circuitComplete = false;

		//create new circuit results array
		circuitResults = new CircuitResult[4];

		//go through each player
		for (int i = 0; i < 4; i++) {

			//no score at the circuit start
			scores[i] = 0;

			//create independent (non-reference) objects with player number and score of 0
			circuitResults[i] = new CircuitResult(i, 0);
		}
	}

	//retrieve the current level name
	public static string GetCurrentTrack()
	{
		//if there are still courses left
		if(circuitComplete == false)
		{
			// Throws if StartCircuit was never called with a valid circuit index (0 to
			// NumberOfCircuits()-1).
			return circuitScenes[circuitNumber][currentTrack];
		}

		//otherwise, finish circuit
		else
		{
			return resultsSceneName;
		}
	}

	//go to next track in a circuit
	public static void AdvanceTrack()
	{
		//don't advance track if circuit complete!
		if(circuitComplete)
		{
			return;
		}

		//advance to next track
		currentTrack++;

		//if we've reached the end of the circuit, circuit is complete
		if(currentTrack >= circuitScenes[circuitNumber].Length)
		{
			// From here on, GetCurrentTrack returns the results scene and AdvanceTrack does
			// nothing until the next StartCircuit.
			circuitComplete = true;
		}
	}

	//placements are numbered 1, 2, 3, 4 starting from left to right.
	//that number minus 1 will tell us which element in circuitScores[]
	//to use to find the number of points to give to the player.
	public static void RegisterPlacement(int player, int place)
	{
		// place must be 1 to 4, or this throws. For example, place 2 reads circuitScores[1], which
		// gives 2 points.
		AddPoints(player, circuitScores[place-1]);
	}

	//add some points to the score and update the results array
	static void AddPoints(int player, int points)
	{
		//update the score
		scores[player] += points;
		
		//iterate through circuit results 
		for(int i = 0; i < 4; i++)
		{
			//find the player in the results array
			if(circuitResults[i].playerNumber == player)
			{
				//update same
				circuitResults[i].playerScore = scores[player];

				//end loop early
				break;
			}
		}
	}

	//return the points for a given player
	public static int GetPoints(int player)
	{
		return scores[player];
	}

	//get the name of a player
	public static string GetName(int player)
	{
		return playerNames[player];
	}

	//for displaying on the results screen, return the circuit results
	//in sequence to show who got in what place.
	public static CircuitResult GetResultsByIndex(int index)
	{
		// index is a placement (0 = first) only after SortResults has run; before that it equals
		// the player number.
		return circuitResults[index];
	}

	//since circuitResults is a static member, we have to do external sorting.
	//thankfully the list we're sorting is pretty small, and we don't have to rely
	//on a library.
	
	//NOTE also that the player always loses ties against AI players.
	public static void SortResults()
	{
		bool flip;
		// Bubble sort, highest score first. Each pass sinks the lowest entry to the end, so n
		// shrinks by one per pass and the loop stops after a pass with no swaps.
		int n = 4;
		do
		{		
			flip = false;
			n--;

			for(int i = 0; i<n; i++)
			{
				// On equal scores player 0 is always moved down. For example, player 0 on 5 and
				// Blue on 5 end up in the order Blue, player 0.
				if(circuitResults[i].playerScore < circuitResults[i+1].playerScore
				   || (circuitResults[i].playerNumber == 0
				    && circuitResults[i].playerScore == circuitResults[i+1].playerScore) )
				{
					//use temp circuit results to store the value
					CircuitResult temp = new CircuitResult(circuitResults[i+1]);

					//set the values to follow the template (makes them copies, not raw references)
					circuitResults[i+1].Assign(circuitResults[i]);
					circuitResults[i].Assign(temp);



					flip = true;
				}
			}
		} while(flip);

	}

	//return number of possible circuits
	public static int NumberOfCircuits()
	{
		return circuitScenes.Length;
	}
}

[Serializable]
public class CircuitResult
{
	public int playerNumber;
	public int playerScore;

	public CircuitResult(int num, int score)
	{
		playerNumber = num;
		playerScore = score;
	}

	//for external use of CircuitResults -- allow
	//another circuit results to copy its ints to this one.
	public CircuitResult(CircuitResult other)
	{
		playerNumber = other.playerNumber;
		playerScore = other.playerScore;
	}

	//use a different results object as a template and copy
	//its values, rather than altering this object's references to other objects.
	public virtual void Assign (CircuitResult other)
	{
		this.playerNumber = other.playerNumber;
		this.playerScore = other.playerScore;
	}
}
