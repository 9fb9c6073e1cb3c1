/*
 * Tests missile levels (ids 5 and 11) through three helpers. fire holds F for three frames; climb
 * lifts for 30 frames and then holds Fire1; waitForHits steps until
 * Game_Missile.numPendingMissiles reaches zero. Refusals are read from the toast, launches from
 * the pending count, and explosions from TargetLocator.
 */
using UnityEngine;
using Xunit;

public class MissileTests : Game {

	static void fire () {
		run("hold F");
		frames(3);
		run("release");
		frames(2);
	}

	static void climb () {
		run("hold Jump");
		frames(30);
		run("hold Fire1");
	}

	static void waitForHits () {
		// This stops after 300 frames without failing, so a miss shows up only in the assertions
		// that follow.
		for (int i = 0; i < 300 && Game_Missile.numPendingMissiles > 0; i++) frames(1);
	}

	[Fact]
	public void FiringLaunchesAPairOrSaysWhy () {
		play(5, 5);
		Assert.NotNull(find("btn_fire"));
		fire();
		// On the ground every attempt is refused, including six taps of btn_fire 133 frames apart,
		// so waiting alone never allows a launch.
		Assert.Equal("Too low!", toast);
		for (int i = 0; i < 6; i++) {
			frames(133);
			run("tap btn_fire");
			Assert.Equal("Too low!", toast);
		}
		climb();
		fire();
		// One shot launches two missiles aimed at target_1; an immediate second shot says
		// Reloading, and one 50 frames later says Wait while the pair is still pending.
		Assert.Equal(2, Game_Missile.numPendingMissiles);
		Assert.Same(find("target_1").GetComponent<Game_Missile>(), TargetDisplay.lastValidMissileTarget);
		fire();
		Assert.Equal("Reloading...", toast);
		frames(50);
		fire();
		Assert.Equal("Wait ...", toast);
		waitForHits();

		// A tilt and a drag on btn_fire each launch a pair too; each one is checked after the
		// earlier pair has landed.
		run("tilt 2 0 0");
		frames(2);
		run("tilt 0 0 0");
		frames(2);
		Assert.Equal(2, Game_Missile.numPendingMissiles);
		waitForHits();
		run("drag btn_fire 0 0");
		frames(3);
		run("release");
		Assert.Equal(2, Game_Missile.numPendingMissiles);
	}

	[Fact]
	public void FireButtonOnlyOnMissileLevels () {
		play(1, 5);
		// Level id 1 has no fire button even with levelMax 5.
		Assert.Null(find("btn_fire"));
	}

	[Fact]
	public void HitsExplodeTheTargetOnce () {
		play(5, 5);
		climb();
		fire();
		GameObject target = find("target_1");
		waitForHits();
		Game_Missile health = target.GetComponent<Game_Missile>();
		Assert.True(health.bombed);
		Assert.False(target.GetComponent<Renderer>().enabled);
		// One explosion leaves the target hidden with fire placed on it; further damage adds no
		// second fire, and the fire is gone after 160 frames.
		Assert.Equal(1, TargetLocator.numTargsExploded());
		GameObject flames = find("fire(Clone)");
		Assert.Equal(target.transform.position, flames.transform.position);
		health.health -= 5;
		Assert.Single(Engine.all.FindAll(g => g.name == "fire(Clone)"));
		frames(160);
		Assert.False(flames.activeSelf);
	}

	[Fact]
	public void AllBombedOpensTheLanding () {
		play(5, 5);
		climb();
		fire();
		waitForHits();
		frames(50);
		fire();
		waitForHits();
		// With both targets bombed, canLand is still false after 40 frames and true after 70.
		Assert.Equal(2, TargetLocator.numTargsExploded());
		frames(40);
		Assert.False(LevelScript.canLand);
		frames(30);
		Assert.True(LevelScript.canLand);
		Assert.Equal("Now land safely!", toast);
		flyTo(10, -10);
		land();
		Assert.Equal("moo_levelpassed", menu);
	}

	[Fact]
	public void NearTheMidPointTheVehicleFacesItOnce () {
		play(11, 11);
		flyTo(-6, -3);
		// Level 11 near (-6, -3) shows the prompt, zeroes the throttle stick and turns the vehicle
		// to face the mid point.
		Assert.Equal("Shake or tap to fire!", instructor);
		Assert.Equal(0f, ControlHandler.self.throttleStick.pos.y);
		Vector3 to = (find("area_midPoint").transform.position - vehicle.position).normalized;
		Assert.True(Vector3.Dot(to, vehicle.forward) > 0.99f);
		frames(80);
		flyTo(-10, -10);
		flyTo(-6, -3);
		// Leaving and coming back gives no prompt, so this happens only once.
		Assert.Equal("", instructor);
	}

	[Fact]
	public void ClearingFreesMissilesFiresAndTargets () {
		play(5, 5);
		climb();
		fire();
		frames(20);
		GameObject missile = find("missile(Clone)");
		// Exiting mid-flight deactivates the missile and empties the target list; replaying
		// restores two targets and zero counts.
		run("tap global_exit");
		frames(2);
		Assert.False(missile.activeSelf);
		Assert.Empty(TargetLocator.targets);
		play(5, 5);
		Assert.Equal(2, TargetLocator.targets.Count);
		Assert.Equal(0, Game_Missile.numPendingMissiles);
		Assert.Equal(0, TargetLocator.numTargsExploded());
	}
}
