/*
 * Runs a nudge mode in which the player must push objects away from where they started. A
 * non-inert object counts once it has moved more than its threshold. It then breaks apart, its
 * children turning into free physics bodies, and after the last one counts the exit opens. Inert
 * objects break apart the same way but do not count. The static fixedTick points the pickup
 * trigger at the nearest unmoved object, and cleanup destroys everything gathered in cleanupList,
 * including the detached children.
 */
using UnityEngine;
using System.Collections.Generic;


public class Game_Nudge : MonoBehaviour {
	// cleanup
	public static List<GameObject> cleanupList = new List<GameObject>();
	public static List<Game_Nudge> nudges = new List<Game_Nudge>();
	public static bool doneFinalNudge = false;
	
	// props
	public static int maxNudges {
		get {
			return nudges.Count;
		}
	}
	
	
	// differentiate first frame being in this mode of gameplay
	public static bool firstFrame = true;
	
	// game logic
	public static int numNudged = 0;
	public float m_moveDistance = 1f;
	
	public static void fixedTick () {
		if (DeleteTestStuff.current == null) return;
		if (!DeleteTestStuff.current.isNudge) return;
		if (Motorcycle_Controller.self == null) return;
		
		if (numNudged < maxNudges && !doneFinalNudge) {
			// The flag is set before the search, so this block runs only once between cleanups.
			doneFinalNudge = true;
			float bestDist = -1f;
			Game_Nudge bestNudge = null;
			foreach (Game_Nudge gn in nudges) {
				if (!gn.hasBeenMoved) {
					float myDist = (gn.transform.position - Motorcycle_Controller.self.transform.position).sqrMagnitude;
					if (bestDist == -1f || myDist < bestDist) {
						bestNudge = gn;
						bestDist = myDist;
					}
				}
			}
			
			if (Motorcycle_Controller.self != null && Motorcycle_Controller.self.magnetObject != null) {
				Motorcycle_Controller.self.wreckingBall.transform.parent = Motorcycle_Controller.self.gameObject.transform;
			}
			
			if (bestNudge != null) {
				// update pickup trigger to a valid location
				LevelScript.pickupTrigger.transform.position = bestNudge.transform.position;
			}
			else {
				Persistent.Toast("error getting next object...");
			}
		}
	}
	public static void cleanup() {
		firstFrame = true;
		for (int i=0; i<cleanupList.Count; i++) {
			if (cleanupList[i] != null) {
				GameObject.Destroy(cleanupList[i]);
			}
		}
		if (Motorcycle_Controller.self != null && Motorcycle_Controller.self.wreckingBall != null) {
			// Puts the wrecking ball back under the bike, since the last nudge lets go of it.
			Motorcycle_Controller.self.wreckingBall.transform.parent = Motorcycle_Controller.self.gameObject.transform;
		}
		cleanupList.Clear();
		nudges.Clear();
		numNudged = 0;
		doneFinalNudge = false;
	}
	private void Start () {
		cleanupList.Add(this.gameObject);
		
		startPoint = transform.position;
		// Inert objects are tracked for cleanup but left out of nudges, so they neither count
		// toward maxNudges nor appear on the radar.
		if (!inert) {
			nudges.Add(this);
			
			MeshRadar.registerTarget(gameObject, true, false, false, false, false);
		}
	}
	private Vector3	startPoint;
	private bool hasBeenMoved = false;
	public bool inert = false;
	
	private int fixedFrameCount = 0;
	private void FixedUpdate () {
		if (DeleteTestStuff.current == null) return;
		if (!DeleteTestStuff.current.isNudge) return;
		if (Motorcycle_Controller.self == null) return;
		
		if (firstFrame) {
			firstFrame = false;
			// firstFrame is static, so only the first FixedUpdate of any instance in a run warms
			// up the bike.
			Motorcycle_Controller.self.warmStart();
		}
		
		// Movement is ignored for the first 101 fixed updates of each object.
		if (fixedFrameCount > 100 && !hasBeenMoved) {
			// The threshold is compared with the squared distance: the default 1 means 1 unit, and
			// a value of 4 means 2 units.
			if ((startPoint - transform.position).sqrMagnitude > m_moveDistance) {
				MeshRadar.removeTarget(gameObject);
				
				hasBeenMoved = true;
				collider.material = Persistent.self.mat_notslippy;
				// Runs backwards because unparenting removes a child from the list, which would
				// skip entries in a forward loop.
				for (int i=transform.childCount-1; i>-1; i--) {
					Transform trans = transform.GetChild(i);
					trans.collider.enabled = true;
					trans.gameObject.AddComponent<Rigidbody>();
					Game_Nudge.cleanupList.Add(trans.gameObject);
					trans.parent = null;
				}
				
				if (!inert) {
					numNudged += 1;
					// Only the move that brings numNudged up to the full count opens the exit;
					// earlier ones just prompt for the next.
					if (numNudged == maxNudges) {
						// finished!
						MeshRadar.registerTarget(LevelScript.exitTrigger.gameObject, false, false, true, false, false);
						LevelScript.pickupTrigger.transform.position = LevelScript.exitTrigger.transform.position;
						LevelScript.exitTrigger.gameObject.SetActive(true);
						LevelScript.canLand = true;
						Motorcycle_Controller.doStopDangling();
						
						if (DeleteTestStuff.showTutorial) {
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
					else {
						Persistent.Toast("Get the next one!");
					}
				}
			}
		}
		
		fixedFrameCount++;
	}
}
