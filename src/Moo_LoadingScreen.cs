using UnityEngine;

/// <summary>
/// Shown while a level loads. Once it has been on screen a frame, it builds the level waiting in
/// LevelManager.levelCache.
/// </summary>
public class Moo_LoadingScreen : MooMenu {

	private int framesShown = 0;

	public static void show () {
		MooManager.show("moo_loadingscreen");
	}

	public override void popUp () {
		framesShown = 0;
		base.popUp();
	}

	public override void safeUpdate () {
		framesShown++;
		if (framesShown > 0 && LevelManager.levelCache != -1) {
			LevelManager.continueLoading();
		}
	}
}
