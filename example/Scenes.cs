// The host's part of the game: the scene table in build order. Each builder places the objects and
// fills the inspector fields that a scene file would; no scene files exist. Placeholder art is a
// texture or a 1 s clip named after the field it fills.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Register's order below is the build order that Engine.IndexOf and Application.LoadLevel use:
/// Intro is 0, menuScene 1, LevelSelect 2, CircuitSelection 3, CircuitResults 4, Customization 5,
/// Credits 6, Level1 to Level12 are 7 to 18, testTrack 19, TruckMenu 20 and truckTrack 21.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Host.Start calls Engine.Reset first, which clears the table; calling this again without a
	/// reset appends a second set, and IndexOf would still find the first.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Intro", Intro);
		Engine.RegisterScene("menuScene", () => Menu<menuScript>());
		Engine.RegisterScene("LevelSelect", () => Menu<levelSelctScript>());
		Engine.RegisterScene("CircuitSelection", () => Menu<CircuitMenu>());
		Engine.RegisterScene("CircuitResults", () => Menu<CircuitResultsMenu>());
		Engine.RegisterScene("Customization", Customization);
		Engine.RegisterScene("Credits", () => { Credits c = Menu<Credits>(); c.buttonWidth = 200; c.buttonHeight = 100; });
		// All twelve levels share one builder, so they differ only in name and index.
		for (int i = 1; i <= 12; i++)
			Engine.RegisterScene("Level" + i, Race);
		Engine.RegisterScene("testTrack", TestTrack);
		Engine.RegisterScene("TruckMenu", () => Add<e>(Obj("TruckMenu")));
		Engine.RegisterScene("truckTrack", TruckTrack);
	}

	static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, z);
		if (parent)
			go.transform.parent = parent;
		return go;
	}

	// Adds a component and fills its empty art fields with placeholders named after them.
	static T Add<T>(GameObject go) where T : Component
	{
		T c = go.AddComponent<T>();
		// Only public instance fields of T that are still null after AddComponent are filled, so
		// values set by field initialisers stay; an array such as Texture[] matches none of the
		// three types and stays null, which is why Intro and the crash sounds fill theirs by hand.
		foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.GetValue(c) == null))
			if (f.FieldType == typeof(Texture) || f.FieldType == typeof(Texture2D))
				f.SetValue(c, new Texture2D(f.Name));
			else if (f.FieldType == typeof(AudioClip))
				f.SetValue(c, new AudioClip(f.Name, 1f));
		return c;
	}

	/// <summary>
	/// The size is the full extent of the box: Overlap and Raycast use half of it, so a 1 by 1 by 2
	/// box reaches 1 unit each way along z.
	/// </summary>
	static Collider Box(GameObject go, float sx, float sy, float sz, bool trigger = false)
	{
		Collider c = Add<Collider>(go);
		c.size = new Vector3(sx, sy, sz);
		c.isTrigger = trigger;
		return c;
	}

	static WheelCollider Wheel(string name, Transform parent, float z)
	{
		// The spring 9000 and damper 600 lie inside the ranges that Customization gives its
		// suspension sliders (8000 to 11000 and 400 to 800).
		WheelCollider w = Add<WheelCollider>(Obj(name, 0, -0.5f, z, parent));
		w.suspensionSpring = new JointSpring { spring = 9000, damper = 600 };
		return w;
	}

	/// <summary>
	/// A new array each call, so no two vehicles share one; with CurrentGear 0 the first ratio,
	/// 4.2, is in use.
	/// </summary>
	static float[] Gears() { return new float[] { 4.2f, 2.5f, 1.7f, 1.2f, 0.9f }; }

	static GUITexture Button(string name, float y = 0)
	{
		GUITexture t = Add<GUITexture>(Obj(name));
		// A 100 by 100 pixel square at x 0; TruckTrack moves its joystick squares afterwards.
		t.pixelInset = new Rect(0, y, 100, 100);
		return t;
	}

	static Camera Cam(string name, float x, float y, float z)
	{
		Camera cam = Add<Camera>(Obj(name, x, y, z));
		// Every scene builds its track around the origin, so a camera at (0, 20, -40) starts out
		// looking forward and down at the start.
		cam.transform.LookAt(Vector3.zero);
		return cam;
	}

	static T Menu<T>() where T : Component
	{
		// The object is named after the type, so Host's get and set can reach it by that name,
		// such as menuScript.
		GameObject go = Obj(typeof(T).Name);
		Add<GUIScale>(go);
		return Add<T>(go);
	}

	static void Intro()
	{
		Slideshow s = Add<Slideshow>(Obj("Slideshow"));
		s.images = new Texture[] { new Texture2D("images0"), new Texture2D("images1"), new Texture2D("images2") };
		// The name must match a registered scene, here index 1.
		s.loadScene = "menuScene";
		GameObject music = Obj("MusicPlayer");
		Add<AudioSource>(music).clip = new AudioClip("music", 60f);
		Add<MusicPlayer>(music);
	}

	static void Customization()
	{
		Customizer c = Menu<Customizer>();
		c.buttonWidth = 200;
		c.buttonHeight = 100;
		// Each default lies inside its range: 1.68 is within 1 to 2, 9350 within 8000 to 11000 and
		// 560 within 400 to 800; the wheels named FWC and RWC are new root objects, not the wheels
		// of a bike.
		c.backLeft = Suspension(c, Placement.BottomLeft, "FWC", 1.68f, 9350, 560);
		c.backRight = Suspension(c, Placement.BottomRight, "RWC", 1.445f, 9950, 660);
		SensitivityGUI s = c.sensitivity = Add<SensitivityGUI>(Obj("SensitivityGUI", 0, 0, 0, c.transform));
		s.width = 300;
		s.height = 100;
		// The default 20 lies between the minimum 5 and the maximum 40.
		s.sensitivityDefault = 20;
		s.sensitivityMin = 5;
		s.sensitivityMax = 40;
	}

	static SuspensionGUI Suspension(Customizer c, Placement place, string wheel, float distance, float spring, float damper)
	{
		// The name takes the Placement value's text, giving for example SuspensionGUI BottomLeft.
		SuspensionGUI s = Add<SuspensionGUI>(Obj("SuspensionGUI " + place, 0, 0, 0, c.transform));
		s.position = place;
		s.width = 250;
		s.height = 520;
		s.wheel = Add<WheelCollider>(Obj(wheel));
		s.distanceDefault = distance;
		s.distanceMin = 1;
		s.distanceMax = 2;
		s.springDefault = spring;
		s.springMin = 8000;
		s.springMax = 11000;
		s.dampeningDefault = damper;
		s.dampeningMin = 400;
		s.dampeningMax = 800;
		return s;
	}

	// The player bike: a_player_Bike, its Bike with the wheels and controls, and the Rider.
	static Transform PlayerBike()
	{
		// Host paths reach the parts as a_player_Bike/Bike and a_player_Bike/Bike/Rider; callers
		// get the root back and find Bike under it.
		GameObject root = Obj("a_player_Bike");
		GameObject bike = Obj("Bike", 0, 0, 0, root.transform);
		// The Rider's trigger box and the wheels sit below this object, so attachedRigidbody gives
		// them this same body; PhysicsEvents skips pairs with one body, so the Bike box (1 by 1 by
		// 2 at y 0) and the Rider box (1 by 2 by 1 at y 1), which overlap since 1 < 1.5 along y,
		// never signal each other.
		Add<Rigidbody>(bike);
		Box(bike, 1, 1, 2);
		Add<AudioSource>(bike);
		PlayerMoto moto = Add<PlayerMoto>(bike);
		moto.FrontWheel = Wheel("FWC", bike.transform, 1);
		moto.RearWheel = Wheel("RWC", bike.transform, -1);
		moto.Balance1 = Wheel("Balance1", bike.transform, 0.5f);
		moto.Balance2 = Wheel("Balance2", bike.transform, -0.5f);
		Add<WheelSettings>(moto.FrontWheel.gameObject);
		Add<WheelSettings>(moto.RearWheel.gameObject);
		moto.buttonLeftTexture = Button("ButtonLeft");
		moto.buttonRightTexture = Button("ButtonRight");
		moto.buttonGasTexture = Button("ButtonGas");
		moto.buttonBrakeTexture = Button("ButtonBrake");
		moto.GearRatio = Gears();
		moto.CurrentGear = 0;
		Add<maxspeed>(bike).maxVelocity = 40;
		Add<MotoSounds>(bike);
		Add<RaceParticipant>(bike);
		Add<POWER_ROTATE>(bike);

		GameObject rider = Obj("Rider", 0, 1, 0, bike.transform);
		Box(rider, 1, 2, 1, true);
		Add<Animation>(rider);
		Add<AnimationController>(rider);
		Add<AudioSource>(rider);
		RiderCrashScript crash = Add<RiderCrashScript>(rider);
		crash.bikeRoot = bike.transform;
		crash.riderRoot = rider.transform;
		crash.crashSounds = new AudioClip[] { new AudioClip("crashSounds0", 1f), new AudioClip("crashSounds1", 1f) };
		crash.crashPitchVariance = 0.2f;
		return root.transform;
	}

	static void Race()
	{
		GameObject managerGo = Obj("RaceManager");
		Add<GUIScale>(managerGo);
		RaceManager manager = Add<RaceManager>(managerGo);
		manager.numLaps = 1; // the example's tracks run from the start to the finish once
		manager.playerBike = PlayerBike();
		Transform bike = manager.playerBike.Find("Bike");

		GameObject waypoints = Obj("Waypoints");
		// Each pair is x and z: the path splits after Waypoint1 into Waypoint2 at x -10 and
		// Waypoint3 at x 10, joins again at Waypoint4, and Waypoint5 leads back to Waypoint0.
		float[][] points = { new[] { 0f, 50 }, new[] { 0f, 120 }, new[] { -10f, 190 }, new[] { 10f, 190 }, new[] { 0f, 260 }, new[] { 0f, 330 } };
		Waypoint[] w = points.Select((p, i) => Add<Waypoint>(Obj("Waypoint" + i, p[0], 0, p[1], waypoints.transform))).ToArray();
		w[0].next = new[] { w[1] };
		w[1].next = new[] { w[2], w[3] };
		w[2].next = new[] { w[4] };
		w[3].next = new[] { w[4] };
		w[4].next = new[] { w[5] };
		w[5].next = new[] { w[0] };
		for (int i = 0; i < w.Length; i++)
			w[i].maximumSpeed = 20 + 2 * i;
		manager.waypoints = waypoints;

		manager.aiTrucks = new AIcar_Script[3];
		for (int i = 0; i < 3; i++)
		{
			// AI1, AI2 and AI3 stand at x 10, 20 and 30, 10 units behind the start line.
			GameObject ai = Obj("AI" + (i + 1), 10 * (i + 1), 0, -10);
			ai.layer = 8;
			Add<Rigidbody>(ai);
			Box(ai, 1, 1, 2);
			Add<AudioSource>(ai);
			AIcar_Script script = Add<AIcar_Script>(ai);
			script.FrontLeftWheel = Wheel("FrontLeftWheel", ai.transform, 1);
			script.FrontRightWheel = Wheel("FrontRightWheel", ai.transform, -1);
			script.GearRatio = Gears();
			script.next = w[0];
			Add<maxspeed>(ai).maxVelocity = 30;
			Add<RaceParticipant>(ai);
			Add<MotoSounds>(ai);
			Add<Animation>(Obj("Rider", 0, 1, 0, ai.transform));
			manager.aiTrucks[i] = script;
		}

		manager.checkpoints = new Checkpoint[3];
		for (int i = 0; i < 3; i++)
		{
			// The checkpoints stand at z 100, 200 and 300; a trigger box 40 wide and 4 deep meets
			// the bike's 2-deep box while their centres are less than 3 apart along z.
			GameObject cp = Obj("CP" + (i + 1), 0, 0, 100 * (i + 1));
			Box(cp, 40, 20, 4, true);
			Add<Renderer>(cp);
			Checkpoint c = Add<Checkpoint>(cp);
			c.activeColor = Color.green;
			c.inactiveColor = Color.gray;
			manager.checkpoints[i] = c;
		}

		GameObject floaty = Obj("TextFloaty");
		Add<TextMesh>(floaty);
		Add<Renderer>(floaty);
		// Prefab runs before Add, so the object is already out of the scene and the new TextFloaty
		// is not queued for Awake; it first runs on the copies that Instantiate makes.
		manager.textFloaty = Add<TextFloaty>(Engine.Prefab(floaty));
		manager.positionTextures = Enumerable.Range(1, 4).Select(i => new Texture2D("positionTextures" + i)).ToArray();

		GameObject ghosts = Obj("GhostManager");
		Add<GhostRecorder>(ghosts).target = bike;
		// Made a prefab before FaceCamera is added, for the same reason as the TextFloaty.
		GameObject ghost = Engine.Prefab(Obj("Ghost"));
		Add<FaceCamera>(ghost);
		Add<GhostPlayer>(ghosts).ghostPrefab = ghost.transform;
		manager.ghostManager = ghosts.transform;

		manager.startGate = Obj("StartGate", 0, 0, 5);
		Add<Animation>(manager.startGate);

		Camera main = Cam("Main Camera", 0, 20, -40);
		// Main Camera is made before Side Camera, so while both are enabled Camera.main finds it
		// first.
		Add<ChaseCamera>(main.gameObject).cameraTarget = manager.playerBike;
		Add<ObliqueNear>(main.gameObject).plane = Obj("Water", 0, -5, 0).transform;
		Camera side = Cam("Side Camera", 60, 5, 0);
		Add<twodeecam>(side.gameObject).target = bike;

		GameObject hud = Obj("HUD");
		Add<GUIScale>(hud);
		camSwitch2 cams = Add<camSwitch2>(hud);
		cams.camera1 = main.gameObject;
		cams.camera2 = side.gameObject;
		Add<ResetTruck>(hud);

		GameObject crowd = Obj("Crowd", -40, 5, 150);
		// A flat area of 10 by 10 units around the crowd's position.
		Add<MeshFilter>(crowd).mesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(10, 0, 10)) };
		GameObject flash = Engine.Prefab(Obj("FLASH"));
		FLASH pulse = Add<FLASH>(flash);
		pulse.maxSize = 2;
		pulse.speed = 10;
		CameraFlashes flashes = Add<CameraFlashes>(crowd);
		flashes.flashPrefab = pulse;

		Box(Obj("Peg", -30, 0, 40), 2, 2, 2);
		// Box returns the collider, not the object, so the Peg is looked up again by name.
		Add<PegBounce>(GameObject.Find("Peg"));
		GameObject bumper = Obj("Bumper", -30, 0, 80);
		Box(bumper, 2, 2, 2);
		Add<Bounce_plinko>(bumper);
		Add<SmoothLookAt>(Obj("Spotlight", 20, 30, 0)).target = bike;
		Add<FollowTransform>(Obj("Shadow")).targetTransform = bike;
		// A solid box with no rigidbody: it only takes part in events with a box that has one.
		Box(Obj("Rock", 30, 0, 50), 4, 4, 4);
	}

	static void TestTrack()
	{
		// No RaceManager here; the bike is built as in a race and the controls sit on Bike itself.
		Transform bike = PlayerBike().Find("Bike");
		Add<GUIScale>(bike.gameObject);
		Add<ToggleStart>(bike.gameObject);
		GameObject fender = Obj("Fender", 0, 0, 1, bike);
		// The fender shares the bike's rigidbody, so it is skipped against the bike's own boxes
		// but meets the Rock at (30, 0, 50), which has no body, as a trigger.
		Box(fender, 1, 1, 1, true);
		OneTimeCrashScript once = Add<OneTimeCrashScript>(fender);
		once.bikeRoot = bike;
		once.riderRoot = bike.Find("Rider");
		GameObject back = Obj("BackToGarage");
		Add<GUIScale>(back);
		Add<BackToGarage>(back);
		// The camera follows the a_player_Bike root, as in a race.
		Add<ChaseCamera>(Cam("Main Camera", 0, 20, -40).gameObject).cameraTarget = bike.parent;
		Box(Obj("Rock", 30, 0, 50), 4, 4, 4);
	}

	static void TruckTrack()
	{
		// The truck gets no box and WheelColliders are left out of Engine.Boxes, so the truck
		// takes part in no trigger or collision events.
		GameObject truck = Obj("Truck");
		Add<Rigidbody>(truck);
		Add<AudioSource>(truck);
		Player_TRUCK_Script_01 script = Add<Player_TRUCK_Script_01>(truck);
		script.FrontLeftWheel = Wheel("FrontLeftWheel", truck.transform, 1);
		script.FrontRightWheel = Wheel("FrontRightWheel", truck.transform, 1);
		script.RearLeftWheel = Wheel("RearLeftWheel", truck.transform, -1);
		script.RearRightWheel = Wheel("RearRightWheel", truck.transform, -1);
		script.GearRatio = Gears();
		script.CurrentGear = 0;
		script.throttleJoystick = Add<Joystick>(Button("ThrottleJoystick", 150).gameObject);
		// Moves the throttle pad to x 650; the turn pad below goes to x 50, both at y 150.
		script.throttleJoystick.GetComponent<GUITexture>().pixelInset = new Rect(650, 150, 100, 100);
		script.turnJoystick = Add<Joystick>(Button("TurnJoystick", 150).gameObject);
		script.turnJoystick.GetComponent<GUITexture>().pixelInset = new Rect(50, 150, 100, 100);
		script.buttonLeftTexture = Button("ButtonLeft");
		script.buttonRightTexture = Button("ButtonRight");
		script.buttonGasTexture = Button("ButtonGas");
		script.buttonBrakeTexture = Button("ButtonBrake");
		// A child 2 units behind the truck's centre.
		Add<brakes>(Obj("Brakes", 0, 0, -2, truck.transform)).speed = 90;
		Add<SmoothFollow>(Cam("Main Camera", 0, 5, -10).gameObject).target = truck.transform;
		GameObject help = Obj("Instructions");
		Add<In_Game_Instruction_Script>(help);
		Add<escape>(help);
	}
}
