/*
 * Checks camera switching and following, the oblique water clip, the short-lived effects and the
 * GUI scaling by starting scenes through Game, feeding console lines and reading back camera
 * flags, transforms, matrices and the last recorded GUI controls. Positions and sizes are compared
 * with Near, whose default tolerance is 0.01. The camera test also leans on PlayerPrefs lasting
 * across a scene restart within one test, since each test gets its own data folder.
 */
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Jobs 25 to 29 of shared/JOBS.md: cameras, effects and GUI scaling.
public class EffectTests : Game
{
	[Fact]
	public void CameraButtonSwapsTheCamerasAndTheChoiceIsKept()
	{
		Start("Level1", 0);
		Run("frames 1");
		Assert.True(Get<Camera>("Main Camera").enabled && !Get<Camera>("Side Camera").enabled);
		Run("click Camera");
		Assert.True(!Get<Camera>("Main Camera").enabled && Get<Camera>("Side Camera").enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("CameraMode"));
		// The restart keeps the same data folder, so the stored CameraMode of 1 is what brings the
		// side camera up enabled.
		Start("Level1", 0);
		Assert.True(Get<Camera>("Side Camera").enabled);
	}

	/// <summary>
	/// True when forward lies within about 2.6 degrees of the direction to target, since the cosine
	/// must exceed 0.999; a target at the transform's own position gives a zero direction and so
	/// false.
	/// </summary>
	static bool Faces(Transform from, Vector3 target) { return Vector3.Dot(from.forward, (target - from.position).normalized) > 0.999f; }

	[Fact]
	public void FollowCamerasKeepTheirTargetInView()
	{
		Start("Level1", 0);
		Run("move a_player_Bike/Bike 0 2 150", "wait 3");
		Transform chase = Host.Find("Main Camera").transform;
		Near(80, (chase.position - Bike.position).magnitude);
		Assert.True(Faces(chase, Bike.position));
		Assert.True(Faces(Host.Find("Spotlight").transform, Bike.position));
		Assert.Equal(Bike.position, Host.Find("Shadow").transform.position);
		Vector3 seen = Get<Camera>("Side Camera").WorldToViewportPoint(Bike.position);
		Near(0.5f, seen.x);
		Near(0.5f, seen.y);

		Start("truckTrack");
		Run("move Truck 0 0 100", "frames 1");
		Transform follow = Host.Find("Main Camera").transform;
		// With the truck at z 100 facing +z, the camera sits 10 behind and 5 above; after the 90
		// degree turn behind is -x, so it should reach (-10, 5, 100).
		Assert.Equal(new Vector3(0, 5, 90), follow.position);
		Assert.True(Faces(follow, new Vector3(0, 0, 100)));
		// The camera swings round behind a truck that turns.
		Run("set Truck Transform rotation 0,90,0", "wait 3");
		Assert.True((follow.position - new Vector3(-10, 5, 100)).magnitude < 0.1f);
	}

	[Fact]
	public void ChaseCameraRisesOverTheRockBehindTheBike()
	{
		Start("Level1", 0);
		Run("move a_player_Bike/Bike 0 0 53", "wait 3");
		float clear = Host.Find("Main Camera").transform.position.y;
		Run("move a_player_Bike/Bike 30 0 53", "wait 3");
		Assert.True(Host.Find("Main Camera").transform.position.y > clear + 10);
		// Under a roof within the camera distance no raised ray clears it; the frame still ends.
		Run("set Rock Collider size 100,2,100", "move Rock 30 10 53");
		// The five-second wait makes a frame that never ends fail the test instead of hanging the
		// run.
		Assert.True(Task.Run(() => Run("frames 1")).Wait(5000));
	}

	[Fact]
	public void ObliqueNearPlaneClipsAtTheWater()
	{
		Start("Level1", 0);
		Run("frames 1");
		Camera cam = Get<Camera>("Main Camera");
		// The water point (3, -5, 20) is taken into eye space and projected; a depth of -1 after
		// the divide puts it exactly on the near plane.
		Vector3 eye = cam.worldToCameraMatrix.MultiplyPoint3x4(new Vector3(3, -5, 20));
		Vector4 onWater = cam.projectionMatrix * new Vector4(eye.x, eye.y, eye.z, 1);
		Near(-1f, onWater.z / onWater.w, 0.001f);
	}

	[Fact]
	public void EffectsFloatFlashBounceTurnAndHelp()
	{
		Start("Level1", 2);
		Transform floaty = Host.Find("TextFloaty(Clone)").transform;
		Vector3 camera = Camera.main.transform.position;
		float before = (floaty.position - camera).magnitude;
		Run("frames 5");
		Assert.True((floaty.position - camera).magnitude < before);
		Run("wait 1");
		// Unity's overloaded equality makes a destroyed object compare equal to null.
		Assert.True(floaty == null);

		Transform flash = Engine.Objects.Last(o => o.name == "FLASH(Clone)").transform;
		Assert.InRange(flash.position.x, -45f, -35f);
		Assert.InRange(flash.position.z, 145f, 155f);
		float biggest = 0, last = 0;
		// The cap of 300 frames ends the loop for a flash that never goes; once destroyed, flash
		// converts to false.
		for (int i = 0; i < 300 && flash; i++)
		{
			// last is read before each frame, so after the loop it holds the size from the final
			// frame the flash still existed.
			biggest = Mathf.Max(biggest, last = flash.localScale.x);
			Run("frames 1");
		}
		// The last size shown is one step, speed 10 × 0.02 s, before the pulse vanishes.
		Assert.True(biggest > 1.9f);
		Near(0.2f, last);
		Assert.True(flash == null);

		Rigidbody bike = Get<Rigidbody>("a_player_Bike/Bike");
		Run("move a_player_Bike/Bike -29 0 40", "frames 1");
		// The spots at (-29, 0, 40) and (-30, 0, 79) each push the bike 0.2 in one frame, along +x
		// and along -z.
		Near(0.2f, bike.velocity.x);
		Run("move a_player_Bike/Bike -30 0 79", "frames 1");
		Near(-0.2f, bike.velocity.z);

		Start("truckTrack");
		Run("axis brakes 1", "frames 1");
		Near(1.8f, Host.Find("Truck/Brakes").transform.eulerAngles.x);
		Assert.True(Drawn("WASD or ARROW keys or XBOX 360 controller."));
	}

	[Fact]
	public void GuiIsScaledUnderTheBandAndClicksLandWhereItIsDrawn()
	{
		Engine.SetScreen(1600, 1300);
		Start("menuScene");
		Rect play = Control("PlayTextureUp").rect;
		Assert.Equal(new[] { 60f, 200f, 360f, 180f }, new[] { play.x, play.y, play.width, play.height });
		// The point (100, 210) lies inside the play rect of x 60 to 420 and y 200 to 380, so the
		// click must use the same scaled rect as the drawing.
		Run("click 100 210");
		Assert.True(Drawn("RaceTextureUp"));
	}
}
