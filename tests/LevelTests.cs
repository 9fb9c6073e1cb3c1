/*
 * Plays levels through the Game base class and checks the results. Each test starts from a rebuilt
 * scene with statics reset and PlayerPrefs cleared, drives it with host commands such as tap,
 * hold, press and release, advances time with frames(n), and then asserts on LevelManager,
 * PlayerPrefs, the menu name and on-screen text. Tests that need a level open go through play or
 * load, which write levelMax first so the chosen level's button can be tapped. Some tests skip the
 * menus and call LevelManager methods directly after setting currentLevelID and levelMax, so only
 * the completion bookkeeping is checked.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Game {

	[Fact]
	public void FlyingClimbsHoldsAndSinks () {
		// Level ids are zero-based and button names one-based, so play(1, 1) taps level_2 with
		// levelMax 1.
		play(1, 1);
		run("hold Jump");
		frames(60);
		float high = vehicle.position.y;
		Assert.True(high > 1f);
		Assert.False(Motorcycle_Controller.self.onGround);
		// Jump is released before Fire1 is held, so the next check sees only the hold and not the
		// climb.
		run("release");
		run("hold Fire1");
		frames(30);
		// Fire1 must keep the height recorded after the climb to within 0.1 either way for 30
		// frames.
		Assert.InRange(vehicle.position.y, high - 0.1f, high + 0.1f);
		run("hold UpArrow");
		frames(30);
		Assert.True(vehicle.position.z > -9.5f);
		run("release");
		run("hold E");
		frames(30);
		Assert.True(vehicle.eulerAngles.y > 30f);
		run("release");
		run("hold Fire2");
		frames(120);
		// The exact zero for both the height and the altitude shows the descent ends on the ground
		// rather than just near it.
		Assert.Equal(0f, vehicle.position.y);
		Assert.True(Motorcycle_Controller.self.onGround);
		Assert.Equal(0f, Motorcycle_Controller.altitude);
	}

	[Fact]
	public void IntroAsToastOrCameraFlight () {
		// load stops after the brief's ok, before a control scheme is picked, so the intro itself
		// can be observed: level id 1 shows it as a toast without pausing.
		load(1, 1);
		Assert.Equal("Carry each crate to the drop zone.", toast);
		Assert.False(Persistent.isPausedForHint);

		run("tap global_exit");
		// Level id 0 uses the instructor and a camera flight instead, which pauses play until the
		// camera hands back to the chase point.
		load(0);
		Assert.Equal("Fly into the drop zone, then land on the landing pad.", instructor);
		Assert.True(Persistent.isPausedForHint);
		Assert.Same(find("cam_intro_targpos").transform, CameraFollow2D.self.camPosTarget);
		frames(200);
		Assert.False(Persistent.isPausedForHint);
		Assert.Same(Motorcycle_Controller.self.camChasePoint, CameraFollow2D.self.camPosTarget);
	}

	[Fact]
	public void LandingAfterTheGoalPassesAndUnlocks () {
		play(0);
		// The goal at (-8, 0) comes first and the landing at (10, -10) second; the next test flies
		// the same landing without the goal and play goes on.
		flyTo(-8, 0);
		frames(130);
		Assert.True(LevelScript.canLand);
		flyTo(10, -10);
		land();
		// Passing id 0 writes levelMax 1, completed_0 and a count of 1, which the list then shows
		// as level_2 enabled and a star on level_1.
		Assert.Equal("moo_levelpassed", menu);
		Assert.Equal(1, PlayerPrefs.GetInt("levelMax"));
		Assert.Equal(1, PlayerPrefs.GetInt("completed_0"));
		Assert.Equal(1, PlayerPrefs.GetInt("num_levels_completed"));
		run("tap nextlevel");
		frames(30);
		Assert.Equal("moo_levelselectsimple", menu);
		Assert.True(find("level_2").GetComponent<MooLevelButton>().sub_enabled.activeSelf);
		Assert.True(find("level_1").GetComponent<MooLevelButton>().sub_star.activeSelf);
	}

	[Fact]
	public void LandingBeforeTheGoalDoesNothing () {
		play(0);
		flyTo(10, -10);
		land();
		Assert.True(LevelManager.playing);
	}

	[Fact]
	public void SandboxNoticeAfterTheTenthLevel () {
		// No level is loaded here: LevelComplete runs on id 9, the tenth level, and raises
		// levelMax from 9 to 10.
		PlayerPrefs.SetInt("levelMax", 9);
		LevelManager.currentLevelID = 9;
		LevelManager.LevelComplete();
		Assert.Equal(10, PlayerPrefs.GetInt("levelMax"));
		run("tap nextlevel");
		Assert.Equal("Sandbox freeplay mode is unlocked!", MooManager.self.messageText.text);
		run("tap ok");
		Assert.Equal("moo_levelselectsimple", menu);
	}

	[Fact]
	public void LevelMaxStopsAtTwenty () {
		// Id 19 raises levelMax to 20, but completing id 20 leaves it at 20; MenuTests shows that
		// id 20 is the sandbox.
		PlayerPrefs.SetInt("levelMax", 19);
		LevelManager.currentLevelID = 19;
		LevelManager.LevelComplete();
		Assert.Equal(20, PlayerPrefs.GetInt("levelMax"));
		LevelManager.currentLevelID = 20;
		LevelManager.LevelComplete();
		Assert.Equal(20, PlayerPrefs.GetInt("levelMax"));
	}

	[Fact]
	public void CrashIntoTheObstacleFailsAndRetries () {
		play(0);
		// crash_reason is preset to another value, so the later assertion shows that the crash
		// itself wrote CRASH_REASON_CRASH.
		Persistent.crash_reason = Persistent.CRASH_REASON_TOOCLOSE;
		// flyTo stops once playing turns false, so it returns at the crash against the obstacle.
		flyTo(-10, -10, 1f);
		Assert.False(LevelManager.playing);
		Assert.Equal("moo_levelfailed", menu);
		Assert.Equal(Persistent.CRASH_REASON_CRASH, Persistent.crash_reason);
		AudioSource source = SoundHandler.self.GetComponent<AudioSource>();
		Assert.Contains(SoundHandler.self.clip_crash, source.played);
		Assert.Contains(SoundHandler.self.clip_crash_2, source.played);
		run("tap retry");
		frames(5);
		Assert.Equal(0, LevelManager.currentLevelID);
		Assert.True(LevelManager.playing);
		// The second failure is forced directly, without flying, so only the back button of the
		// failed menu is exercised.
		Motorcycle_Controller.setCrashed();
		LevelManager.LevelCrash();
		run("tap back");
		Assert.Equal("moo_levelselectsimple", menu);
	}

	[Fact]
	public void NoFlyZoneWarnsAndClears () {
		play(0);
		flyTo(20, -10);
		Assert.Equal("No fly zone! Turn back!", toast);
		flyTo(24, -10);
		Assert.Equal("", toast);
		Assert.True(LevelManager.playing);
	}

	[Fact]
	public void RestartAndExitButtons () {
		play(1, 1);
		// After play, numPlays is 1, so restart i gives i + 2; only the third restart (i == 2)
		// adds an interstitial request.
		for (int i = 0; i < 3; i++) {
			int asked = AdHandler.interstitialsAsked;
			run("tap global_restart");
			frames(5);
			Assert.Equal(i == 2 ? asked + 1 : asked, AdHandler.interstitialsAsked);
			Assert.True(LevelManager.playing);
			Assert.Equal(i + 2, LevelManager.numPlays);
		}
		run("tap global_exit");
		Assert.Equal("moo_intro", menu);
		Assert.Equal(-1, LevelManager.currentLevelID);
	}

	[Fact]
	public void EditorKeys () {
		// The editor command is given before the level opens; T, R and C then set engine power,
		// enable the plane control and pass the level.
		run("editor");
		play(0);
		run("press T");
		frames(2);
		Assert.Equal(4.4f, Motorcycle_Controller.self.enginePercentCombined);
		run("press R");
		Assert.True(ControlHandler.osplane_enabled);
		run("press C");
		Assert.Equal("moo_levelpassed", menu);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WhicheverRegistersSecondStartsPlay (bool bikeFirst) {
		// No level is loaded here, so both points are given fresh objects before the two
		// registrations run.
		AirportManager.currentEndPoint = new GameObject("end");
		AirportManager.currentMidPoint = new GameObject("mid");
		// The same check runs in both orders: the first registration alone must not start play,
		// and the second must.
		if (bikeFirst) LevelManager.RegisterBikeDidLoad(); else LevelManager.RegisterLevelDidLoad();
		Assert.False(LevelManager.playing);
		if (bikeFirst) LevelManager.RegisterLevelDidLoad(); else LevelManager.RegisterBikeDidLoad();
		Assert.True(LevelManager.playing);
	}

	[Fact]
	public void SandboxHasNoGoal () {
		play(0);
		run("tap global_exit");
		PlayerPrefs.SetInt("levelMax", 10);
		run("tap play");
		run("tap sandbox");
		frames(5);
		// In the sandbox, a landing at the same pad that passes level 0 leaves play running and
		// canLand false.
		flyTo(10, -10);
		land();
		Assert.True(LevelManager.playing);
		Assert.False(LevelScript.canLand);
	}
}
