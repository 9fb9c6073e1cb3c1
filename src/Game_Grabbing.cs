/*
 * Runs a transport mode in which the bike picks up target objects one at a time in list order and
 * carries them to a dropzone. A shared targetIndex picks the current target: picking one up
 * happens in FixedUpdate when the bike is close enough, and the held object follows the chain
 * there and in Update. drop() advances the index and arms a countdown. The static fixedTick then
 * counts that down to guide the player to the next target, or to the exit once none remain.
 * cleanUp destroys every registered object and resets all shared state for the next run.
 */
using UnityEngine;
using System.Collections.Generic;


public class Game_Grabbing : MonoBehaviour {
	// cleanup
	public static List<Game_Grabbing> cleanupList = new List<Game_Grabbing>();
	
	// game state
	public static Game_Grabbing currentGrabbable;
	public static int numLifted = 0;
	public static int numDropped = 0;
	/// <summary>
	/// Returns null once targetIndex runs past the list; after the last drop this is what sends
	/// drop() to the land-safely branch instead of the next-one branch.
	/// </summary>
	public static GameObject currentTarget {
		get {
			if (DeleteTestStuff.current != null && targetIndex < DeleteTestStuff.current.targetObjects.Count) {
				return DeleteTestStuff.current.targetObjects[targetIndex];
			}
			return null;
		}
	}
	/// <summary>
	/// False for every object while currentTarget is null.
	/// </summary>
	public bool isCurrent {
		get {
			return gameObject == currentTarget;
		}
	}
	
	// action timers
	private static int triggerTakeItMessage = -1;
	/// <summary>
	/// Each countdown is -1 when idle; fixedTick lowers it by one per call and acts on the call
	/// where it reaches -1, so a value of 180 fires on the 181st call.
	/// </summary>
	private static int triggerLandSafely = -1;
	private static int triggerNextOne = -1;
	
	// trigger system
	public GameObject targObject;
	private bool isDropping;
	public static int targetIndex = 0;
	/// <summary>
	/// Static and shared by all instances, so only one object ever does the first radar
	/// registration in FixedUpdate.
	/// </summary>
	private static bool didDelay = false;
	
	
	public static void clearCurrent(){
	}
	public void Start () {
		// The IndexOf check keeps a repeated Start from registering the object twice, which would
		// make cleanUp destroy it twice.
		if (cleanupList.IndexOf(this) == -1) {
			cleanupList.Add(this);
		}
		
		transform.parent = null;
	}
	
	private static bool firstFrame = true;
	public static void cleanUp () {
		currentGrabbable = null;
		for (int i=0; i<cleanupList.Count; i++) {
			if (cleanupList[i] != null) {
				GameObject.Destroy(cleanupList[i].gameObject);
			}
		}
		cleanupList.Clear();
		
		numLifted = 0;
		numDropped = 0;
		targetIndex = 0;
		didDelay = false;
		
		targetIndex = 0;
		triggerTakeItMessage = -1;
		triggerLandSafely = -1;
		triggerNextOne = -1;
		
		// Setting this back makes the next fixedTick hide the dropzone again before anything is
		// picked up.
		firstFrame = true;
	}
	
