/*
 * Runs the game's level lifecycle as static state: choosing a level, loading it, starting play,
 * finishing or crashing, and tearing it down. LoadLevel only stores the target in levelCache and
 * shows the loading screen. continueLoading then builds the level and the plane.
 * RegisterBikeDidLoad and RegisterLevelDidLoad each set a flag, and LoadingComplete runs only once
 * both flags are set. ClearLevel resets those flags, destroys the instances and returns the camera
 * and HUD to menu mode, so every load starts from a cleared level.
 */
using UnityEngine;
using System;

public class LevelManager : MonoBehaviour {
	
	public static int currentLevelID = -1;
	
	private static int retryCount = 0;
	
	public static int levelCache = -1;//when loading a level remember it here
	private static int _numplays_cache = -1;
	
	/// <summary>
	/// A cache value of -1 means the count has not been read yet. Any assignment saves the stored
	/// count plus one, whatever value is given. The cache is cleared first, so the getter rereads
	/// PlayerPrefs, and then holds the new count.
	/// </summary>
	public static int numPlays {
		get {
			if (_numplays_cache == -1) {
				_numplays_cache = PlayerPrefs.GetInt("numPlays",0);	
			}
			return _numplays_cache;
		}
		set {
			_numplays_cache = -1;
			PlayerPrefs.SetInt("numPlays",_numplays_cache = numPlays+1);
			PlayerPrefs.Save();
		}
	}

	public static int briefCache = -1;
	
	private static float lastAdHideTime;
	
	/// <summary>
	/// Counts every call, and restarts go through here, so an interstitial is requested on the 3rd,
	/// 6th, 9th call and so on.
	/// </summary>
	public static void checkInterstitial () {
		retryCount ++;
		if (retryCount % 3 == 0) {
			AdHandler.showInterstitialIfReady();	
		}
	}
	
	public static void doNextLevelAndInvokeRateScreen () {
		if (currentLevelID >= 12 && PlayerPrefs.GetInt("shownRateScreen") != 1 && !Persistent.shownRateScreen) {
			Moo_LevelSelectSimple.show();	
		} else {
			Moo_LevelSelectSimple.show();
		}
	}
	
	public static void restartLevel () {
		
		checkInterstitial();
		
		MooHud.hideEverything(true);
		
		LoadLevel(currentLevelID);//named index
	}
	
	/// <summary>
	/// Expected to be called once per frame. In the editor, pressing C completes the level at once.
	/// </summary>
	public static void tick () {
		if (Persistent.inEditor) {
			if (Input.GetKeyDown(KeyCode.C)) {
				LevelComplete();
			}
		}
		
		//every once in a while, check if the ad is needed.
		if ( Time.time > lastAdHideTime + 2.5f) {
			if (playing && Motorcycle_Controller.self != null && Motorcycle_Controller.self.isGoodToGo()) {
				AdHandler.hideAdvert();
			}

			lastAdHideTime = Time.time;
		}
	}
	
	public static void loadFromBrief () {
		ClearLevel();
		LoadLevel(briefCache);
	}
	
	public static void ShowBrief (int inLevel) {
		briefCache = inLevel;
		Moo_Brief.show();
	}
	
	
	/// <summary>
	/// Sets no playing state and instantiates nothing here. The actual build happens later, when
	/// continueLoading is called with the cached level.
	/// </summary>
	public static void LoadLevel(int inLevel) {
		has_selected_one_level = true;
		
		Moo_LoadingScreen.show();
		loading = true;
		levelCache = inLevel;
		LoopScript.reset();
		MooManager.hideAllMenus();
	
		Moo_LoadingScreen.show();
		
	}
	
	public static void continueLoading () {
		continueLoadingLevel(levelCache);
	}
	
	/// <summary>
	/// Level ids are zero-based and prefab names one-based, so level 0 loads "lev_1". The prefab is
	/// skipped when inLevel already equals currentLevelID.
	/// </summary>
	static void continueLoadingLevel (int inLevel) {
		
		ClearLevel();
		levelCache = -1;
		if (currentLevelID != inLevel) {
			
			string loadMe = "lev_"+(inLevel+1);
			
			levelInstance = (GameObject)GameObject.Instantiate(Resources.Load(loadMe, typeof(GameObject)));
			
		}
		
		// These lookups run after the prefab is instantiated, because the level's marker objects
		// must exist first. LoadingComplete later relies on the end point and midpoint being
		// present.
		AirportManager.currentStartPoint = GameObject.Find("area_start");
		AirportManager.currentEndPoint = GameObject.Find("area_end");
		AirportManager.currentMidPoint = GameObject.Find("area_midPoint");
		AirportManager.currentWindPoint = GameObject.Find("area_windPoint");
		
		if (AirportManager.currentWindPoint != null) {
			CameraFollow2D.enableWind(true);	
		}
		
		bikeInstance = (GameObject)GameObject.Instantiate(Resources.Load("planeglobal", typeof(GameObject)));
		currentLevelID = inLevel;
	}
	
	public static bool has_selected_one_level = false;
	static bool level_has_loaded = false;
	static bool bike_has_loaded = false;
	
	private static GameObject bikeInstance;
	private static GameObject levelInstance;
	
