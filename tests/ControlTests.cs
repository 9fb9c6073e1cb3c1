/*
 * Tests the touch sticks, buttons, tilt, gear, camera views and level props by sending text
 * commands to run (tap, drag, release, hold, tilt) and stepping time with frames. Each test then
 * checks static state: ControlHandler's flags and amounts, CameraFollow2D's orbit and fixed-camera
 * flag, and the objects that find returns by name. Most tests open a level with load or play
 * before sending any command. The exceptions are GrassFogAndCopyCat, which first adds a probe to
 * the camera, and MoreGamesOpensTheAddress, which taps without opening a level.
 */
using UnityEngine;
using System;
using System.IO;
using Xunit;

public class ControlTests : Game {

	/// <summary>
	/// Copies RenderSettings.fog during the camera's pre-render callback, so a test can compare the
	/// fog seen while rendering with the value read afterwards.
	/// </summary>
	class FogProbe : MonoBehaviour {
		public bool fogWhileRendering;
		void OnPreRender () {
			fogWhileRendering = RenderSettings.fog;
		}
	}

	static MooJoystick stick (string name) {
		return find(name).GetComponent<MooJoystick>();
	}

	[Fact]
	public void ButtonsSchemeSetsTheFlags () {
		load(0);
		while (Persistent.isPausedForHint) frames(1);
		Assert.NotNull(find("joystick"));
		run("tap global_tap");
		Assert.Null(find("joystick"));
		Assert.Null(find("controldialogue"));
		run("drag btn_up 0 0");
		run("drag btn_throttle 0 0");
		frames(30);
		Assert.True(ControlHandler.upDown);
		Assert.True(ControlHandler.throttleDown);
		Assert.True(vehicle.position.z > -10f);
		Assert.True(vehicle.position.y > 0f);
		run("release");
		// The release comes first, so the next frame sees only left and brake held, and
		// throttleDown reads false again.
		run("drag btn_left 0.4 -0.4");
		run("drag btn_brake 0 0");
		frames(1);
		Assert.True(ControlHandler.leftDown);
		Assert.True(ControlHandler.brakeDown);
		Assert.False(ControlHandler.throttleDown);
	}

	[Fact]
	public void SticksFollowTheFingerAndSpringBack () {
		play(0);
		run("drag joystick 0 0");
		frames(2);
		run("drag joystick 0.1 -0.05");
		frames(2);
		Assert.Equal(0.6f, stick("joystick").pos.x, 3);
		Assert.Equal(-0.3f, stick("joystick").pos.y, 3);
		Assert.True(ControlHandler.rightDown);
		Assert.Equal(0.6f, ControlHandler.horzAmount, 3);
		run("drag joystick 0.4 0");
		frames(1);
		// A drag of 0.4 pins x at 1, so the stick is clamped to the unit range. One frame after
		// release it reads 0.9, so the stick eases back toward the centre instead of jumping to 0.
		Assert.Equal(1f, stick("joystick").pos.x, 3);
		run("release");
		frames(1);
		Assert.Equal(0.9f, stick("joystick").pos.x, 3);

		run("drag throttle 0 0.25");
		frames(2);
		Assert.Equal(0.5f, stick("throttle").pos.y, 3);
		// A stick y of 0.5 reads as a throttle amount of 0.75. With the stick at -1 after the
		// downward drag, throttleDown is false.
		Assert.Equal(0.75f, ControlHandler.throttleAmount, 3);
		run("drag throttle 0 -0.45");
		frames(1);
		run("release");
		frames(1);
		Assert.Equal(-1f, stick("throttle").pos.y, 3);
		Assert.False(ControlHandler.throttleDown);
	}

