using UnityEngine;

/// <summary>
/// Shown while a level loads. Once it has been on screen a frame, it builds the level waiting in
/// LevelManager.levelCache.
/// </summary>
public class Moo_LoadingScreen : MooMenu {

	// the frame it popped up in
	private int shownFrame = 0;

	public static void show () {
		MooManager.show("moo_loadingscreen");
	}

	public override void popUp () {
		shownFrame = Time.frameCount;
		base.popUp();
	}

	public override void safeUpdate () {
		if (Time.frameCount > shownFrame && LevelManager.levelCache != -1) {
			LevelManager.continueLoading();
		}
	}
}