	/// <summary>
	/// The two Register methods can arrive in either order. Whichever sets the second flag triggers
	/// LoadingComplete.
	/// </summary>
	public static void RegisterBikeDidLoad () {
		bike_has_loaded = true;
		if (bike_has_loaded && level_has_loaded) {
			LoadingComplete();
		}
	}
	
	public static void RegisterLevelDidLoad () {
		level_has_loaded = true;
		if (bike_has_loaded && level_has_loaded) {
			LoadingComplete();
		}
	}
	
	private static void LoadingComplete () {
		
		MooManager.hideAllMenus();
		MooHud.hideEverything(true);
		
		MooHud.showGameStuff(true);
		AdHandler.hideAdvert();
		CameraFollow2D.self.menumode = false;
		
				
		Persistent.toastTimer = 1;
		// Goes through the numPlays setter, which stores the saved count plus one.
		numPlays++;
		GoogleAnalytics.LogEvent("Num Plays: "+numPlays);
		
		GameObject landingTrig = (GameObject)GameObject.Instantiate(Resources.Load("trig_landing", typeof(GameObject)));	
		// The landing trigger sits on the end marker and faces along the marker's up direction.
		landingTrig.transform.position = AirportManager.currentEndPoint.gameObject.transform.position;
		landingTrig.transform.forward = AirportManager.currentEndPoint.gameObject.transform.up;
		
		GameObject pickupTrig = (GameObject)GameObject.Instantiate(Resources.Load("trig_pickup", typeof(GameObject)));	
		pickupTrig.transform.position = AirportManager.currentMidPoint.gameObject.transform.position;
		
		playing = true;
		loading = false;
	}
	
	public static bool playing = false;
	public static bool loading = false;

	public static void LevelComplete () {
		
		playing = false;
		Motorcycle_Controller.setFinished();
		//unlock the game there...
		
		if (currentLevelID != 20 && PlayerPrefs.GetInt("levelMax",0) <= currentLevelID && PlayerPrefs.GetInt("levelMax") != 20) {
			PlayerPrefs.SetInt("levelMax",currentLevelID + 1);
		}
		PlayerPrefs.SetInt("completed_"+currentLevelID, PlayerPrefs.GetInt("completed_"+currentLevelID,0)+1);
		
		MooHud.hideEverything(true);
		GoogleAnalytics.LogEvent("Level Passed: " +currentLevelID);
		Moo_LevelPassed.show();
	}
	
	public static void LevelCrash () {
		
		playing = false;
		Motorcycle_Controller.setCrashed();
		// A too-close crash reason is recorded as an ordinary crash.
		if (Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE) {
			Persistent.crash_reason = Persistent.CRASH_REASON_CRASH;
		}
		SoundHandler.playClip(SoundHandler.self.clip_crash, true);
		SoundHandler.playClip(SoundHandler.self.clip_crash_2, true);//what an amazing noise
		
		Moo_LevelFailed.show();
		
		GoogleAnalytics.LogEvent("Level Failed: "+currentLevelID);
		
		MooHud.hideEverything(true);
	}
	
	public static void ClearLevel (bool reloadingSameLevel = false) {
		LevelScript.clearMe();
		
		//reset doors
		DoorManager.resetDoors();
		
		Game_Grabbing.cleanUp();
		Game_Magnet.cleanUp ();
		Game_Passenger.cleanUp();
		Game_Nudge.cleanup();
		Game_Missile.cleanup();
		Game_Tutorial.cleanup();
		Missile.cleanup();
		MissileHandler.cleanUp();
		TargetLocator.cleanup ();
		TargetDisplay.cleanup ();
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		iPhoneSettings.screenCanDarken = true;

		Bezier.clearBeziers();
		BoardingTriggers.cleanup();
		MooHud.hideEverything(true);
		MeshRadar.clearTargets();
		MeshRadar.clearTargets();
		
		CameraFollow2D.self.menumode = true;
		CameraFollow2D.gotoIntroPosition();
		AdHandler.hideAdvert();
		
		Persistent.doHintPause();
		ControlHandler.resetJoysticks();
		
		reloadingSameLevel = false;
		
		//destroy the old bike and level immediately
		ControlHandler.throttleDown = false;
		
		// Destroy is deferred to the end of the frame, while the level is removed with
		// DestroyImmediate. Both load flags are cleared, so the next load waits for fresh
		// registrations.
		if (bikeInstance != null) {
			GameObject.Destroy(bikeInstance);
		}
		bike_has_loaded = false;
		
		if (reloadingSameLevel == false && levelInstance != null) {
			GameObject.DestroyImmediate(levelInstance);
		}
		level_has_loaded = false;
		
		Instructor.hideAll(false);
		
		Persistent.Toast(string.Empty);
		
		if (reloadingSameLevel == false) {
			currentLevelID = -1;
		}
		
		ControlHandler.hideControls(true);
		
		playing = false;
		
		LoopScript.reset();
		// Frees assets that the destroyed level no longer references, then forces a generation-0
		// collection.
		Resources.UnloadUnusedAssets();
		System.GC.Collect(0, System.GCCollectionMode.Forced);
	}
}
