using UnityEngine;

/// <summary>
/// One per scene. Holds the current level's zones and flags and drives LevelManager.tick; each
/// fixed step of play it runs the level's intro (on the first), the missions and the landing check.
/// </summary>
public class LevelScript : MonoBehaviour {

	public static GameObject pickupTrigger;
	public static GameObject exitTrigger;
	public static bool inPickupArea = false;
	public static bool inExitArea = false;
	public static bool canLand = false;

	private static bool shownIntro = false;

	public static bool validState () {
		return LevelManager.playing && Motorcycle_Controller.self != null && Motorcycle_Controller.goodToGo;
	}

	/// <summary>
	/// Resets the flags. The zones are left for BoardingTriggers.cleanup, which destroys them after.
	/// </summary>
	public static void clearMe () {
		inPickupArea = false;
		inExitArea = false;
		canLand = false;
		shownIntro = false;
	}

	void Update () {
		LevelManager.tick();
	}

	void FixedUpdate () {
		if (!validState()) {
			return;
		}
		if (!shownIntro) {
			shownIntro = true;
			showIntro();
		}

		Game_Grabbing.fixedTick();
		Game_Magnet.fixedTick();
		Game_Nudge.fixedTick();
		Game_Missile.fixedTick();

		if (canLand && inExitArea && Motorcycle_Controller.self.onGround) {
			LevelManager.LevelComplete();
		}
	}

	static void showIntro () {
		DeleteTestStuff level = DeleteTestStuff.current;
		if (DeleteTestStuff.showIntro) {
			CameraFollow2D.self.camLookTarget = level.cam_intro_looktarg.transform;
			CameraFollow2D.self.camPosTarget = level.cam_intro_targpos.transform;
			CameraFollow2D.instantUpdate();
			Instructor.flashTimed(level.instructionText, 150, string.Empty);
		} else {
			Persistent.Toast(level.instructionText);
		}
	}
}
