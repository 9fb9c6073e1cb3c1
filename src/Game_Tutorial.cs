using UnityEngine;

/// <summary>
/// The tutorial mission: the first flight into the drop zone opens the landing.
/// </summary>
public class Game_Tutorial : MonoBehaviour {

	private static bool hadValidDropoff = false;

	public static void attemptDrop () {
		if (!hadValidDropoff) {
			hadValidDropoff = true;
			Game_Missile.showEnd();
		}
	}

	public static void cleanup () {
		hadValidDropoff = false;
	}
}
