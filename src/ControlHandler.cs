/*
 * Turns touch buttons, on-screen sticks, keyboard keys and gamepad axes into static flags and
 * 0-to-1 amounts that other code reads, and shows or hides the matching on-screen widgets. Update
 * clears every movement flag at the start of each frame and rebuilds it, so readers only ever see
 * the current frame's input. The static toggles (gear direction, tilt, aeroplane mode and camera
 * angle) go through setForward, setTilt, setOsPlane and setCamText, which keep the state and the
 * on/off button pairs in step. Static methods reach the scene widgets through self, which Start
 * sets.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour {

	// should we show the screen asking what control scheme we want?
	public static bool controlSchemeWasChosen = false;
	
	
	// static object reference
	public static ControlHandler self;

	// other gui bits etc
	public GUITexture btnUp;
	/// <summary>
	/// Several static methods use these references, so each one has to be assigned in the scene.
	/// </summary>
	public GUITexture btnDown;
	public GUITexture btnLeft;
	public GUITexture btnRight;
	public GUITexture btnThrottle;
	public GUITexture btnBrake;
	public MooButton btnExit;
	public MooButton btnRestart;
	public MooJoystick joystick;
	public MooJoystick throttleStick;
	public MooJoystick angleStick;

	// buttons
	public MooClick indicator_off;
	/// <summary>
	/// Each toggle uses an on and an off widget, and the setters keep exactly one of the pair
	/// active. Clicking either widget flips the setting.
	/// </summary>
	public MooClick indicator_on;
	public MooClick tilt_on;
	public MooClick tilt_off;
	public MooClick osplane_on;
	public MooClick osplane_off;
	public MooClick camButton;
	public MooSubText camText;
	public MooClick btn_topleft;
	public MooClick btn_topright;
	public MooClick btn_fire;

	// booleans
	public static bool upDown;
	/// <summary>
	/// True only while the matching input is held during the current frame. They are false whenever
	/// no level is playing, except the two rotation flags.
	/// </summary>
	public static bool downDown;
	public static bool leftDown;
	public static bool rightDown;
	public static bool throttleDown;
	public static bool brakeDown;
	public static bool rotLeftDown;
	public static bool rotRightDown;

	/// <summary>
	/// These are magnitudes with no sign, and the direction comes from the flags. Digital input
	/// gives 1 and an analogue stick gives the absolute axis value, capped at 1. Brake also sets
	/// throttleAmount, so it measures whichever pedal is pressed.
	/// </summary>
	public static float vertAmount = 0f;
	public static float horzAmount = 0f;
	public static float throttleAmount = 0f;
	
	/// <summary>
	/// In analogue mode this decides whether pushing the throttle stick sets throttleDown or
	/// brakeDown.
	/// </summary>
	public static bool gear_forwards = true;
	

	public static bool tilt_enabled = true;
	
	/// <summary>
	/// osPlaneAmount moves toward osPlaneTarg (0 or 1) in Update by deltaTime*0.5 of the remaining
	/// gap each frame. At 60 fps that closes about 0.83% of the gap per frame.
	/// </summary>
	public static float osPlaneAmount = 0f;
	public static float osPlaneTarg = 0f;
	public static bool osplane_enabled = true;
	

	
	// other non-static bits and bobs
	public GameObject controlDialogue;
	/// <summary>
	/// Index 0 is rear, 1 pilot, 2 right, 3 front and 4 left. timeSwitchedToPilot records when the
	/// index last went from 0 to 1.
	/// </summary>
	private static int camAngleIndex = 0;
	private static float timeSwitchedToPilot = -1;
	

	// set me up
	void Start() {
		// resetJoysticks, getThrottleAmount and launchButtonPushed read self without a null check,
		// so they need Start to have run. The tilt setting saved in PlayerPrefs is loaded here,
		// and the current static value is the fallback when no setting is stored.
		self = this;
		tilt_enabled = PlayerPrefs.GetInt("tilt_enabled", tilt_enabled ? 1 : 0) == 1;
	}


	/// <summary>
	/// This only forwards to hideControls in default mode.
	/// </summary>
	public static void hideBottomControls() {
		hideControls(true);
	}
	
	// toggle all the buttons and stuff that help you control the bike
	public static void hideControls(bool defaultMode = true) {
		// This turns off every control widget, including both halves of each toggle pair, but
		// leaves the two top rotation buttons alone. Default mode also hides the Instructor text
		// and the control dialogue.
		if(self != null) {
			self.btnUp.gameObject.SetActive(false);
			self.btnDown.gameObject.SetActive(false);
			self.btnLeft.gameObject.SetActive(false);
			self.btnRight.gameObject.SetActive(false);
			self.btnThrottle.gameObject.SetActive(false);
			self.btnBrake.gameObject.SetActive(false);
			self.joystick.gameObject.SetActive(false);
			self.throttleStick.gameObject.SetActive(false);
			self.angleStick.gameObject.SetActive(false);
			self.btnExit.gameObject.SetActive(false);
			self.btnRestart.gameObject.SetActive(false);

			self.indicator_off.gameObject.SetActive(false);
			self.indicator_on.gameObject.SetActive(false);
			self.tilt_on.gameObject.SetActive(false);
			self.tilt_off.gameObject.SetActive(false);
			self.osplane_on.gameObject.SetActive(false);
			self.osplane_off.gameObject.SetActive(false);
			self.camButton.gameObject.SetActive(false);
			self.btn_fire.gameObject.SetActive(false);
			if(defaultMode) {
				Instructor.hideAll(false);
				hideControlDialogue();
			}
		}
	}
	
	
	/// <summary>
	/// Both dialogue methods do nothing before Start has set self.
	/// </summary>
	public static void showControlDialogue() {
		if(self != null) {
			self.controlDialogue.SetActive(true);
		}
	}
	
	public static void hideControlDialogue() {
		if(self != null) {
			self.controlDialogue.SetActive(false);
		}
	}
	
	// toggle all the buttons and stuff that help you control the bike
	public static void showControls(bool defaultMode = true) {
		
		// Persistent.analogue chooses the two sticks or the six digital buttons. angleStick is
		// never switched on here.
		if(self != null) {
			if(Persistent.analogue) {
				self.joystick.gameObject.SetActive(true);
				self.throttleStick.gameObject.SetActive(true);
			} else {
				self.btnUp.gameObject.SetActive(true);
				self.btnDown.gameObject.SetActive(true);
				self.btnLeft.gameObject.SetActive(true);
				self.btnRight.gameObject.SetActive(true);
				self.btnThrottle.gameObject.SetActive(true);
				self.btnBrake.gameObject.SetActive(true);
			}
			self.btnExit.gameObject.SetActive(true);
			self.btnRestart.gameObject.SetActive(true);
			self.camButton.gameObject.SetActive(true);
			// The fire button shows only if the current level object exists and is a missile
			// level.
			if(DeleteTestStuff.current != null) {
				if(DeleteTestStuff.current.isMissile) {
					self.btn_fire.gameObject.SetActive(true);
				}
			}
		
			// Default mode resets the toggles. The camera goes back to index 0, the gear is set
			// forward and the tilt buttons are resynced with a message. Plane mode is switched off
			// and the plane blend is zeroed at once rather than eased down.
			if(defaultMode) {
				self.setCamText();
				setForward(true);
				setTilt (tilt_enabled, true);
				setOsPlane(false, true);
				
				osPlaneAmount = 0f;
				osPlaneTarg = 0f;
			} else {
				setTilt (tilt_enabled, false);
			}
			
		}
	}
	
	
	/// <summary>
	/// This maps inIndex onto a label and a camera orbit, with wrap-around through % 5. From pilot
	/// view, a press within 4 seconds of entering it goes to the right view, and a later press goes
	/// back to rear. Example: a press at t=10 selects pilot, a press at t=12 gives right, but a
	/// press at t=15 gives rear. While plane mode is on, the index is forced to 0.
	/// </summary>
	private void setCamText(int inIndex = 0) {
		if(camAngleIndex == 0 && inIndex == 1) {
			timeSwitchedToPilot = Time.time;
		} else if(camAngleIndex == 1 && inIndex == 2) {
			if(Time.time > timeSwitchedToPilot + 4) {
				inIndex = 0;
			}
		}
		if(ControlHandler.osplane_enabled) {
			camAngleIndex = 0;
			camText.text = "Camera:\n Locked!";
		} else {
			camAngleIndex = inIndex % 5;
			switch(camAngleIndex) {
			default: camText.text = "Camera:\nRear"; break;
			case 1: camText.text = "Camera:\nPilot"; break;
			case 2: camText.text = "Camera:\nRight"; break;
			case 3: camText.text = "Camera:\nFront"; break;
			case 4: camText.text = "Camera:\nLeft"; break;
			}
		}
		
		// orbitOffset is in degrees. Pilot view keeps offset 0 but sets doFixedCam, and both
		// statics are set before instantUpdate is called.
		switch(camAngleIndex) {
			default: CameraFollow2D.orbitOffset = 0; break;
			case 1: CameraFollow2D.orbitOffset = 0; break;
			case 2: CameraFollow2D.orbitOffset = 90; break;
			case 3: CameraFollow2D.orbitOffset = 180; break;
			case 4: CameraFollow2D.orbitOffset = 270; break;
		}
		CameraFollow2D.doFixedCam = (camAngleIndex == 1);
		CameraFollow2D.instantUpdate();
		
	}

	
	/// <summary>
	/// Update increments this once per frame, and nothing in this class reads it.
	/// </summary>
	public static int frameCount = 0;
	
	// update the control bits
	void Update () {
	
		// reset control booleans and floats
		upDown = false;
		// These are cleared first because every source below only ever sets flags to true, apart
		// from the analogue dead zone and Fire1.
		downDown = false;
		leftDown = false;
		rightDown = false;
		throttleDown = false;
		brakeDown = false;
		rotLeftDown = false;
		rotRightDown = false;
		
		vertAmount = 0f;
		horzAmount = 0f;
		throttleAmount = 0f;
		
		// Movement input is gathered only while a level is playing and the bike exists. The
		// rotation buttons and toggles further down are checked on every frame.
		if(LevelManager.playing && Motorcycle_Controller.self != null) {
			// editor only - toggle between high and low engine speed
			if(Persistent.inEditor) {
				// In the editor, T switches all three engine percentages between 4.4 and 0.74.
				// Being below the threshold picks the high setting.
				if(Input.GetKeyDown(KeyCode.T)) {
					if(Motorcycle_Controller.self.enginePercentCombined < 1.0248f) {
						Motorcycle_Controller.self.enginePercentAeroplane = 4.4f;
						Motorcycle_Controller.self.enginePercentHelicopter = 4.4f;
						Motorcycle_Controller.self.enginePercentCombined = 4.4f;
					} else {
						Motorcycle_Controller.self.enginePercentAeroplane = 0.74f;
						Motorcycle_Controller.self.enginePercentHelicopter = 0.74f;
						Motorcycle_Controller.self.enginePercentCombined = 0.74f;
					}
				}
			}
		
			// check for button presses
			if(!Persistent.analogue) {	// only if analogue mode turned off
				// mobile touch detection
				foreach (Touch t in Input.touches) {
					// Each touch is tested against all six buttons, so touches on different
					// buttons can hold several flags at once.
					if(btnUp.HitTest(t.position)) {
						upDown = true;
					} 
					if(btnDown.HitTest(t.position)) {
						downDown = true;
					} 
					if(btnLeft.HitTest(t.position)) {
						leftDown = true;
					} 
					if(btnRight.HitTest(t.position)) {
						rightDown = true;
					} 
					if(btnThrottle.HitTest(t.position)) {
						throttleDown = true;
					} 
					if(btnBrake.HitTest(t.position)) {
						brakeDown = true;
					} 
				}
			}
			
				
		
		
			// extra desktop keyboard control
			if(Input.GetKey(KeyCode.UpArrow) || Input.GetAxisRaw("Vertical") > 0) {
				// Keyboard and axis input is added on top of the touch result in both control
				// modes, so either source can hold a flag.
				upDown = true;
			}
			
			if(Input.GetKey(KeyCode.DownArrow) || Input.GetAxisRaw("Vertical") < 0) {
				downDown = true;
			}
			
			if(Input.GetKey(KeyCode.LeftArrow) || Input.GetAxisRaw("Horizontal") < 0) {
				leftDown = true;
			}
			
			if(Input.GetKey(KeyCode.RightArrow) || Input.GetAxisRaw("Horizontal") > 0) {
				rightDown = true;
			}
			
			if(Input.GetKey(KeyCode.Q)) {
				rotLeftDown = true;
			}
			
			if(Input.GetKey(KeyCode.E)) {
				rotRightDown = true;
			}
			
			// These three buttons work only off mobile, and they also move the throttle stick.
			// Fire1 runs last, so holding Fire2 and Fire1 together ends with throttle on and brake
			// off.
			if(!Persistent.isMobile() && Input.GetButton("Jump")) {
				throttleDown = true;
				throttleStick.pushup(false);
			}
			
			if(!Persistent.isMobile() && Input.GetButton("Fire2")) {
				brakeDown = true;
				throttleStick.reset();
			}
			
			if(!Persistent.isMobile() && Input.GetButton("Fire1")) {
				brakeDown = false;
				throttleDown = true;
				throttleStick.pushup(true);
			}
			
				
			// set amounts
			if(upDown || downDown) {
				vertAmount = 1;
			} 
			if(leftDown || rightDown) {
				horzAmount = 1;
			}
			if(throttleDown) {
				throttleAmount = 1;
			}
			if(brakeDown) {
				throttleAmount = 1;
			}
			
				
			
			if(Persistent.analogue) {
			
				// Stick axes beyond ±0.14 set the direction flags and the amounts. The 0.2 cut-off
				// below then clears anything smaller, so x=0.17 sets a flag at first and is zeroed
				// afterwards.
				float deadZone = 0.14f;
				if(joystick.pos.x < -deadZone) {
					leftDown = true;
				}
				if(joystick.pos.x > deadZone) {
					rightDown = true;
				}
				if(joystick.pos.y < -deadZone) {
					downDown = true;
				}
				if(joystick.pos.y > deadZone) {
					upDown = true;
				}
				
				
				
				
				if(joystick.pos.x < -deadZone) {
					horzAmount = Mathf.Abs(joystick.pos.x);
				}
				if(joystick.pos.x > deadZone) {
					horzAmount = Mathf.Abs(joystick.pos.x);
				}
				if(joystick.pos.y < -deadZone) {
					vertAmount = Mathf.Abs(joystick.pos.y);
				}
				if(joystick.pos.y > deadZone) {
					vertAmount = Mathf.Abs(joystick.pos.y);
				}
				
				// The throttle counts as pushed above y = -0.84. getThrottleAmount maps y=-0.84 to
				// 0.08 and y=0 to 0.5.
				if(throttleStick.pos.y > -0.84) {
					if(gear_forwards) {
						throttleDown = true;
					}
					if(!gear_forwards) {
						brakeDown = true;
					}
					throttleAmount = getThrottleAmount();
				}
				
				
				if(vertAmount > 1) {
					vertAmount = 1;
				}
				if(horzAmount > 1) {
					horzAmount = 1;
				}
				
				// deadzone stuff
				bool doDeadzone = true;
				if(doDeadzone) {
					// Any axis whose amount is below 0.2 loses both its flags and its amount.
					if(horzAmount < 0.2f) {
						leftDown = false;
						rightDown = false;
						horzAmount = 0;
					}
					
					if(vertAmount < 0.2f) {
						upDown = false;
						downDown = false;
						vertAmount = 0;
					}
				}
			}
		
		}
		
		// These two buttons are read even when no level is playing.
		if(btn_topleft.anyFingersOver()) {
			rotLeftDown = true;
		}
		if(btn_topright.anyFingersOver()) {
			rotRightDown = true;
		}
			
		// switches and stuff
		if(indicator_on != null && indicator_off != null) {
			// The click sound always plays. The gear changes only while a level is running and the
			// bike is on the ground, and when airborne the player is told so.
			if(indicator_on.clicked() || indicator_off.clicked()) {
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1f);
				if(safeToChangeGears()) {
					if(grounded()) {
						gear_forwards = !gear_forwards;
						setForward(gear_forwards);
					} else {
						Instructor.setText("Must be on land!");
					}
				} else {
					Debug.Log("not safe to change gears");
				}
			}
		}
		
		
		
		if(tilt_on != null && tilt_off != null) {
			if(tilt_on.clicked() || tilt_off.clicked()) {
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1f);
				setTilt (!tilt_enabled);
			} 
		}
		
		// The toast appears only on the first camera press ever, because a PlayerPrefs key
		// remembers it. Each press then advances the index by one through setCamText.
		if(camButton.clicked()) {
			if(PlayerPrefs.GetInt("camClicked", 0) == 0) {
				PlayerPrefs.SetInt("camClicked", 1);
				Persistent.Toast("Pilot cam activated!");
			}
			setCamText(camAngleIndex + 1);
		}
		
		if(osplane_on != null && osplane_off != null) {
			// && binds tighter than ||, so the R key toggles plane mode only in the editor.
			if(osplane_on.clicked() || osplane_off.clicked() || Persistent.inEditor &&  Input.GetKeyDown(KeyCode.R)) {
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1f);
				setOsPlane(!osplane_enabled);
			} 
			osPlaneAmount += (osPlaneTarg - osPlaneAmount) * Time.deltaTime * 0.5f;
		}
		
		// While a level runs and the bike is airborne, the gear is forced forward on every frame,
		// so reverse can only persist on the ground.
		if(LevelManager.currentLevelID > -1 && Motorcycle_Controller.goodToGo) {
			if(Motorcycle_Controller.self) {
				if(!Motorcycle_Controller.self.onGround) {
					setForward(true);
				}
			}
		}
		
		frameCount++;
	}

	
	/// <summary>
	/// Stores the F key state from the previous launchButtonPushed call, for edge detection.
	/// </summary>
	private static bool last_fDown = false;
	
	
	
	
	/// <summary>
	/// This dispatches named UI commands. The commands in the first block are ignored while
	/// Persistent.isPausedForHint is set, and "global_moregames" and "global_debug_3" always run.
	/// </summary>
	public static void buttonPressed(string inString) {

		if(!Persistent.isPausedForHint) {
			if(inString == "global_adtest") {
				AdHandler.showInterstitial(false);
			} 
			if(inString == "global_restart") {
				LevelManager.restartLevel();
			} 
			if(inString == "global_exit") {
				Moo_Intro.show();
			} 
			
			if(inString == "global_touch" || inString == "global_tap") {
				controlSchemeWasChosen = true;
				setTilt(false, true);
				// Touch plays with the sticks, tap with the buttons; the controls on screen switch at once.
				Persistent.analogue = inString == "global_touch";
				// The old scheme's widgets are hidden before showControls switches on the new set,
				// and the toggles are reset in default mode.
				hideControls(false);
				showControls();
				hideControlDialogue();
			}
			
			// Choosing tilt turns tilt on and keeps the current analogue or digital scheme.
			if(inString == "global_tilt") {
				controlSchemeWasChosen = true;
				setTilt(true, true);
				hideControlDialogue();
			}
		}
		
		if(inString == "global_moregames") {
			GoogleAnalytics.LogEvent("More Games Pushed. Gameplays:" + LevelManager.numPlays);
			Application.OpenURL(StaticBits.moreGamesURL);
		} 
		
		// The listener object is found by name and removed at once with DestroyImmediate, if it
		// exists.
		if(inString == "global_debug_3") {
			GameObject intLis = GameObject.Find("GoogleIABEventListener");
			if(intLis != null) {
				DestroyImmediate(intLis);
			}
		}
		
		
	}
	
	
	
	/// <summary>
	/// This zeroes the three sticks, the amounts, the plane blend and the movement flags. The
	/// rotation flags are left alone.
	/// </summary>
	public static void resetJoysticks() {
		if(self.throttleStick != null) {
			self.throttleStick.reset();
		}
		if(self.joystick != null) {
			self.joystick.reset();
		}
		if(self.angleStick != null) {
			self.angleStick.reset();
		}
		throttleAmount = 0f;
		horzAmount = 0f;
		vertAmount = 0f;
		osPlaneAmount = 0f;
		osPlaneTarg = 0f;
		
		throttleDown = false;
		brakeDown = false;
		upDown = false; downDown = false; leftDown = false; rightDown = false; 
		
	}
	
	/// <summary>
	/// Maps stick y from -1..1 onto 0..1 as (y+1)/2. For example, y=0.5 gives 0.75.
	/// </summary>
	public static float getThrottleAmount() {
		float amt = self.throttleStick.pos.y;
		amt++;
		amt *= 0.5f;
		amt = Mathf.Abs(amt);
		return amt;
	}
	
	
	public static void clearMe() {
		if(self != null) {
			hideControls();
		}
	}
	
	
	// update the booleans for toggle switches etc
	public static void update_switches() {
		// This resets the gear to forward, reapplies tilt with its message and turns plane mode
		// off.
		if(self != null) {
			setForward(true);
			setTilt(tilt_enabled, true);
			setOsPlane(false, true);
		}
	}
	
	
	// forwards/backwards motion
	public static void setForward(bool isForward = true) {
		if(self != null) {
			gear_forwards = isForward;
			// Only the indicator of the gear in use shows.
			self.indicator_on.gameObject.SetActive (isForward);
			self.indicator_off.gameObject.SetActive (!isForward);
		}
	}
	
	// forwards / backwards (aerial motion)
	public static void setOsPlane(bool isPlaneMode = false, bool defaultMode = true) {
		// Setting a target of 1 or 0 lets Update ease osPlaneAmount toward it. setCamText(0)
		// resets the camera, or shows it as locked while plane mode is on.
		if(self != null) {
			osplane_enabled = isPlaneMode;
			self.osplane_on.gameObject.SetActive (isPlaneMode);
			self.osplane_off.gameObject.SetActive (!isPlaneMode);
			if(isPlaneMode) {
				osPlaneTarg = 1;
				self.setCamText();
			}  else {
				osPlaneTarg = 0;
				self.setCamText();
			}
			if(Instructor.self != null) {
				// The message appears only when enabling, and only while Instructor.self.textCount
				// is -1.
				if(Instructor.self.textCount == -1 && isPlaneMode) {
					Instructor.setText("Aeroplane Mode " + TT.blue("Enabled"));
				}
			}
		}
	}
	
	// tilt controls
	public static void setTilt(bool isTilt = true, bool defaultMode = true) {
		if(self != null) {
			tilt_enabled = isTilt;
			// The setting is written and saved on every call, so it survives a restart.
			PlayerPrefs.SetInt("tilt_enabled", isTilt ? 1 : 0);
			PlayerPrefs.Save();
			self.tilt_on.gameObject.SetActive (isTilt);
			self.tilt_off.gameObject.SetActive (!isTilt);
			if(defaultMode) {
				if(Instructor.self != null) {
					if(Instructor.self.textCount == -1) {
						if(isTilt) {
							Instructor.setText("Tilt Controls " + TT.blue("Enabled"));
						} else {
							Instructor.setText("Tilt Controls " + TT.red("Disabled"));
						}
						
						
					}
				}
			}
			// These are applied on every call, whether tilt is turned on or off.
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			iPhoneSettings.screenCanDarken = false;
		}
	}
	
	
	
	
	
	
	
	/// <summary>
	/// True only while a level is loaded (ID above -1) and Motorcycle_Controller.goodToGo is set.
	/// </summary>
	private static bool safeToChangeGears() {
		return LevelManager.currentLevelID > -1 && Motorcycle_Controller.goodToGo;
	}
	
	/// <summary>
	/// This returns false when no level is running, before it reads onGround.
	/// </summary>
	private static bool grounded() {
		if(safeToChangeGears()) {
			return (Motorcycle_Controller.self.onGround);
		} else {
			return false;
		}
	}
	
	
	
	/// <summary>
	/// Returns true when F goes from up to down, when the joystick reports a shake, or when the
	/// fire button is touched while no finger is on the joystick. F counts only on its first frame,
	/// so this should be called once per frame.
	/// </summary>
	public static bool launchButtonPushed() {
		bool returnMe = false;
		
		bool new_fDown = Input.GetKey (KeyCode.F);
		if(new_fDown && !last_fDown) {
			returnMe = true;
		} 
		// This is stored before the early returns, so edge tracking stays correct even when shake
		// or touch ends the call.
		last_fDown = new_fDown;
		
		if(self.joystick.wasShaken) {
			
			return true;
		}
		
		if(self.btn_fire.anyFingersOver() && !self.joystick.fingerDown) {
			return true;
		}
		
		
		
		
		return returnMe;
	}
}
