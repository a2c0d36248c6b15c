/*
 * Checks the player bike, AI riders and truck on testTrack, Level1 and truckTrack: how axes and
 * touches turn into wheel torques, crashes and recovery, rider animations, the speed cap, engine
 * sounds, gear shifts and waypoint following. Wheel state is forced through set lines or by
 * writing WheelCollider fields such as rpm and isGrounded, then one frame is run and the resulting
 * torque, velocity, clip or gear is read back. Expected torques are expressed through
 * FirstGearTorque.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 18 to 24 of shared/JOBS.md: riding.
public class RidingTests : Game
{
	/// <summary>
	/// About 142.86.
	/// </summary>
	const float FirstGearTorque = 600 / 4.2f;

	[Fact]
	public void PlayerBikeTakesAxesAndTouchButtonsUnlessCrashedOrStopped()
	{
		Start("testTrack");
		PlayerMoto moto = Get<PlayerMoto>("a_player_Bike/Bike");
		WheelCollider rear = Get<WheelCollider>("a_player_Bike/Bike/RWC");
		Run("axis Vertical 1", "frames 1");
		Near(FirstGearTorque, rear.motorTorque);
		Assert.Equal("buttonDownGasTexture", moto.buttonGasTexture.texture.name);
		Run("axis Horizontal -1", "frames 1");
		Assert.Equal(1f, moto.TurnValue());
		// With the turn axis added, the rear motor torque doubles to about 285.71.
		Near(2 * FirstGearTorque, rear.motorTorque);
		Assert.Equal("buttonDownLeftTexture", moto.buttonLeftTexture.texture.name);

		// A touch at (650, 50) acts as the brake: throttle -1, no motor torque, and about 142.86
		// of brake torque.
		Run("axis Vertical 0", "axis Horizontal 0", "touch 650 50", "frames 1");
		Assert.Equal(-1f, moto.ThrottleValue());
		Assert.Equal(0f, rear.motorTorque);
		Near(FirstGearTorque, rear.brakeTorque);
		Assert.Equal("buttonDownBrakeTexture", moto.buttonBrakeTexture.texture.name);

		Run("untouch", "axis Vertical 1", "set a_player_Bike/Bike maxspeed maxVelocity 0", "frames 1");
		// A maximum velocity of 0 cuts the throttle even with the vertical axis held.
		Assert.Equal(0f, moto.ThrottleValue());
		Run("set a_player_Bike/Bike maxspeed maxVelocity 40", "move a_player_Bike/Bike 30 0 50", "frames 2");
		Assert.True(moto.Crashed());
		// After the crash at (30, 0, 50) the throttle stays 0.
		Assert.Equal(0f, moto.ThrottleValue());
	}

	[Fact]
	public void ASolidHitCrashesTheRiderAndTheBikeStandsUpAgain()
	{
		Start("Level1", 2);
		RiderCrashScript crash = Get<RiderCrashScript>("a_player_Bike/Bike/Rider");
		Transform rider = crash.transform;
		// Neither placement, one of them at x -15 where the first AI starts in a race, counts as a
		// crash.
		Run("move a_player_Bike/Bike -15 0 0", "frames 1", "move a_player_Bike/Bike 0 0 100", "frames 1");
		Assert.False(crash.IsCrashed());

		Run("move a_player_Bike/Bike 30 0 50", "frames 1");
		Assert.True(crash.IsCrashed() && Get<PlayerMoto>("a_player_Bike/Bike").Crashed());
		// The crash takes the rider off the bike and frees every rigidbody constraint.
		Assert.True(rider.parent == null);
		Assert.Equal(RigidbodyConstraints.None, Get<Rigidbody>("a_player_Bike/Bike").constraints);
		Assert.StartsWith("crashSounds", rider.GetComponent<AudioSource>().clip.name);
		Assert.True(rider.GetComponent<AudioSource>().isPlaying);

		Run("wait 5");
		Assert.False(crash.IsCrashed());
		// After five seconds the bike stands 2 above the crash spot and the rider sits 1 above the
		// bike, with the x position and the y and z rotations frozen again.
		Assert.Equal(new Vector3(30, 2, 50), Bike.position);
		Assert.Equal(Bike, rider.parent);
		Assert.Equal(new Vector3(30, 3, 50), rider.position);
		Assert.Equal(RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ,
			Get<Rigidbody>("a_player_Bike/Bike").constraints);
	}

	[Fact]
	public void OneTimeCrashCrashesOnlyOnce()
	{
		Start("testTrack");
		Run("move a_player_Bike/Bike 30 0 50", "frames 1");
		Assert.Equal(1, Logged("Crash!"));
		// The wait outlasts the recovery, and a second hit at the same spot logs no further crash.
		Run("wait 5.5", "move a_player_Bike/Bike 0 0 0", "frames 1", "move a_player_Bike/Bike 30 0 50", "frames 1");
		Assert.Equal(1, Logged("Crash!"));
	}

	[Fact]
	public void RiderLeansWithTheTurnAndThrottleTurnsTheBikeOnlyInTheAir()
	{
		Start("testTrack");
		Animation rider = Get<Animation>("a_player_Bike/Bike/Rider");
		Run("axis Horizontal -1", "frames 1");
		Assert.Equal("FORWARD", rider.playingClip);
		Run("axis Horizontal 1", "frames 1");
		Assert.Equal("BACK", rider.playingClip);
		Run("axis Horizontal 0", "frames 1");
		Assert.Equal("idle", rider.playingClip);

		Rigidbody bike = Get<Rigidbody>("a_player_Bike/Bike");
		Run("axis Vertical 1", "frames 1");
		Assert.Equal(0f, bike.angularVelocity.x);
		Run("set a_player_Bike/Bike/FWC WheelCollider isGrounded false", "set a_player_Bike/Bike/RWC WheelCollider isGrounded false", "frames 1");
		// Throttle pitches the bike only with both wheels off the ground: -0.5 on x, and -2 with
		// the turn axis added.
		Near(-0.5f, bike.angularVelocity.x);
		Run("axis Horizontal -1", "frames 1");
		Near(-2f, bike.angularVelocity.x);
	}

	[Fact]
	public void SpeedIsCappedAtOnceOrEasedDownWhenDecelerating()
	{
		Start("testTrack");
		Rigidbody bike = Get<Rigidbody>("a_player_Bike/Bike");
		bike.velocity = new Vector3(30, 5, 40);
		Run("frames 1");
		// The horizontal speed of 50, from 30 and 40, is scaled to 40 by 0.8, giving 24 and 32,
		// while y stays 5.
		Assert.Equal(new Vector3(24, 5, 32), bike.velocity);
		Run("set a_player_Bike/Bike maxspeed decelerate true");
		bike.velocity = new Vector3(0, 0, 50);
		Run("frames 1");
		// With decelerate set, 50 is eased down to about 49.8 in one frame instead of being cut at
		// once.
		Near(49.8f, bike.velocity.z);
	}

	[Fact]
	public void EngineSoundFollowsGroundThrottleAndSpeed()
	{
		Start("testTrack");
		AudioSource sound = Get<AudioSource>("a_player_Bike/Bike");
		Assert.Equal("idleSound", sound.clip.name);
		Run("axis Vertical 1", "frames 1");
		Assert.Equal("accelerateSound", sound.clip.name);
		Assert.False(sound.loop);
		Run("wait 1.1");
		Assert.Equal("topSpeedSound", sound.clip.name);
		Run("axis Vertical 0", "frames 1");
		Assert.Equal("decelerateSound", sound.clip.name);
		Run("wait 1.1");
		Assert.Equal("idleSound", sound.clip.name);

		// Throttle with the rear wheel in the air gives the revving clip; grounded at speed 40 it
		// gives the top-speed clip.
		Run("axis Vertical 1", "frames 1", "set a_player_Bike/Bike/RWC WheelCollider isGrounded false", "frames 1");
		Assert.Equal("revvingSound", sound.clip.name);
		Run("set a_player_Bike/Bike/RWC WheelCollider isGrounded true", "set a_player_Bike/Bike Rigidbody velocity 0,0,40", "frames 1");
		Assert.Equal("topSpeedSound", sound.clip.name);
	}

	[Fact]
	public void AiRidersFollowWaypointsShiftAndSnapInTheAir()
	{
		Start("Level1", 0);
		AIcar_Script ai = Get<AIcar_Script>("AI1");
		Waypoint[] w = Host.Find("Waypoints").GetComponentsInChildren<Waypoint>();
		Assert.Same(w[0], ai.next);
		Vector3 offset = ai.destination - w[0].transform.position;
		Assert.Equal(0f, offset.y);
		// The first destination lies level with the first waypoint and within 20 of it.
		Assert.InRange(offset.magnitude, 0f, 20f);

		Run("move AI1 0 0 50", "frames 1");
		Assert.Same(w[1], ai.next);
		Assert.Equal(20f, Get<maxspeed>("AI1").maxVelocity);
		Run("move AI1 0 0 120", "frames 1");
		// From waypoint 1 the route may go on to waypoint 2 or 3.
		Assert.Contains(ai.next, new[] { w[2], w[3] });
		Assert.Equal(22f, Get<maxspeed>("AI1").maxVelocity);

		Run("set AI1/FrontLeftWheel WheelCollider rpm 1000", "set AI1/FrontRightWheel WheelCollider rpm 1000", "frames 1");
		Assert.Equal(1, ai.CurrentGear);

		Animation rider = Get<Animation>("AI1/Rider");
		Assert.Equal("idle", rider.playingClip);
		ai.transform.rotation = Quaternion.Euler(330, 0, 0);
		Run("set AI1/FrontLeftWheel WheelCollider isGrounded false", "set AI1/FrontRightWheel WheelCollider isGrounded false", "frames 1");
		// Pitched to 330 with both front wheels in the air, the rider plays BACK; after a second
		// the AI is upright, and one grounded wheel brings back idle.
		Assert.Equal("BACK", rider.playingClip);
		Run("wait 1");
		Assert.True(Vector3.Dot(ai.transform.up, Vector3.up) > 0.999f);
		Run("set AI1/FrontRightWheel WheelCollider isGrounded true", "frames 1");
		Assert.Equal("idle", rider.playingClip);
	}

	[Fact]
	public void TruckTakesTheControlsOfItsModeAndLeavesOnEscape()
	{
		Start("truckTrack");
		Assert.Null(Host.Find("ButtonGas").GetComponent<GUITexture>());
		Run("touch 700 225", "frames 2");
		WheelCollider[] wheels = Host.Find("Truck").GetComponentsInChildren<WheelCollider>();
		// The touch at (700, 225) gives every truck wheel half the first gear torque, about 71.43.
		Assert.All(wheels, w => Near(FirstGearTorque * 0.5f, w.motorTorque));
		// The engine turns at the four wheels' mean rpm.
		foreach (WheelCollider w in wheels)
			w.rpm = 400;
		Run("untouch", "frames 1");
		// Four wheels at 400 rpm give a mean of 400 and a pitch of 400 × 4.2 / 3000 = 0.56.
		Near(400 * 4.2f / 3000, Get<AudioSource>("Truck").pitch);
		foreach (WheelCollider w in wheels)
			w.rpm = 1000;
		Run("frames 1");
		Assert.Equal(1, Get<Player_TRUCK_Script_01>("Truck").CurrentGear);

		PlayerPrefs.SetInt("JoystickMode", 0);
		// The restart replaces the scene objects, so the wheels are looked up again by name.
		Host.Start("truckTrack", data);
		// A held escape removes the throttle joystick but keeps the scene; only a release and a
		// new press leaves for the menu.
		Run("key escape", "frames 3");
		Assert.False(Exists("ThrottleJoystick"));
		Run("touch 650 50", "frames 1");
		Assert.All(wheels.Select(w => Get<WheelCollider>("Truck/" + w.name)), w => Near(FirstGearTorque, w.motorTorque));
		Assert.Equal("truckTrack", Scene);
		Run("release escape", "frames 1", "key escape", "frames 1");
		Assert.Equal("menuScene", Scene);
	}
}