	public static void fixedTick () {
		if (DeleteTestStuff.current == null) return;
		if (!DeleteTestStuff.current.isTransport) return;
		if (Motorcycle_Controller.self == null) return;
		
		if(firstFrame) {
			firstFrame = false;
			DeleteTestStuff.current.droppoint.SetActive(false);
		}
		
		// trigger "take it" message and pin the next one
		if (triggerTakeItMessage > -1) {
			// Unlike the other two countdowns, this one keeps running while Instructor.isBusy, so
			// the message timing starts right at pickup.
			triggerTakeItMessage--;
			if (triggerTakeItMessage == -1) {
				DeleteTestStuff.current.droppoint.SetActive(true);
				if (DeleteTestStuff.showTutorial || DeleteTestStuff.forceShowDropzone) {
					CameraFollow2D.self.camLookTarget = DeleteTestStuff.current.cam_dropzone_looktarg.transform;
					CameraFollow2D.self.camPosTarget = DeleteTestStuff.current.cam_dropzone_targpos.transform;
					CameraFollow2D.instantUpdate();
					Instructor.flashTimed("Take it to the dropzone!", 104, string.Empty);
				}
				else {
					Persistent.Toast("Take it to the dropzone!");
				}
			}
		}
		
		// trigger land safely
		if (!Instructor.isBusy && triggerLandSafely > -1) {
			// The isBusy check pauses this countdown rather than resetting it, so a running
			// instructor message only delays the exit prompt.
			triggerLandSafely--;
			if (triggerLandSafely == -1) {
				LevelScript.canLand = true;
				LevelScript.exitTrigger.gameObject.SetActive(true);
				LevelScript.pickupTrigger.transform.position = LevelScript.exitTrigger.transform.position;
				DeleteTestStuff.current.droppoint.gameObject.SetActive(false);
				MeshRadar.registerTarget(LevelScript.exitTrigger, false, false, true, false, false);
				if (DeleteTestStuff.showTutorial || DeleteTestStuff.forceShowExit) {
					CameraFollow2D.self.camLookTarget = DeleteTestStuff.current.cam_exit_looktarg.transform;
					CameraFollow2D.self.camPosTarget = DeleteTestStuff.current.cam_exit_targpos.transform;
					CameraFollow2D.instantUpdate();
					Instructor.flashTimed("Now land safely!", 104, string.Empty);
				}
				else {
					Persistent.Toast("Now land safely!");
				}
			}
		}
		
		if (!Instructor.isBusy && triggerNextOne > -1) {
			triggerNextOne--;
			if (triggerNextOne == -1) {
				// Safe to dereference: drop() arms this timer only when currentTarget was non-null
				// right after targetIndex was advanced.
				MeshRadar.registerTarget(currentTarget.gameObject, true, false, false, false, false);
				LevelScript.pickupTrigger.transform.position = currentTarget.transform.position + Vector3.up*-2f;
				Persistent.Toast("Get the next one...");
			}
		}
	}
	
	// dropping
	public void drop () {
		// All three conditions must hold, so a call on an object that is not held or is not the
		// current target does nothing.
		if (currentGrabbable == this && !Instructor.isBusy && isCurrent) {
			// general
			currentGrabbable = null;
			Instructor.flashTimed(string.Empty, 180, string.Empty);
				CameraFollow2D.self.camLookTarget = DeleteTestStuff.current.cam_dropping_looktarg.transform;
				CameraFollow2D.self.camPosTarget = DeleteTestStuff.current.cam_dropping_targpos.transform;
			CameraFollow2D.instantUpdate();
			
			// logic
			numDropped++;
			targetIndex++;
			succesfullyDropped = true;
			MeshRadar.removeTarget(DeleteTestStuff.current.droppoint);
			// Parenting the object to the bike for the teleport carries it along with its offset
			// kept; it is then unparented so later bike motion no longer moves it.
			transform.parent = Motorcycle_Controller.self.transform;
			Motorcycle_Controller.self.transform.position = DeleteTestStuff.current.droppoint.transform.position;
			transform.parent = null;
			
			// handle physics
			if (targObject != null) {
				// With a targObject the rigidbody is removed so physics no longer fights the
				// Update animation that slides the object onto targObject.
				Destroy(rigidbody);
			}
			else {
				rigidbody.velocity = Vector3.zero;
				rigidbody.angularVelocity = Vector3.zero;
			}

			// success timers
			if (currentTarget != null) {
				// targetIndex was already raised, so with three targets the third drop sets it to
				// 3, currentTarget becomes null, and the else branch arms the landing prompt
				// instead.
				triggerNextOne = 3*60;
			}
			else {
				DeleteTestStuff.current.droppoint.gameObject.SetActive(false);
				triggerLandSafely = 3*60;
			}
			
			// animated drop
			isDropping = targObject != null;
		}
	}
	
