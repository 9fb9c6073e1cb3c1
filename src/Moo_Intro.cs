/*
 * Title menu. Play or the Return key opens the simple level select, and shop opens the shop menu.
 * show() first triggers an interstitial and clears the level. In testing mode, start resets some
 * saved prefs and every update jumps to the level select.
 */
using UnityEngine;

public class Moo_Intro : MooMenu {

	public GameObject followObj;
	public GameObject lookObj;

	public override void safeStart () {	
		if (Persistent.testing) {
			PlayerPrefs.SetInt("shownRateScreen",0);
			PlayerPrefs.SetInt("medal",0);	
			PlayerPrefs.SetFloat("best",0);
			PlayerPrefs.Save();
		}		
	}
	
	public override void safeUpdate () {

		if (Persistent.testing) {
			Moo_LevelSelectSimple.show();
		}

		if (Input.GetKeyDown(KeyCode.Return)
		) {
			buttonPressed("play");
		}

		Persistent.checkEscapeKeyForExitScreen();
	}
	
	void showLevelSelect() {
		Moo_LevelSelectSimple.show();
	}
	
	public static void show() {
		AdHandler.showInterstitial(true);
		LevelManager.ClearLevel(false);
		MooManager.show("moo_intro");
	}
	
	
	public override void buttonPressed(string inString) {
		base.buttonPressed(inString);
		
		if (inString == "play") {
			showLevelSelect();	
		}
		if (inString == "shop") {
			MooManager.show("moo_shop");
		}
	}
	
}