	/// <summary>
	/// Each row gives the device acceleration x and y, then the stick x and y expected after 200
	/// frames. Here y -0.37 gives 1, -0.87 gives -1 and -0.76 gives 0. A y of 0.2 gives 2, so tilt
	/// output is not clamped the way a dragged stick is. An x of 0.375 gives full right, while 0.1
	/// still leaves x at 0.
	/// </summary>
	[Theory]
	[InlineData(0f, -0.37f, 0f, 1f)]
	[InlineData(0f, -0.87f, 0f, -1f)]
	[InlineData(0f, -0.76f, 0f, 0f)]
	[InlineData(0f, 0.2f, 0f, 2f)]
	[InlineData(0.375f, -0.74f, 1f, 0f)]
	[InlineData(0.1f, -0.74f, 0f, 0f)]
	public void TiltMapsTheDeviceAngle (float x, float y, float stickX, float stickY) {
		play(0);
		// tilt_off is the button shown while tilt is off; tapping it turns tilt on, as the toggle
		// test asserts.
		run("tap tilt_off");
		run("tilt " + x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + y.ToString(System.Globalization.CultureInfo.InvariantCulture) + " 0");
		frames(200);
		Assert.Equal(stickX, stick("joystick").pos.x, 3);
		Assert.Equal(stickY, stick("joystick").pos.y, 3);
	}

	[Fact]
	public void TiltToggleIsSavedForTheNextStart () {
		play(0);
		frames(120);
		run("tap tilt_off");
		Assert.True(ControlHandler.tilt_enabled);
		Assert.Equal("Tilt Controls <color=blue>Enabled</color>", instructor);
		frames(1);
		run("tap tilt_on");
		Assert.False(ControlHandler.tilt_enabled);
		// Calling start again after turning tilt off checks that the stored choice, and not a
		// default, decides tilt on the next start.
		start();
		Assert.False(ControlHandler.tilt_enabled);
	}

	[Fact]
	public void ControlDialogueAtTheFirstLevelStart () {
		load(1, 1);
		Assert.NotNull(find("controldialogue"));
		run("tap global_tilt");
		Assert.Null(find("controldialogue"));
		Assert.True(ControlHandler.tilt_enabled);
		run("tap global_restart");
		// After a restart and five frames the control dialogue stays away, so it appears at the
		// first start only.
		frames(5);
		Assert.Null(find("controldialogue"));
	}

	[Fact]
	public void PlaneModeLocksTheCamera () {
		play(0);
		frames(120);
		run("tap plane_off");
		Assert.True(ControlHandler.osplane_enabled);
		Assert.Equal("Aeroplane Mode <color=blue>Enabled</color>", instructor);
		Assert.Equal("Camera:\n Locked!", ControlHandler.self.camText.text);
		Assert.NotNull(find("plane_on"));
		run("tap cambutton");
		// In aeroplane mode the camera button leaves the fixed camera off.
		Assert.False(CameraFollow2D.doFixedCam);
	}

	[Fact]
	public void GearSwitchesOnlyOnLand () {
		play(0);
		Assert.NotNull(find("gear_forward"));
		Assert.Null(find("gear_reverse"));
		run("tap gear_forward");
		Assert.False(ControlHandler.gear_forwards);
		Assert.NotNull(find("gear_reverse"));
		run("hold Fire2");
		frames(30);
		Assert.True(vehicle.position.z < -10f);
		run("release");
		run("hold Jump");
		frames(30);
		// After the Jump hold the vehicle is back in forward gear. After 120 more frames the game
		// rejects the same tap with the land message and keeps the gear unchanged.
		Assert.True(ControlHandler.gear_forwards);
		frames(120);
		run("tap gear_forward");
		Assert.Equal("Must be on land!", instructor);
		Assert.True(ControlHandler.gear_forwards);
	}

	[Fact]
	public void CameraButtonCycles () {
		play(0);
		Transform cam = find("main_camera").transform;
		string[] views = { "Pilot", "Right", "Front", "Left", "Rear" };
		// The views' orbit offsets in order, and the horizontal direction from the vehicle where
		// the camera should sit. The pilot view is checked against camPilotPoint instead.
		float[] orbits = { 0, 90, 180, 270, 0 };
		Vector3[] sides = { Vector3.zero, vehicle.right, vehicle.forward, -vehicle.right, -vehicle.forward };
		run("tap cambutton");
		Assert.Equal("Pilot cam activated!", toast);
		for (int i = 0; i < views.Length; i++) {
			if (i > 0) run("tap cambutton");
			frames(60);
			Assert.Equal("Camera:\n" + views[i], ControlHandler.self.camText.text);
			Assert.Equal(orbits[i], CameraFollow2D.orbitOffset);
			Assert.Equal(i == 0, CameraFollow2D.doFixedCam);
			Vector3 side = cam.position - vehicle.position;
			// Zeroing y keeps the camera's height out of the dot product. The 0.9 threshold allows
			// about 25 degrees of error, since cos 25.8° ≈ 0.9.
			side.y = 0;
			Assert.True(i == 0 ? cam.position == Motorcycle_Controller.self.camPilotPoint.position : Vector3.Dot(side.normalized, sides[i]) > 0.9f);
		}
		frames(150);
		run("tap cambutton");
		Assert.Equal("", toast);
		frames(250);
		run("tap cambutton");
		Assert.Equal("Camera:\nRear", ControlHandler.self.camText.text);
	}

