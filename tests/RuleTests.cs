using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, through the scenes' own objects.
public class RuleTests : Game
{
	[Fact]
	public void RanksFollowProgressAndFinishersStayAheadAndTimesFormat()
	{
		Start("Level1", 2);
		RaceManager manager = Get<RaceManager>("RaceManager");
		RaceParticipant[] ai = manager.aiTrucks.Select(a => a.GetComponent<RaceParticipant>()).ToArray();
		RaceParticipant player = Get<RaceParticipant>("a_player_Bike/Bike");
		Bike.position = new Vector3(0, 0, 50);
		ai[0].transform.position = new Vector3(0, 0, 80);
		ai[1].transform.position = new Vector3(0, 0, 20);
		ai[2].transform.position = new Vector3(0, 0, 10);
		manager.DetermineRanks();
		Assert.Equal(new[] { 2, 1, 3, 4 }, new[] { player.position, ai[0].position, ai[1].position, ai[2].position });

		// A finished racer is ahead whatever its place on the track.
		ai[2].finishPosition = 1;
		manager.DetermineRanks();
		Assert.Equal(new[] { 3, 2, 4, 1 }, new[] { player.position, ai[0].position, ai[1].position, ai[2].position });
		// So is one that comes before an unfinished racer in the list.
		ai[2].finishPosition = -1;
		ai[1].finishPosition = 1;
		ai[1].transform.position = new Vector3(0, 0, 5);
		manager.DetermineRanks();
		Assert.Equal(new[] { 3, 2, 1, 4 }, new[] { player.position, ai[0].position, ai[1].position, ai[2].position });

		Assert.Equal("1:01.24", manager.FormatTime(61.237f));
		Assert.Equal("0:09.05", manager.FormatTime(9.05f));
		Assert.Equal("--:--.--", manager.FormatTime(Mathf.Infinity));
	}

	[Fact]
	public void GhostFileHoldsTheVersionThenTimeZAndYOfEachMove()
	{
		Start("Level1", 1);
		Run("wait 5.1");
		// Ticks are at least 1/30 s apart: two frames a move.
		foreach (string at in new[] { "0 0 50", "0 0 100", "0 3 200", "0 0 300" })
			Run("move a_player_Bike/Bike " + at, "frames 2");
		using (BinaryReader file = new BinaryReader(File.OpenRead(Path.Combine(data, "Level1.ghost"))))
		{
			Assert.Equal(1, file.ReadInt32());
			float[] ticks = Enumerable.Range(0, (int)(file.BaseStream.Length - 4) / 4).Select(i => file.ReadSingle()).ToArray();
			// Stand-still frames store nothing: one tick at the start, then one a move.
			Assert.Equal(new float[] { 0, 0, 50, 0, 100, 0, 200, 3, 300, 0 }, Enumerable.Range(0, 5).SelectMany(i => new[] { ticks[3 * i + 1], ticks[3 * i + 2] }));
			Assert.Equal(0f, ticks[0]);
		}
	}

	[Fact]
	public void GhostIsNotStoredForARunOverTheMaximumTime()
	{
		Start("Level1", 1);
		Run("set GhostManager GhostRecorder maxSeconds 0.5", "wait 5.1");
		Ride(100, 200);
		Run("wait 1");
		Ride(300);
		Assert.True(PlayerPrefs.HasKey("BestTimeLevel1"));
		Assert.False(File.Exists(Path.Combine(data, "Level1.ghost")));
	}

	[Fact]
	public void WaypointBarsTheRouteJustTakenWhileMoreThanOneExists()
	{
		Start("Level1", 0);
		Waypoint[] w = Host.Find("Waypoints").GetComponentsInChildren<Waypoint>();
		Waypoint first = w[1].GetNext();
		for (int i = 0; i < 20; i++)
		{
			Waypoint next = w[1].GetNext();
			Assert.NotSame(first, next);
			first = next;
		}
		Assert.Contains(Enumerable.Range(0, 20).Select(i => { Run("wait 1.1"); return w[1].GetNext(); }), n => n == first);
		Assert.Same(w[1], w[0].GetNext());
		Assert.Same(w[1], w[0].GetNext());
	}

	[Fact]
	public void GearsShiftUpToTheFirstRatioUnderMaxAndDownToTheLastOverMin()
	{
		Start("testTrack");
		PlayerMoto moto = Get<PlayerMoto>("a_player_Bike/Bike");
		WheelCollider front = Get<WheelCollider>("a_player_Bike/Bike/FWC"), rear = Get<WheelCollider>("a_player_Bike/Bike/RWC");
		foreach (var (rpm, gear) in new[] { (1000f, 1), (1300f, 2), (100f, 2), (300f, 0) })
		{
			// At 100 no ratio lifts the front wheel over the minimum: the gear is kept.
			rear.rpm = front.rpm = rpm;
			Run("frames 1");
			Assert.Equal(gear, moto.CurrentGear);
		}
	}
}
