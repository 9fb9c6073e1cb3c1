/*
 * Runs a magnet mode in which pins grouped by pileID are pulled onto the bike's magnetObject. Each
 * pin goes from idle to flying when the magnet comes near, and to stuck on contact, when it is
 * parented to the magnet. Once every registered pin is stuck the dropzone opens. attemptDrop
 * releases the pins there and sets a flag, and fixedTick reads that flag to reveal the exit after
 * the instructor is done. Meanwhile fixedTick keeps the pickup trigger on the nearest untouched
 * pin across all piles.
 */
using UnityEngine;
using System.Collections.Generic;


public class Game_Magnet : MonoBehaviour {
	// cleanup
	public static List<Game_Magnet> cleanupList = new List<Game_Magnet>();
	
	// game related
	public PinState currentState;
	public int pileID;
	private static bool collectedAll = false;
	
	// props
	public static int maxPins {
		get {
			// Counts every registered pin, so the dropzone opens only after all of them are stuck.
			return cleanupList.Count;
		}
	}
	public static int numLifted = 0;
	public static int highestPileID = 0;
	
	// cleanup subscription
	public static void clearCurrent(){
	}
	public void Start () {
		if (cleanupList.IndexOf(this) == -1) {
			cleanupList.Add(this);
		}
		
		transform.parent = null;
		
		// register piles
		if (pileID > highestPileID) {
			highestPileID = pileID;
		}
		MeshRadar.registerTarget(gameObject, true, false, false, false, false);
	}
	
	// cleanup logic
	public static bool firstFrame = false;
	public static void cleanUp () {
		firstFrame = true;
		for (int i=0; i<cleanupList.Count; i++) {
			if (cleanupList[i] != null) {
				GameObject.Destroy(cleanupList[i].gameObject);
			}
		}
		
		if (Motorcycle_Controller.self != null && Motorcycle_Controller.self.magnetObject != null) {
			// attemptDrop unparents the magnet, so it is put back under the bike here before the
			// next run.
			Motorcycle_Controller.self.magnetObject.transform.parent = Motorcycle_Controller.self.gameObject.transform;
		}
		
		cleanupList.Clear();
		numLifted = 0;
		highestPileID = 0;
		
		doShowMessageAfterCinematic = false;
		hadValidDropoff = false;
		collectedAll = false;
	}
	
