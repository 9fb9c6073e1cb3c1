/*
 * A level-select button that shows whether its level is unlocked or completed, and on click either
 * opens the level or reports that it is locked. Update polls about every quarter second and calls
 * updateValues. updateValues compares the saved levelMax, this level's completed count and the
 * debug unlock flag with cached copies, and redraws only when one differs or on the first call.
 * clickLevel forces a redraw afterwards.
 */
using UnityEngine;

public class MooLevelButton : MooButton {
	public enum LevelTypes {
		type_tutorial, type_transport, type_magnet, type_rescue, type_wreckinball, type_missile	
	}

	public LevelTypes myType;
	public int myID = -1;

	public MooSubText text_title;
	public MooSubText text_locked;

	public GameObject sub_enabled;
	public GameObject sub_disabled;
	public GameObject sub_star;

	/// <summary>
	/// Values cached at the end of each updateValues call; the next call compares against them to
	/// decide whether to redraw.
	/// </summary>
	int _lastNumAvailableLevels = 0;
	int _lastNumStars = 0;
	bool _isEnabled = false;
	bool _setOnce = false;
	bool _lastForceEnable = false;

	float _nextUpdateTime = 0.0f;
	
	public override void Start() {
		base.Start();
	}

	public override void performClick() {
		clickLevel();
	}

	void clickLevel() {
		SoundHandler.playClip(SoundHandler.self.clip_button);
		
		
		// On the in-game panel path, an unlocked level stores its ID in LevelManager.levelCache
		// before Moo_VSelect opens, and the panel is hidden either way.
		if (hideIngamePanel) {
			if (_isEnabled) {
				LevelManager.levelCache = myID;
				Moo_VSelect.show();
			} else {
				Instructor.flash("Not unlocked yet!");
			}			
			MooHud.hideIngamePanel();
		} else {
			
			// Otherwise an unlocked level shows an interstitial and then its brief; a locked one
			// plays a crash sound and a message box whose OK returns to the simple level select.
			if (_isEnabled) {
				AdHandler.showInterstitial(true);
				LevelManager.ShowBrief(myID);
			}
			else {
				SoundHandler.playClip(SoundHandler.self.clip_crash_2);	
				MooManager.self.messageBoxOK("Locked!","Play the "+TT.blue("previous level")+" first!",handleLockedOK);
			}
		}		
		// Forced so the display catches up at once with any state the click changed.
		updateValues(true);		
	}
	
	void handleLockedOK() {
		Moo_LevelSelectSimple.show();
	}

	public override void Update() {
		base.Update();

		// Throttles the checks: at Time.time 10.3 the next check waits until Time.time passes
		// 10.55.
		if (Time.time > _nextUpdateTime+0.25f) {
			_nextUpdateTime = Time.time;
			updateValues();
		}
	}

	void updateValues(bool force = false) {
		bool needsRedraw = force;

		if (_lastNumAvailableLevels != PlayerPrefs.GetInt("levelMax",0)) {
			needsRedraw = true;
		}
		if (_lastNumStars != PlayerPrefs.GetInt("completed_"+myID.ToString(),0)) {
			needsRedraw = true;
		}
		if (_lastForceEnable != Persistent.debug_enable_levels) {
			needsRedraw = true;
		}
		if (!_setOnce) {
			needsRedraw = true;
		}

		// IDs above 19 deactivate the button on every check, whether or not a redraw follows.
		if (myID>19) {
			gameObject.SetActive(false);
		}
		
		if (needsRedraw) {
			
			_setOnce = true;

			// Unlocked when levelMax is at least this ID, so levelMax 3 unlocks IDs 0 to 3, or
			// when the debug flag is set.
			_isEnabled = (PlayerPrefs.GetInt("levelMax",0)>=myID || Persistent.debug_enable_levels);
			sub_enabled.SetActive(_isEnabled);
			sub_disabled.SetActive(!_isEnabled);
			sub_star.SetActive(false);

			string lockInfo = string.Empty;
			switch (myType) {	
				default:
					lockInfo = "error!";
					break;
				case LevelTypes.type_tutorial:
					lockInfo = "[Tutorial]";
					break;
				case LevelTypes.type_transport:
					lockInfo = "[Airlift]";
					break;
				case LevelTypes.type_magnet:
					lockInfo = "[Cleanup]";
					break;
				case LevelTypes.type_rescue:
					lockInfo = "[Rescue]";
					break;
				case LevelTypes.type_wreckinball:
					lockInfo = "[Destroy]";
					break;
				case LevelTypes.type_missile:
					lockInfo = "[Missile]";
					break;	
			}

			// A completed level swaps the enabled visual for the star; titles show myID+1, so myID
			// 0 reads Level 1.
			if (_isEnabled) {
				if (PlayerPrefs.GetInt("completed_"+myID.ToString(),0) > 0) {
					sub_enabled.SetActive(false);
					sub_star.SetActive(true);
				}

				text_title.text = TT.green("Level "+ TT.blue((myID+1).ToString()) );
				text_locked.text = TT.green(lockInfo);


			} else {
				text_title.text = TT.grey("Level "+ TT.red((myID+1).ToString()) );
				text_locked.text = TT.red(lockInfo);
			}

			
			
		}
		
		// Caching happens after the redraw so the next call redraws only on a change.
		_lastNumAvailableLevels = PlayerPrefs.GetInt("levelMax",0);
		_lastNumStars = PlayerPrefs.GetInt("completed_"+myID.ToString(),0);
		_lastForceEnable = Persistent.debug_enable_levels;
	}
	
	
}
