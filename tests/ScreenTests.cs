/*
 * Each test drives one game screen through a harness inherited from Game. Start loads a named
 * scene, or the intro when given null. Run then plays command strings such as wait, key, frames,
 * click, set, move and touch. The asserts check drawn controls, PlayerPrefs, the current scene,
 * and audio or wheel components. PlayerPrefs written before Start act as the conditions a screen
 * finds on load. PlayCircuit fills CircuitManager with placings so that CircuitResults has points
 * to show.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1 to 12 of shared/JOBS.md: the screens.
public class ScreenTests : Game
{
	[Fact]
	public void IntroShowsTheImagesInTurnAKeySkipsAndThenTheMenuLoads()
	{
		Start(null);
		Run("wait 0.5");
		// After 0.5 s the first image's alpha must be between 0.3 and 1. It is kept so the
		// post-skip alpha can be compared with it.
		float shown = Control("images0").alpha;
		Assert.InRange(shown, 0.3f, 1f);
		// The key is held for one frame and released. Half a second later the alpha must be lower,
		// so the skip has started a fade-out.
		Run("key space", "frames 1", "release space", "wait 0.5");
		Assert.True(Control("images0").alpha < shown);
		// The waits add up: 0.6 s to images1, 3 s more to images2, and 3.5 s more to the menu.
		Run("wait 0.6");
		Assert.True(Drawn("images1"));
		Run("wait 3");
		Assert.True(Drawn("images2"));
		Run("wait 3.5");
		Assert.Equal("menuScene", Scene);

		// At fade speed 2 the next image shows until its last second, and a skip ends it 0.5 s on.
		Start(null);
		// After 4 s at fade speed 2, images1's alpha must already be above 0.5.
		Run("set Slideshow Slideshow fadeSpeed 2", "wait 4");
		Assert.True(Control("images1").alpha > 0.5f);
		// Checking at 0.3 s and again at 0.6 s after the skip brackets the 0.5 s the comment above
		// expects.
		Run("key space", "frames 1", "release space", "wait 0.3");
		Assert.True(Drawn("images1"));
		Run("wait 0.3");
		Assert.True(Drawn("images2"));
	}

	[Fact]
	public void MusicIsKeptAcrossLoadsAndStopsOnlyWhereTheBikeIs()
	{
		Start(null);
		Run("wait 10");
		// The player is fetched once, so the Assert.Same below proves the same object survives
		// both loads.
		AudioSource music = Get<AudioSource>("MusicPlayer");
		Assert.True(music.isPlaying && music.loop);
		Run("click PlayTextureUp", "click RaceTextureUp", "click Level1Texture");
		Assert.Equal("Level1", Scene);
		Assert.False(music.isPlaying);
		Run("key escape", "frames 1", "release escape", "frames 1");
		Assert.Equal("LevelSelect", Scene);
		Assert.Same(music, Get<AudioSource>("MusicPlayer"));
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void MainMenuWritesDefaultsOnceAndItsButtonsLeadOn()
	{
		Start("menuScene");
		// A fallback of -1 means a 0 here proves TestMode was actually written.
		Assert.Equal(560f, PlayerPrefs.GetFloat("FWCDamper"));
		Assert.Equal(9950f, PlayerPrefs.GetFloat("RWCSpring"));
		Assert.Equal(0, PlayerPrefs.GetInt("TestMode", -1));
		// This changed value must still be 600 after the menu loads again, which shows the
		// defaults are written only once.
		PlayerPrefs.SetFloat("FWCDamper", 600);
		Run("click Tired of the ads? Tap here.");
		// Exactly one logged OpenURL call with an https address is expected from the ads button.
		Assert.Equal(1, Logged("OpenURL https://"));
		Run("click PlayTextureUp");
		Assert.True(Drawn("RaceTextureUp"));

		Leads("menuScene", "Customization", "click GarageTextureUp");
		Assert.Equal(600f, PlayerPrefs.GetFloat("FWCDamper"));
		Leads("menuScene", "Credits", "click CreditsTextureUp");
		Start("menuScene");
		Run("click ExitTextureUp");
		Assert.True(Engine.Quitted);
	}

	[Fact]
	public void PlayMenuSetsTheRaceModeAndLoadsItsScreen()
	{
		(string button, int mode, string scene)[] choices =
			{ ("RaceTextureUp", 2, "LevelSelect"), ("GhostTextureUp", 1, "LevelSelect"), ("CircuitTextureUp", 3, "CircuitSelection") };
		// Each choice restarts menuScene, because the click leaves it for another scene.
		foreach (var c in choices)
		{
			Start("menuScene");
			Run("click PlayTextureUp", "click " + c.button);
			Assert.Equal(c.mode, PlayerPrefs.GetInt("RaceMode"));
			Assert.Equal(c.scene, Scene);
		}
		Start("menuScene");
		Run("click PlayTextureUp", "click BackTextureUp");
		Assert.True(Drawn("PlayTextureUp"));
	}

	[Fact]
	public void TruckMenuStartsEachModeAndFlipsTheControlMode()
	{
		// These modes reuse the numbers the play menu sets: 2 for race and 1 for the ghost/time
		// trial.
		foreach (var (button, mode) in new[] { ("Race", 2), ("Time Trial", 1), ("Free Ride", 0) })
		{
			Start("TruckMenu");
			Run("click " + button);
			Assert.Equal(mode, PlayerPrefs.GetInt("RaceMode"));
			// This screen is checked by build index 7, not by a scene name.
			Assert.Equal(7, Application.loadedLevel);
		}
		Leads("TruckMenu", "Customization", "click Customize Truck");
		Leads("TruckMenu", "Credits", "click Credits");

		Start("TruckMenu");
		Assert.True(Drawn("Current Control Mode: Analog Joysticks"));
		// The click writes JoystickMode 0, and the label then switches to digital.
		Run("click Press to change to Digital Buttons");
		Assert.Equal(0, PlayerPrefs.GetInt("JoystickMode"));
		Assert.True(Drawn("Current Control Mode: Digital Buttons"));
		Run("click EXIT");
		Assert.True(Engine.Quitted);
	}

	[Fact]
	public void LevelSelectMarksGhostsOrMedalsAndLoadsCourses()
	{
		// A four-byte Level3.ghost is written into data before the screen loads.
		File.WriteAllBytes(Path.Combine(data, "Level3.ghost"), new byte[4]);
		// The 1 here and the 2 below are the RaceMode numbers the play menu uses for ghost and
		// race.
		Start("LevelSelect", 1);
		// Single also requires that exactly one GhostTexture is drawn.
		Assert.Equal(490f, Engine.LastGUI.Single(g => g.text == "GhostTexture").rect.y);

		// With a best rank of 2 on Level2 in mode 2, a SecondPlaceTexture at y 332 is expected
		// instead of a ghost mark.
		PlayerPrefs.SetInt("BestRankLevel2", 2);
		Start("LevelSelect", 2);
		Assert.False(Drawn("GhostTexture"));
		Assert.Equal(332f, Engine.LastGUI.Single(g => g.text == "SecondPlaceTexture").rect.y);
		Run("click Level12Texture");
		Assert.Equal("Level12", Scene);

		ButtonAndEscapeLead("LevelSelect", "MenuTextureUp", "menuScene");
	}

	[Fact]
	public void CircuitSelectOpensUnlockedCircuitsAndStartsOne()
	{
		PlayerPrefs.SetInt("BestRankCircuit0", 3);
		Start("CircuitSelection");
		// A best rank of 3 in circuit 0 still opens one circuit, with its third-place medal shown.
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedCircuits"));
		Assert.True(Control("Circuit1Texture").enabled);
		Assert.False(Control("Locked2CircuitTexture").enabled);
		Assert.True(Drawn("ThirdPlaceTexture"));
		Assert.True(Control("MenuTextureUp").enabled);

		PlayerPrefs.SetInt("UnlockedCircuits", 2);
		Start("CircuitSelection");
		Run("click Circuit2Texture");
		// Clicking Circuit2 gives CircuitNumber 1, and the best-rank key for the first circuit
		// ends in 0, so the numbers count from zero.
		Assert.Equal(1, CircuitManager.CircuitNumber());
		Assert.Equal("Level4", Scene);

		ButtonAndEscapeLead("CircuitSelection", "MenuTextureUp", "menuScene");
	}

	// The circuit of three tracks played with the player at the given place in each.
	static void PlayCircuit(int place)
	{
		// Every track gets all four places once. For example, with place 2, player 0 is 2nd,
		// player 1 is 1st, player 2 is 3rd and player 3 is 4th.
		CircuitManager.StartCircuit(0);
		for (int track = 0; track < 3; track++)
		{
			for (int player = 0; player < 4; player++)
				CircuitManager.RegisterPlacement(player, player == 0 ? place : (player < place ? player : player + 1));
			// Results are sorted before the track advances, once per track for three tracks.
			CircuitManager.SortResults();
			CircuitManager.AdvanceTrack();
		}
	}

	[Fact]
	public void CircuitResultsShowThePlaceRecordAndUnlockAtFivePoints()
	{
		// Starting from one unlocked circuit, 9 points from first place is enough to unlock
		// circuit 2.
		PlayerPrefs.SetInt("UnlockedCircuits", 1);
		PlayCircuit(1);
		Start("CircuitResults");
		Assert.True(Drawn("FIRST PLACE!     A NEW RECORD!"));
		Assert.True(Drawn("FirstPlaceTexture"));
		Assert.True(Drawn("Circuit #2 Unlocked!"));
		// Each track awards 3, 2, 1 and 0 points by place, so three wins give 9, while Blue, Green
		// and Yellow get 6, 3 and 0, listed in descending order.
		Assert.Equal(new[] { "Player - 9 points", "Blue - 6 points", "Green - 3 points", "Yellow - 0 points" },
			Engine.LastGUI.Where(g => g.text.Contains(" points")).Select(g => g.text));
		Assert.Equal(1, PlayerPrefs.GetInt("BestRankCircuit0"));
		Assert.Equal(2, PlayerPrefs.GetInt("UnlockedCircuits"));

		// Second place (6 points) is no record, and circuit 2 is open already.
		PlayCircuit(2);
		Start("CircuitResults");
		Assert.True(Drawn("SECOND PLACE!"));
		Assert.DoesNotContain(Engine.LastGUI, g => g.text.Contains("Unlocked"));
		// The stored best rank stays 1 after a worse finish.
		Assert.Equal(1, PlayerPrefs.GetInt("BestRankCircuit0"));

		// Third place gives 3 points: under 5 nothing unlocks.
		PlayerPrefs.SetInt("UnlockedCircuits", 1);
		PlayCircuit(3);
		Start("CircuitResults");
		Assert.True(Drawn("THIRD PLACE!"));
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockedCircuits"));
		ButtonAndEscapeLead("CircuitResults", "MainMenuTextureUp", "menuScene");
	}

	[Fact]
	public void CreditsGoBackToTheMenu()
	{
		ButtonAndEscapeLead("Credits", "MenuTextureUp", "menuScene");
	}

	[Fact]
	public void GarageSlidersSaveRestoreAndTest()
	{
		Start("Customization");
		// The first slider shows 68 for the stored 1.68, and 25 after sliding to a quarter.
		Assert.True(Drawn(": 68"));
		Slide(0, 0.25f);
		Assert.True(Drawn(": 25"));
		Run("click ExitWOSaveTextureUp");
		Assert.Equal(1.68f, PlayerPrefs.GetFloat("FWCDistance"));

		Start("Customization");
		Slide(0, 0.25f);
		// Restore puts 68 back before saving, so FWCDistance is still 1.68 while slider 3 at half
		// saves 1.5.
		Run("click RestoreTextureUp");
		Assert.True(Drawn(": 68"));
		Slide(3, 0.5f);
		Run("click ExitAndSaveTextureUp");
		Assert.Equal(1.68f, PlayerPrefs.GetFloat("FWCDistance"));
		Near(1.5f, PlayerPrefs.GetFloat("RWCDistance"));
		Assert.Equal("menuScene", Scene);

		Start("Customization");
		Slide(1, 0.999f);
		Run("click TestTextureUp");
		Assert.Equal("testTrack", Scene);
		Assert.Equal(1, PlayerPrefs.GetInt("TestMode"));
		// Near the end of slider 1 the test spring is about 11000, while FWCSpring keeps 9350.
		Near(11000, PlayerPrefs.GetFloat("FWCTestSpring"), 20);
		Assert.Equal(9350f, PlayerPrefs.GetFloat("FWCSpring"));
		Run("click BackTextureUp");
		Assert.Equal("Customization", Scene);
		Assert.Equal(0, PlayerPrefs.GetInt("TestMode"));
		// After coming back, slider 1 again shows the tested value of about 11000.
		Near(11000, float.Parse(Engine.LastGUI.Where(g => g.kind == "Slider").ElementAt(1).text), 20);
	}

	[Fact]
	public void TestTrackTakesItsWheelKeysGoesBackAndTogglesTheLane()
	{
		PlayerPrefs.SetInt("TestMode", 1);
		PlayerPrefs.SetFloat("FWCTestDistance", 1.2f);
		PlayerPrefs.SetFloat("FWCDistance", 1.9f);
		Start("testTrack");
		WheelCollider front = Get<WheelCollider>("a_player_Bike/Bike/FWC");
		// In test mode the front wheel uses FWCTestDistance 1.2, not FWCDistance 1.9.
		Assert.Equal(1.2f, front.suspensionDistance);
		Assert.Equal(9000f, front.suspensionSpring.spring);
		PlayerPrefs.SetInt("TestMode", 0);
		Start("testTrack");
		Assert.Equal(1.9f, Get<WheelCollider>("a_player_Bike/Bike/FWC").suspensionDistance);

		Run("click ToggleTextureUp");
		Assert.Equal(-45f, Bike.position.x);
		// A frame passes between the toggles, which move the bike to x -45 and back to 0.
		Run("frames 1", "click ToggleTextureUp");
		Assert.Equal(0f, Bike.position.x);
		// At 30, 0, 50 the lane toggle is disabled.
		Run("move a_player_Bike/Bike 30 0 50", "frames 1");
		Assert.False(Control("ToggleTextureUp").enabled);
		ButtonAndEscapeLead("testTrack", "BackTextureUp", "Customization");
	}

	[Fact]
	public void SteeringSensitivityIsSavedInTheGarageAndSteersTheTruck()
	{
		PlayerPrefs.SetFloat("SteeringSensitivity", 30);
		Start("Customization");
		Assert.Equal("30", Engine.LastGUI.Where(g => g.kind == "Slider").Last().text);
		Slide(6, 0.75f);
		Run("click ExitAndSaveTextureUp");
		// A stored 30 becomes about 31.25 once slider 6 is moved to 0.75.
		Near(31.25f, PlayerPrefs.GetFloat("SteeringSensitivity"), 0.1f);

		Start("truckTrack");
		Run("touch 125 200", "frames 2");
		// The touch steers the wheel about 15.6 degrees, close to half the saved 31.25.
		Near(15.6f, Get<WheelCollider>("Truck/FrontLeftWheel").steerAngle, 0.2f);
	}
}
