/*
 * Plays the race modes through the scenes and checks the countdown, ranks, checkpoints, laps, best
 * times, ghost replay, circuit scoring and bike reset. The player's bike is moved with Ride, a
 * frame at each z, so checkpoints are reached by placing it along the track, while AIs are placed
 * with move lines. Results are read from PlayerPrefs keys, the ghost file in the test's data
 * folder and the texts of the last drawn GUI.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 13 to 17 of shared/JOBS.md: racing. Race modes: 0 free ride, 1 time trial, 2 race, 3 circuit.
public class RacingTests : Game
{
	/// <summary>
	/// The member is turned into text so it can be compared with names such as Racing or PostRace.
	/// </summary>
	static string State { get { return Member("RaceManager", "RaceManager", "state").ToString(); } }

	[Fact]
	public void RaceCountsDownLightsCheckpointsInOrderAndSavesTheFinish()
	{
		Start("Level1", 2);
		AIcar_Script[] ais = Get<RaceManager>("RaceManager").aiTrucks;
		Assert.Equal(new[] { -15f, -30f, -60f }, ais.Select(a => a.transform.position.x));
		Assert.All(ais, a => Assert.False(a.enabled));
		List<string> floaties = new List<string>();
		// Each of 255 frames adds the texts of the countdown floaties then alive; Distinct keeps
		// first-seen order, so the next check covers both the texts and their order.
		for (int i = 0; i < 255; i++)
		{
			floaties.AddRange(Engine.Objects.Where(o => o.name == "TextFloaty(Clone)").Select(o => o.GetComponent<TextMesh>().text));
			Run("frames 1");
		}
		Assert.Equal(new[] { "5", "4", "3", "2", "1", "RACE!" }, floaties.Distinct());
		Assert.Equal("default", Get<Animation>("StartGate").playingClip);
		Assert.All(ais, a => Assert.True(a.enabled));
		Assert.Equal(Color.green, Get<Renderer>("CP1").material.color);

		RaceParticipant player = Get<RaceParticipant>("a_player_Bike/Bike");
		Assert.Equal(4, player.position);
		// Reaching z 200 first is out of order; at z 50 the player trails only AI2 at z 80 and
		// ranks second, and at z 100 passes it and leads.
		Run("move AI2 0 0 80");
		Ride(200, 50);
		Assert.Equal(Color.gray, Get<Renderer>("CP2").material.color);
		Assert.Equal(2, player.position);
		Ride(100);
		Assert.Equal(Color.gray, Get<Renderer>("CP1").material.color);
		Assert.Equal(Color.green, Get<Renderer>("CP2").material.color);
		Assert.Equal(1, player.position);
		Ride(200, 300);
		Assert.Equal("PostRace", State);
		Assert.Equal(player.raceTime, PlayerPrefs.GetFloat("BestTimeLevel1"));
		Assert.Equal(1, PlayerPrefs.GetInt("BestRankLevel1"));
		Assert.True(Drawn("firstPlaceTexture") && Drawn("newRecordTexture") && Drawn("RaceAgainTextureUp"));
		// A slower finish in a lower place keeps the best time and place.
		float best = player.raceTime;
		// The wait of 5.2 outlasts the countdown, and all three AIs are placed at z 400 before the
		// player rides, so the player finishes after them.
		Run("click RaceAgainTextureUp", "wait 5.2", "move AI1 0 0 400", "move AI2 0 0 400", "move AI3 0 0 400", "wait 1");
		Ride(100, 200, 300);
		Assert.Equal(best, PlayerPrefs.GetFloat("BestTimeLevel1"));
		Assert.Equal(1, PlayerPrefs.GetInt("BestRankLevel1"));
		Run("click LevelSelectTextureUp");
		Assert.Equal("LevelSelect", Scene);

		// In a race of two laps the last checkpoint ends the first lap only.
		Start("Level1", 2);
		// The lap count is set before the countdown ends, so this race needs the checkpoints
		// twice.
		Run("set RaceManager RaceManager numLaps 2", "wait 5.2");
		Ride(100, 200, 300);
		Assert.Equal(1, Get<RaceParticipant>("a_player_Bike/Bike").currentLap);
		Assert.Equal("Racing", State);
		Ride(100, 200, 300);
		Assert.Equal("PostRace", State);

		Leads("Level1", "LevelSelect", "key escape", "frames 1");
	}

	[Fact]
	public void TimeTrialStoresAFasterRunAndTheNextVisitReplaysIt()
	{
		Start("Level1", 1);
		Assert.False(Exists("AI1"));
		Assert.False(Exists("Ghost(Clone)"));
		Run("wait 5.1");
		for (int z = 0; z <= 300; z += 50)
			Run("move a_player_Bike/Bike 0 " + z / 50 + " " + z, "frames 10");
		string ghostFile = Path.Combine(data, "Level1.ghost");
		Assert.True(File.Exists(ghostFile));

		Run("click RaceAgainTextureUp", "frames 1");
		Transform ghost = Host.Find("Ghost(Clone)").transform;
		Assert.Equal(new Vector3(-6, 0, 0), ghost.position);
		Vector3 camera = Camera.main.transform.position;
		// The ghost faces away from the camera, along the camera-to-ghost direction.
		Assert.True(Vector3.Dot(ghost.forward, (ghost.position - camera).normalized) > 0.999f);
		Run("wait 5.1", "wait 0.3");
		Assert.InRange(ghost.position.z, 1f, 100f);
		Run("wait 1.5");
		// The ghost ends on the recorded end point shifted by the start offset of -6 on x.
		Assert.Equal(new Vector3(-6, 6, 300), ghost.position);

		// A slower run leaves the stored ghost as it was.
		byte[] stored = File.ReadAllBytes(ghostFile);
		// Four moves of 30 frames each, 120 frames in all against 70 before, make this run slower,
		// so the file must stay byte for byte the same.
		for (int z = 0; z <= 300; z += 100)
			Run("move a_player_Bike/Bike 0 0 " + z, "frames 30");
		Assert.Equal("PostRace", State);
		Assert.Equal(stored, File.ReadAllBytes(ghostFile));
	}

	[Fact]
	public void FreeRideHasNoCheckpointsNorTimingAndEveryoneRides()
	{
		Start("Level1", 0);
		Run("frames 1");
		Assert.False(Exists("CP1") || Exists("CP3"));
		Assert.False(Drawn("Times"));
		Assert.True(Get<PlayerMoto>("a_player_Bike/Bike").enabled);
		Assert.True(Get<AIcar_Script>("AI1").enabled);
		Assert.Equal(new Vector3(10, 0, -10), Host.Find("AI1").transform.position);
	}

	[Fact]
	public void CircuitScoresEachRaceAndEndsAtTheResults()
	{
		Start("CircuitSelection", 3);
		Run("click Circuit1Texture", "wait 5.1");
		// With the AIs left at the start, the player wins and the four shares are 3, 2, 1 and 0,
		// the singular point included; three wins make 9.
		Ride(100, 200, 300);
		Assert.Equal(new[] { "Player - 3 points", "Yellow - 2 points", "Green - 1 point", "Blue - 0 points" },
			Engine.LastGUI.Where(g => g.text.Contains(" point")).Select(g => g.text));
		Run("click NextRaceTextureUp");
		Assert.Equal("Level2", Scene);
		Run("wait 5.1");
		Ride(100, 200, 300);
		Run("click NextRaceTextureUp", "wait 5.1");
		Ride(100, 200, 300);
		Assert.True(Drawn("Player - 9 points"));
		Run("click ResultsTextureUp");
		Assert.Equal("CircuitResults", Scene);

		Start("CircuitSelection", 3);
		// Escape during the first circuit race goes back to the circuit choice.
		Run("click Circuit1Texture", "key escape", "frames 1");
		Assert.Equal("CircuitSelection", Scene);
	}

	[Fact]
	public void ResetBikeUprightsItBeforeTheFirstCheckpointAndReturnsItToTheLastOne()
	{
		Start("Level1", 2);
		Rigidbody bike = Get<Rigidbody>("a_player_Bike/Bike");
		bike.rotation = Quaternion.Euler(0, 0, 90);
		bike.velocity = new Vector3(0, 0, 10);
		// Before any checkpoint, reset keeps the bike where it stands and only zeroes rotation and
		// velocity.
		Run("move a_player_Bike/Bike 3 0 20", "click Reset Bike");
		Assert.Equal(new Vector3(3, 0, 20), bike.position);
		Assert.Equal(Vector3.zero, bike.rotation.eulerAngles);
		Assert.Equal(Vector3.zero, bike.velocity);

		Run("wait 5.1");
		Ride(100, 150);
		bike.rotation = Quaternion.Euler(0, 0, 90);
		bike.angularVelocity = Vector3.one;
		Run("click Reset Bike");
		// After riding past z 100, reset puts the bike back at (0, 0, 100), the last checkpoint
		// reached.
		Assert.Equal(new Vector3(0, 0, 100), bike.position);
		Assert.Equal(Vector3.zero, bike.rotation.eulerAngles);
		Assert.Equal(Vector3.zero, bike.angularVelocity);
	}
}