	[Fact]
	public void CameraChasesOrbitsAndGoesHome () {
		// Read before play, so the final assertion shows that exiting puts the camera back at its
		// starting position.
		Vector3 home = find("main_camera").transform.position;
		play(0);
		Transform cam = find("main_camera").transform;
		run("hold Jump");
		frames(100);
		run("release");
		frames(120);
		// The chase spot is 3 units behind camChasePoint along the vehicle's forward. The camera
		// must settle within 0.3 of it.
		Vector3 behind = Motorcycle_Controller.self.camChasePoint.position - vehicle.forward * 3f;
		Assert.True((cam.position - behind).magnitude < 0.3f);

		run("drag instructor 0 0");
		frames(2);
		// A rightward drag on the instructor area turns the orbit below -10 degrees. Within 60
		// frames of release the orbit is back at 0.
		run("drag instructor 0.3 0");
		frames(1);
		Assert.True(CameraFollow2D.orbitOffset < -10f);
		run("release");
		frames(60);
		Assert.Equal(0f, CameraFollow2D.orbitOffset);

		run("tap cambutton");
		frames(1);
		Assert.Equal(Motorcycle_Controller.self.camPilotPoint.position, cam.position);
		run("tap cambutton");
		run("tap instructor");
		frames(1);
		Assert.Equal(0f, CameraFollow2D.orbitOffset);
		run("tap global_exit");
		Assert.Equal(home, cam.position);
	}

	[Fact]
	public void WindBlowsFromTheWindPoint () {
		play(0);
		Assert.Null(find("wind"));
		run("tap global_exit");
		play(6, 6);
		GameObject wind = find("wind");
		Assert.True(Vector3.Dot(wind.transform.forward, Vector3.right) > 0.999f);
		Assert.Equal(20.16f, wind.GetComponent<ParticleEmitter>().worldVelocity.x, 2);
	}

	[Fact]
	public void DoorsAndWaterFollowTheLevel () {
		play(1, 2);
		Assert.Equal(90f, find("door_bedroom").transform.localEulerAngles.y, 2);
		Assert.Equal(0f, find("door_bathroom").transform.localEulerAngles.y, 2);
		Assert.Null(find("water_top"));
		run("tap global_exit");
		Assert.Equal(0f, find("door_bedroom").transform.localEulerAngles.y, 2);
		play(2, 2);
		Assert.Equal(288f, find("door_bathroom").transform.localEulerAngles.y, 2);
		Assert.NotNull(find("water_top"));
	}

	[Fact]
	public void GrassFogAndCopyCat () {
		FogProbe probe = find("main_camera").AddComponent<FogProbe>();
		frames(1);
		// One frame after the probe is added, copycat already has the main camera's world
		// rotation.
		Assert.Equal(find("main_camera").transform.eulerAngles, find("copycat").transform.eulerAngles);
		play(0);
		Particle[] grass = find("grass").GetComponent<ParticleEmitter>().particles;
		Assert.Equal(4, grass.Length);
		// Particle 3 sits at (6, half its size, -6), so its base rests at y = 0.
		Assert.Equal(new Vector3(6, grass[3].size * 0.5f, -6), grass[3].position);
		Assert.InRange(grass[3].size, 0.5f, 0.75f);
		Assert.True(probe.fogWhileRendering);
		// Fog is on while the camera renders but off when read afterwards, so it is switched on
		// and off around rendering.
		Assert.False(RenderSettings.fog);
	}

	[Fact]
	public void MoreGamesOpensTheAddress () {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		run("tap global_moregames");
		Console.SetOut(console);
		Assert.Contains("OpenURL: " + StaticBits.moreGamesURL, output.ToString());
	}
}
