using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The missile targets of the level, each also on the radar.
/// </summary>
public class TargetLocator {

	public static List<Game_Missile> targets = new List<Game_Missile>();

	public static void registerTarget (Game_Missile inTarget) {
		if (!targets.Contains(inTarget)) {
			targets.Add(inTarget);
		}
		MeshRadar.registerTarget(inTarget.gameObject, false, false, false, false, true);
	}

	public static int numTargsExploded () {
		int count = 0;
		foreach (Game_Missile target in targets) {
			if (target.bombed) {
				count++;
			}
		}
		return count;
	}

	public static void cleanup () {
		foreach (Game_Missile target in targets) {
			if (target != null) {
				target.cleanup_self();
			}
		}
		targets.Clear();
	}
}