	// fixed updates
	public static void fixedTick () {
		if (DeleteTestStuff.current == null) return;
		if (!DeleteTestStuff.current.isMagnet) return;
		if (Motorcycle_Controller.self == null) return;
		
		if(firstFrame) {
			firstFrame = false;
			DeleteTestStuff.current.droppoint.gameObject.SetActive(false);
		}
		
		// message after the dropoff part of the cinematic finishes
		if (!Instructor.isBusy && doShowMessageAfterCinematic) {
			doShowMessageAfterCinematic = false;
			if (DeleteTestStuff.showTutorial || DeleteTestStuff.forceShowExit) {
				Instructor.flashTimed("Make your way to the exit landing zone!", 104, string.Empty);
				CameraFollow2D.self.camLookTarget = LevelScript.exitTrigger.transform;
				CameraFollow2D.self.camPosTarget = DeleteTestStuff.current.cam_exit_targpos.transform;
				CameraFollow2D.instantUpdate();
			}
			else {
				Persistent.Toast("Now land safely!");
			}
			LevelScript.canLand = true;
			LevelScript.exitTrigger.gameObject.SetActive(true);
			LevelScript.pickupTrigger.transform.position = LevelScript.exitTrigger.transform.position;
			
			MeshRadar.removeTarget(DeleteTestStuff.current.droppoint);
			MeshRadar.registerTarget(LevelScript.exitTrigger.gameObject, false, false, true, false, false);
		}
		
		// targeting
		if (!collectedAll) {
			if (DeleteTestStuff.current != null && DeleteTestStuff.current.isMagnet) {
				int tempID = -1;
				// -1 marks that no pin has been measured yet, so the first pin found always wins.
				float distance = -1;
				Game_Magnet closestGM = null;
				
				// determine the correct mesh to target for each pile
				for (int i=0; i<=highestPileID; i++) {
					// Takes the first idle pin in each pile as that pile's candidate. Example: if
					// pile 0's candidate is 5 units away and pile 1's is 3, the trigger moves to
					// pile 1's pin.
					Game_Magnet currentPin = anyPinFromPile(i, false, true); // main pin defined as not-picked up
					if (currentPin != null) {
						float myDist = (currentPin.transform.position - Motorcycle_Controller.self.transform.position).magnitude;
						if (distance == -1 || myDist < distance) {
							tempID = i;
							distance = myDist;
							closestGM = currentPin;
						}
					}
				}
				
				// send the approved one to the trigger
				if (tempID != -1) {
					LevelScript.pickupTrigger.transform.position = closestGM.transform.position;
				}
				else {
				}
			}
		}
		
	}
	
	
	// collection logic
	public static Game_Magnet anyPinFromPile(int inPile, bool mustBePickedUp, bool mustBeUntouched) {
		// Returns the first match in registration order. mustBePickedUp wins over mustBeUntouched,
		// and with both false any pin of the pile is returned.
		foreach (Game_Magnet curr in cleanupList) {
			if (curr.pileID == inPile) {
				if (mustBePickedUp) {
					if (curr.currentState == PinState.stuck) {
						return curr;
					}
				}
				else if (mustBeUntouched) {
					if (curr.currentState == PinState.idle) {
						return curr;
					}
				}
				else {
					return curr;
				}
			}
		}
		return null;
	}
	
	
	public enum PinState {
		idle,
		flying,
		stuck,
	}
	private void FixedUpdate () {
		if (DeleteTestStuff.current == null) return;
		if (!DeleteTestStuff.current.isMagnet) return;
		if (Motorcycle_Controller.self == null) return;
		
		if (currentState == PinState.idle) {
			Vector3 myDiff = Motorcycle_Controller.self.magnetObject.transform.position - transform.position;
			bool close = myDiff.magnitude < 1.2481632;
			if (close) {
				MeshRadar.removeTarget(gameObject);
				currentState = PinState.flying;
			}
		}
		
		if (currentState == PinState.flying) {
			Vector3 myDiff = Motorcycle_Controller.self.magnetObject.transform.position - transform.position;
			// Velocity is proportional to the gap, 20 units/s per unit of distance, so the pin
			// closes in fast and slows near the magnet.
			rigidbody.velocity = myDiff*20f;
			
			if (myDiff.magnitude < 0.1f) {
				currentState = PinState.stuck;
				Destroy(rigidbody);
				collider.enabled = false;
				// With its rigidbody gone and collider off, the pin just rides along as a child of
				// the magnet.
				transform.parent = Motorcycle_Controller.self.magnetObject.transform;
				
				numLifted += 1;
				// Compares with the total pin count, so this branch runs only on the last pin to
				// stick.
				if (numLifted == maxPins) {
					MeshRadar.registerTarget(DeleteTestStuff.current.droppoint, false, true, false, false, false);
					LevelScript.pickupTrigger.transform.position = DeleteTestStuff.current.droppoint.transform.position;
					DeleteTestStuff.current.droppoint.gameObject.SetActive(true);
					if (DeleteTestStuff.showTutorial || DeleteTestStuff.current.doForceShowDropzone) {
						CameraFollow2D.self.camLookTarget = DeleteTestStuff.current.droppoint.transform;
						CameraFollow2D.self.camPosTarget = DeleteTestStuff.current.cam_dropzone_targpos.transform;
						CameraFollow2D.instantUpdate();
						Instructor.flashTimed("Get to the drop zone!", 104, string.Empty);
					}
					else {
						Persistent.Toast("Get to the dropzone!");
					}
					collectedAll = true;
				}
			}
		}
	}
	
	// dropoff zone logic
	public static void attemptDrop () {
		if (!Instructor.isBusy) {
			// hadValidDropoff lets the release happen once per run. Each pin gets its collider
			// back, is unparented and gets a fresh Rigidbody so it falls at the drop point.
			if (!hadValidDropoff && numLifted == maxPins) {
				hadValidDropoff = true;
				DeleteTestStuff.current.droppoint.transform.gameObject.SetActive(false);
					CameraFollow2D.self.camLookTarget = DeleteTestStuff.current.cam_dropping_looktarg.transform;
					CameraFollow2D.self.camPosTarget = DeleteTestStuff.current.cam_dropping_targpos.transform;
				CameraFollow2D.instantUpdate();
				Instructor.flashTimed(string.Empty, 90, string.Empty);
				doShowMessageAfterCinematic = true;
				Motorcycle_Controller.self.gameObject.transform.position = DeleteTestStuff.current.droppoint.transform.position;
				Motorcycle_Controller.doStopDangling();
				foreach(Game_Magnet curr in cleanupList) {
					curr.collider.enabled = true;
					curr.transform.parent = null;
					curr.gameObject.AddComponent<Rigidbody>();
				}
				Motorcycle_Controller.self.magnetObject.transform.parent = null;
			}
			else if (!collectedAll) {
				// Pins are not all stuck yet. After a valid drop collectedAll is true, so the
				// empty branch below makes later calls do nothing.
				Persistent.Toast("Collect everything first!");
			}
			else {
			}
		}
	}
	public static bool hadValidDropoff = false;
	public static bool doShowMessageAfterCinematic = false;
}
