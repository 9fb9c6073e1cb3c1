/*
 * Plays each mission type by flying with flyTo and landing with land, then checks the toast or
 * instructor text and LevelScript.canLand. The types covered are the tutorial drop zone, crate
 * transport, magnet pins, passenger rescue, pushed books and a hoop, along with the radar arrow
 * and cleanup on exit. waitFor steps one frame at a time until a condition holds, up to a limit of
 * 900 frames, and fails the test if it never does.
 */
using UnityEngine;
using Xunit;

public class MissionTests : Game {

	static void waitFor (System.Func<bool> done, int limit = 900) {
		for (int i = 0; i < limit && !done(); i++) frames(1);
		Assert.True(done());
	}

	[Fact]
	public void TutorialDropZoneOpensTheLanding () {
		play(0);
		// The landing trigger object appears only some frames after the goal is reached, even
		// though canLand turns true at once.
		Assert.Null(find("trig_landing(Clone)"));
		flyTo(-8, 0);
		Assert.Equal("Now land safely!", instructor);
		Assert.True(LevelScript.canLand);
		frames(130);
		Assert.NotNull(find("trig_landing(Clone)"));
		GameObject arrow = find("radar_arrow");
		// After the goal, the radar arrow points at area_end.
		Vector3 to = (find("area_end").transform.position - arrow.transform.position).normalized;
		Assert.True(Vector3.Dot(to, arrow.transform.forward) > 0.99f);
	}

	[Fact]
	public void TransportCarriesEachCrateToItsSpot () {
		play(1, 1);
		// Crate_2 waits at (4, -4), but crate_1 must come first, so the first pass is refused and
		// nothing is grabbed.
		flyTo(4, -4);
		Assert.Equal("Wrong object!", toast);
		Assert.Null(Game_Grabbing.currentGrabbable);

		GameObject crate = find("crate_1");
		flyTo(-4, -4);
		Assert.Same(crate.GetComponent<Game_Grabbing>(), Game_Grabbing.currentGrabbable);
		frames(40);
		Assert.Equal("", toast);
		frames(50);
		Assert.Equal("Take it to the dropzone!", toast);
		// The hooked crate hangs more than 0.3 below the vehicle.
		Assert.True(crate.transform.position.y < vehicle.position.y - 0.3f);
		flyTo(-8, 0);
		Assert.Null(Game_Grabbing.currentGrabbable);
		// At the drop, the vehicle sits exactly on droppoint; after the puff, crate_1 lies within
		// 0.1 squared distance of its spot, about 0.32 units.
		Assert.Equal(find("droppoint").transform.position, vehicle.position);
		waitFor(() => find("puff(Clone)") != null);
		Assert.True((crate.transform.position - find("crate_spot_1").transform.position).sqrMagnitude < 0.1f);
		waitFor(() => toast == "Get the next one...");

		// a crate with no spot of its own is dropped where it is
		find("crate_2").GetComponent<Game_Grabbing>().targObject = null;
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut(log);
		try {
			flyTo(4, -4);
			Assert.Equal("Connected!", toast);
			flyTo(-8, 0);
			waitFor(() => LevelScript.canLand);
		} finally {
			System.Console.SetOut(console);
		}
		Assert.Equal("Now land safely!", toast);
		Assert.DoesNotContain("Error", log.ToString());
	}

	[Fact]
	public void MagnetCollectsEverythingBeforeTheDrop () {
		play(2, 2);
		flyTo(-8, 0);
		// The drop zone refuses until every pin is lifted; the pins are reached at height 1 at
		// (3.15, 0) and (-3, 3).
		Assert.Equal("Collect everything first!", toast);
		flyTo(3.15f, 0, 1f);
		frames(10);
		flyTo(-3, 3, 1f);
		frames(10);
		Assert.Equal(Game_Magnet.maxPins, Game_Magnet.numLifted);
		Assert.Equal("Get to the dropzone!", toast);
		Assert.Same(Motorcycle_Controller.self.magnetObject.transform, find("pin_3").transform.parent);

		flyTo(-8, 0);
		// The drop detaches both the magnet and pin_3.
		Assert.Null(Motorcycle_Controller.self.magnetObject.transform.parent);
		Assert.Null(find("pin_3").transform.parent);
		waitFor(() => LevelScript.canLand);
		Assert.Equal("Now land safely!", toast);
	}

