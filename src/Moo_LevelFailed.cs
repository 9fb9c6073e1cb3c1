using UnityEngine;

public class Moo_LevelFailed : MooMenu {

	public static void show () {
		MooManager.show("moo_levelfailed");
	}

	public override void buttonPressed (string inString) {
		base.buttonPressed(inString);

		if (inString == "retry") {
			LevelManager.restartLevel();
		}
		if (inString == "back") {
			Moo_LevelSelectSimple.show();
		}
	}
}
