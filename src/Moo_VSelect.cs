using UnityEngine;

/// <summary>
/// Shows the vehicle before the level in LevelManager.levelCache is played.
/// </summary>
public class Moo_VSelect : MooMenu {

	private static Moo_VSelect current;

	public static bool isShowing {
		get {
			return current != null && current.gameObject.activeInHierarchy;
		}
	}

	public static void show () {
		MooManager.show("moo_vselect");
	}

	public override void popUp () {
		current = this;
		base.popUp();
	}

	public override void buttonPressed (string inString) {
		base.buttonPressed(inString);

		if (inString == "play") {
			LevelManager.LoadLevel(LevelManager.levelCache);
		}
		if (inString == "back") {
			Moo_LevelSelectSimple.show();
		}
	}
}