	[Fact]
	public void RescueBoardsAtThePickupAndLandsAtTheDrop () {
		play(3, 3);
		flyTo(-8, 0);
		Assert.Equal("Pick up the soldiers first!", toast);
		// Hovering over the pickup boards no one; only a landing boards the two soldiers, who
		// reappear at the drop.
		flyTo(0, 8);
		Assert.Equal(0, Game_Passenger.numBoarded);
		land();
		frames(2);
		Assert.Equal(2, Game_Passenger.numBoarded);
		Assert.Null(find("soldier_1"));
		flyTo(-8, 0);
		Assert.NotNull(find("soldier_1"));
		Assert.True(LevelScript.canLand);
		Assert.Equal("Now land safely!", toast);
	}

	[Fact]
	public void NudgeCountsEachBookKnockedAway () {
		play(4, 4);
		frames(130);
		// push moves the named book; book_1 breaks into parts that are unparented and get
		// rigidbodies, and book_2 counts only after the larger push.
		run("push book_1 2 0 0");
		frames(2);
		Assert.Equal("Get the next one!", toast);
		Assert.Null(find("book_1_part_1").transform.parent);
		Assert.NotNull(find("book_1_part_1").GetComponent<Rigidbody>());
		run("push book_2 0 0 0.5");
		frames(2);
		Assert.False(LevelScript.canLand);
		run("push book_2 -2 0 0");
		frames(2);
		Assert.True(LevelScript.canLand);
		Assert.Equal("Now land safely!", toast);
	}

	[Fact]
	public void HoopHidesItsRingOnceAndComesBack () {
		play(1, 1);
		// Height 3.5 takes the vehicle through the hoop; after a restart the newly found hoop's
		// ring is active again.
		flyTo(0, -2, 3.5f);
		LoopScript hoop = find("hoop").GetComponent<LoopScript>();
		Assert.True(hoop.flownThrough);
		Assert.False(hoop.ring.activeSelf);
		run("tap global_restart");
		frames(5);
		Assert.True(find("hoop").GetComponent<LoopScript>().ring.activeSelf);
	}

	[Fact]
	public void RadarPointsAtTheNearestTargetUnlessHidden () {
		play(1, 1);
		frames(10);
		GameObject arrow = find("radar_arrow");
		Vector3 to = (find("crate_1").transform.position - arrow.transform.position).normalized;
		Assert.True(Vector3.Dot(to, arrow.transform.forward) > 0.99f);
		flyTo(3, -5);
		to = (find("crate_2").transform.position - arrow.transform.position).normalized;
		Assert.True(Vector3.Dot(to, arrow.transform.forward) < 0.9f);

		run("tap global_exit");
		run("tap play");
		frames(30);
		run("tap noarrows");
		run("tap level_2");
		frames(180);
		run("tap ok");
		frames(20);
		// The arrow found in the first level is checked again here, so this relies on it being the
		// same object across levels; noarrows keeps it inactive.
		Assert.False(arrow.activeSelf);
	}

	[Fact]
	public void ClearingLeavesNothingBehind () {
		// The object count is taken before any level, and after each exit plus 60 frames it must
		// be back to that count.
		int objects = Engine.all.Count;
		play(2, 4);
		flyTo(3.15f, 0, 1f);
		frames(10);
		flyTo(-3, 3, 1f);
		flyTo(-8, 0);
		frames(200);
		run("tap global_exit");
		frames(60);
		Assert.Equal(objects, Engine.all.Count);

		play(4, 4);
		frames(130);
		run("push book_1 2 0 0");
		run("push book_2 2 0 0");
		frames(2);
		Assert.Null(Motorcycle_Controller.self.wreckingBall.transform.parent);
		run("tap global_exit");
		frames(60);
		Assert.Equal(objects, Engine.all.Count);

		play(2, 4);
		Assert.Equal(0, Game_Magnet.numLifted);
		// Replaying resets the lift count and puts pin_1 back at its starting place.
		Assert.Equal(new Vector3(3, 0.25f, 0), find("pin_1").transform.position);
	}
}
