/*
 * Runs a missile mode. While the level is in a valid state, the static fixedTick shows the target
 * display, handles fire input and gives a one-time tutorial hint near the airport midpoint. It
 * also counts down an end timer that opens the exit. Instances are the targets: Start registers
 * each with TargetLocator, and setting health to zero or below triggers a single explosion and
 * hides the target. cleanup resets the shared static state between runs.
 */
using UnityEngine;

public class Game_Missile : MonoBehaviour {
	
	// game state
	private static int missileTimer = -1;
	public static int numPendingMissiles = 0;

	// explosion timing
	private static bool last_closeEnough = false;
	private static int endTimer = -1;
	
	public static void cleanup () {
		numPendingMissiles = 0;
		missileTimer = -1;
		
		last_closeEnough = false;
		shownFireHint = false;
		
		hiddenStuff = false;
		
		endTimer = -1;
	}
	public static void fixedTick () {
		if (DeleteTestStuff.current == null) return;
		if (!DeleteTestStuff.current.isMissile) return;
		if (Motorcycle_Controller.self == null) return;
		
		if (LevelScript.validState()){
			if(endTimer > -1){
				endTimer--;
				if(endTimer == -1){
					showEnd();
				}
			}
			
			// hide points
			if (!hiddenStuff) {
				hiddenStuff = true;
				LevelScript.exitTrigger.SetActive(false);
			}
			
			TargetDisplay.showTargets(Motorcycle_Controller.self.gameObject, Motorcycle_Controller.self.transform.forward, Motorcycle_Controller.self.transform.up*-1f);
			
			checkMissile();
			// show cross hairs?
			if (!shownFireHint) {
				if (TargetLocator.numTargsExploded() == 0) {
					bool closeEnough = (Motorcycle_Controller.self.transform.position - AirportManager.currentMidPoint.transform.position).magnitude < 14f;
					// last_closeEnough catches the moment of crossing inside 14 units, so the bike
					// is turned and the hint is shown on entry only, not on every tick spent
					// nearby.
					if (closeEnough && !last_closeEnough) {
						Motorcycle_Controller.self.transform.LookAt(AirportManager.currentMidPoint.transform);
						if (DeleteTestStuff.showTutorial) {
							Instructor.flashTimed("Shake or tap to fire!", 60, string.Empty);
							ControlHandler.self.throttleStick.pushup(true);
						}
						shownFireHint = true;
					}
					last_closeEnough = closeEnough;
				}
			}
		}
	}
	// tutorial
	private static bool hiddenStuff = false;
	private static bool shownFireHint = false;
	private static void checkMissile () {
		// timer
		if (missileTimer > -1) {
			// The timer drops before input is read. After firing sets it to 40, the next launch is
			// accepted on the 41st following tick.
			missileTimer--;
		}
		
		if (ControlHandler.launchButtonPushed()) {
			if (missileTimer == -1) {
				// A new pair fires only when numPendingMissiles is zero, so the two-missile volley
				// cannot overlap a volley still in flight.
				if (numPendingMissiles == 0) {
					// The signs 1 and -1 put the two missiles on opposite sides of the bike.
					fireMissile(1f);
					fireMissile(-1f);
				}
				else if (!Instructor.isBusy) {
					Persistent.Toast("Wait ...");
				}
			}
			else if (!Instructor.isBusy) {
				Persistent.Toast("Reloading...");
			}
		}
		
	}
	private static void fireMissile (float inSign) {
		if (Motorcycle_Controller.altitude < 0.24816f) {
			Persistent.Toast("Too low!");
		}
		else {
			missileTimer = 40;
			GameObject missileGO = PoolManager.make("missile");
			Missile script = missileGO.GetComponent<Missile>();
			// Spawn point is 0.24 units to the side, 0.24 below and 0.24 ahead of the bike, facing
			// its forward direction.
			script.transform.position = Motorcycle_Controller.self.transform.position + Motorcycle_Controller.self.transform.right * inSign * 0.24f + Motorcycle_Controller.self.transform.up * -0.24f + Motorcycle_Controller.self.transform.forward * 0.24f;
			script.transform.forward = Motorcycle_Controller.self.transform.forward;
			script.gameObject.SetActive(true);
			script.launch(TargetDisplay.lastValidMissileTarget);
			
			numPendingMissiles += 1;
		}
	}
	
	// down the line
	public bool bombed = false;
	
	
	// ending
	public static void preShowEnd () {
		if (endTimer == -1) {
			// Arms the countdown only when it is idle, so repeated calls do not push the ending
			// back; showEnd runs on the 45th fixedTick after arming.
			endTimer = 44; // frames
		}
	}
	public static void showEnd () {
		LevelScript.canLand = true;
		LevelScript.exitTrigger.gameObject.SetActive(true);
		LevelScript.pickupTrigger.transform.position = LevelScript.exitTrigger.transform.position;
		MeshRadar.registerTarget(LevelScript.exitTrigger, false, false, true, false, false);
		
		if (DeleteTestStuff.showTutorial || DeleteTestStuff.forceShowExit) {
			CameraFollow2D.self.camLookTarget = DeleteTestStuff.current.cam_exit_looktarg.transform;
			CameraFollow2D.self.camPosTarget = DeleteTestStuff.current.cam_exit_targpos.transform;
			CameraFollow2D.instantUpdate();
			Persistent.Toast(string.Empty);
			Instructor.flashTimed("Now land safely!", 104, string.Empty);
		}
		else {
			Persistent.Toast("Now land safely!");
		}
	}
	
	
	// health!
	public float startHealth = 10f;
	private float _health;
	public float health {
		get {
			return _health;
		}
		set {
			_health = value;
			if (_health <= 0f) {
				// bombed makes the explosion, radar removal and hiding happen once, even if health
				// is set at or below zero again.
				if (!bombed) {
					MissileHandler.fireAt(transform.position);
					MeshRadar.removeTarget(gameObject);
					renderer.enabled = false;
					collider.isTrigger = true;
				}
				bombed = true;
			}
		}
	}
	private void Start () {
		TargetLocator.registerTarget(this);
		
		bombed = false;
		_health = startHealth;
	}
	
	/// <summary>
	/// Resets health and the bombed flag; radar removal is skipped if the component or its object
	/// has already been destroyed.
	/// </summary>
	public void cleanup_self () {
		bombed = false;
		_health = startHealth;
		if (this != null && gameObject != null) {
			MeshRadar.removeTarget(gameObject);
		}
	}

}
