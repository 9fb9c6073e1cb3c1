using UnityEngine;

/// <summary>
/// Picks the missile target most nearly ahead of the vehicle.
/// </summary>
public class TargetDisplay {

	public static Game_Missile lastValidMissileTarget;

	public static void showTargets (GameObject inFrom, Vector3 inForward, Vector3 inDown) {
		lastValidMissileTarget = null;
		float best = -2f;
		foreach (Game_Missile target in TargetLocator.targets) {
			if (target == null || target.bombed) continue;
			float facing = Vector3.Dot(inForward.normalized, (target.transform.position - inFrom.transform.position).normalized);
			if (facing > best) {
				best = facing;
				lastValidMissileTarget = target;
			}
		}
	}

	public static void cleanup () {
		lastValidMissileTarget = null;
	}
}