	// fixed framerate updates
	public const float DangleHeight = 0.74f;
	private void FixedUpdate () {
		if (DeleteTestStuff.current == null) return;
		if (!DeleteTestStuff.current.isTransport) return;
		if (Motorcycle_Controller.self == null) return;
		
		if (!didDelay) {
			// frameCount is checked before it is raised, so registration happens on the seventh
			// FixedUpdate of the first target and only while no target has been dropped.
			if (frameCount > 5 && targetIndex == 0 && isCurrent) {
				didDelay = true;
				MeshRadar.registerTarget(gameObject, true, false, false, false, false);
			}
			frameCount++;
		}
		
		
		// check if we're close for pickup
		if (currentGrabbable == null && !Instructor.isBusy && !succesfullyDropped && isClose) {
			if (isCurrent) {
				// true grabbing
				currentGrabbable = this;
				numLifted += 1;
				
				// logic
				Persistent.Toast(string.Empty);
				MeshRadar.removeTarget(gameObject);
				MeshRadar.registerTarget(DeleteTestStuff.current.droppoint, false, true, false, false, false);
				LevelScript.pickupTrigger.transform.position = DeleteTestStuff.current.droppoint.transform.position + Vector3.up*-2f;
				instantRotation = true;
				instantPosition = true;
				transform.position += Vector3.up*0.2f;
				
				// messages
				if (numLifted == 1) {
					// Only the first pickup shows the delayed dropzone prompt; later pickups toast
					// at once.
					triggerTakeItMessage = 1*60;
				}
				else {
					Persistent.Toast("Connected!");
				}
			}
			else {
				Persistent.Toast("Wrong object!");
				drop();
			}
		}
		
		// attach to bike!
		if (currentGrabbable == this) {
			// figure the midpoint
			Vector3 mid = (Motorcycle_Controller.self.chainExtraA.transform.position + Motorcycle_Controller.self.chainExtraB.transform.position) * 0.5f;

			// floor adjust
			if (Motorcycle_Controller.altitude < 0.8f) {
				// Example: at altitude 0.5 the midpoint is raised by 0.3, so the object hangs as
				// if the bike were at 0.8.
				mid.y += 0.8f - Motorcycle_Controller.altitude;
			}
			
			// additional bias
			mid += Vector3.up*-0.24f;
			
			// position!
			if (instantPosition) {
				// The first attached step snaps into place and turns the body kinematic and a
				// trigger; after that MovePosition moves it smoothly each physics step.
				instantPosition = false;
				transform.position = mid;
				rigidbody.isKinematic = true;
				rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
				rigidbody.collider.isTrigger = true;
			} else {
				rigidbody.MovePosition(mid);
			}
		}
		
		// update pickup trigger to a valid location
		if (isCurrent && LevelScript.pickupTrigger != null) {
			if (currentGrabbable == this) {
				LevelScript.pickupTrigger.transform.position = DeleteTestStuff.current.droppoint.transform.position + Vector3.up*-2f;
			}
			else {
				// Keeps the pickup trigger 2 units under whatever is being sought: the dropzone
				// while carrying, otherwise this object where it lies.
				LevelScript.pickupTrigger.transform.position = transform.position + Vector3.up*-2f;
			}
		}
	}
	
	// per-frame updates
	private void Update () {
		if (currentGrabbable == this) {
			Vector3 diff = Motorcycle_Controller.self.chainExtraA.transform.position - Motorcycle_Controller.self.chainExtraB.transform.position;
			
			// Points the object's forward axis along the line from chainExtraB to chainExtraA.
			Quaternion newQuat = Quaternion.LookRotation(diff);
			if (instantRotation) {
				instantRotation = false;
				transform.rotation = newQuat;
			}
			else {
				// The blend factor is deltaTime×10, about 0.17 per frame at 60 fps, so the object
				// eases toward the chain direction instead of snapping.
				transform.rotation = Quaternion.Lerp(transform.rotation, newQuat, Time.deltaTime*10f);
			}
		}
		
		// animate drop
		if (isDropping) {
			// Set only with a targObject; without one drop keeps the rigidbody and nothing animates.
			var targetRotation = targObject.transform.rotation;
			transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime*10f);
			// Covers a deltaTime fraction of the remaining gap each frame, so it slows as it
			// closes in; it stops once within about 0.32 units (squared distance under 0.1).
			transform.position += (targObject.transform.position - transform.position)*Time.deltaTime;
			if ((transform.position - targObject.transform.position).sqrMagnitude < 0.1f) {
				// NOTE: the gameObject doesn't actually get disabled
				
				isDropping = false;
				Puff.makeCone(this.transform.position, Vector3.zero);
			}
		}
	}

	// internal properties
	private bool succesfullyDropped = false;
	private bool instantRotation = true;
	private bool instantPosition = true;
	private int frameCount = 0;
	
	// distance check
	public bool isClose {
		get {
			if (Motorcycle_Controller.self != null && Motorcycle_Controller.self.chainBottomA != null) {
				Vector3 bikeDiff = Motorcycle_Controller.self.transform.position - transform.position;
				float xzLockMaxDistance = 1.2f;
				float yLockMaxDistance = 1.8f;
				// An axis-aligned box around the bike's origin: ±1.2 on x and z, ±1.8 on y.
				// Example: an offset of (1.0, 1.5, -0.5) counts as close, (1.3, 0, 0) does not.
				if (Mathf.Abs(bikeDiff.x) < xzLockMaxDistance && Mathf.Abs(bikeDiff.z) < xzLockMaxDistance && Mathf.Abs(bikeDiff.y) < yLockMaxDistance) {
					return true;
				}
			}
			return false;
		}
	}
	
	void blahFunction () {
	}
}
