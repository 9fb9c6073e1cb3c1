/*
 * Simple level-select menu. It clears any loaded level on popUp, shows a large banner at offset 0
 * once it is up, and handles navigation and debug buttons. The Return key loads level 0 directly.
 */
using UnityEngine;

public class Moo_LevelSelectSimple : MooMenu {
	
	public static void show() {
		MooManager.show("moo_levelselectsimple");
	}

	int frameCount = 0;
	bool preloadedSquare = false;

	public override void safeUpdate() {
	
		Persistent.checkEscapeKeyForExitScreen();

		if (Input.GetKeyDown(KeyCode.Return)){
			LevelManager.LoadLevel(0);
		}
	}

	public override void safeStart () {
		base.safeStart();
	}

	public override void didPopUp() {
		base.didPopUp();

		AdHandler.showLargeBanner(0.0f,false);
	}
		

	public override void popUp () {
		frameCount = 0;
		
		LevelManager.ClearLevel(false);

		base.popUp();
	}
    
    public override void buttonPressed(string inString) {
        base.buttonPressed(inString);
        
        if (inString == "back") {
            Moo_Intro.show();
        }
		if (inString == "debug") {
			// Sets the global unlock flag and re-shows the menu; level buttons compare this flag
			// and redraw on their next check.
			Persistent.debug_enable_levels = true;
			show();
		}
		if (inString == "reset") {
			// Erases all saved progress and settings, then quits the application.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			Application.Quit();
		}		
		if (inString == "noarrows") {
			Persistent.debug_disable_arrows = !Persistent.debug_disable_arrows;
			Debug.Log("Hidden Arrows = "+Persistent.debug_disable_arrows);
		}
		if (inString == "sandbox") {
			Debug.Log("levelcache is..."+PlayerPrefs.GetInt("levelMax",0));
			// Sandbox is level 20 and needs levelMax of at least 10; otherwise the message box's
			// OK re-shows this menu.
			if (PlayerPrefs.GetInt("levelMax",0) >= 10) {
				LevelManager.LoadLevel(20);
			}					
			else {
				MooManager.self.messageBoxOK("Hang on!...","Beat level 10 to unlock free play!",show);
			}
		}
    }

}
