/*
 * Level-complete menu. Each popUp adds one to the saved num_levels_completed count. The next-level
 * button goes through LevelManager, with a one-time sandbox-unlocked notice when the level just
 * passed has ID 9.
 */
using UnityEngine;

public class Moo_LevelPassed : MooMenu {

	public static void show() {
		MooManager.show("moo_levelpassed");
	}

	private int num_levels_completed = 0;

	public TextMesh txt_title_bottom;
	public TextMesh txt_waypoints;
	public TextMesh info_cash;

	public override void popUp(){
		num_levels_completed = PlayerPrefs.GetInt("num_levels_completed",0);
		num_levels_completed ++;
		PlayerPrefs.SetInt("num_levels_completed",num_levels_completed);

		base.popUp();			
	}
	
	public override void buttonPressed(string inString) {
		base.buttonPressed(inString);
		
		if (inString == "nextlevel") {
			if (LevelManager.currentLevelID == 9 && PlayerPrefs.GetInt("shownSandboxMessage",0) == 0) {
				// The flag is saved before the message box, so the notice appears only once; its
				// OK runs the same next-level call as the else branch.
				PlayerPrefs.SetInt("shownSandboxMessage",1);	
				MooManager.self.messageBoxOK("Congratulations!","Sandbox freeplay mode is unlocked!",LevelManager.doNextLevelAndInvokeRateScreen);
			}
			else {
				LevelManager.doNextLevelAndInvokeRateScreen();
			}
		}
		if (inString == "shop") {
			MooManager.self.showMenu("moo_shop",true,string.Empty);
		}
	}
	
	public void messageBoxCallback() {
		MooManager.self.showMenu("moo_shop",false,"moo_vselect");
	}

	public override void safeUpdate () {

	}

	/// <summary>
	/// Small helpers that wrap text in TT colours, and prices with a dollar sign.
	/// </summary>
	string b(string inString) {
		return TT.blue(inString);
	}
	
	string c(string inString) {
		return TT.grey(inString);
	}

	string bp(int inVal) {
		return b("$"+TT.price(inVal));
	}

	
	
	
}
