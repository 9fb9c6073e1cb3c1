using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One instance per soldier in a rescue mission. The soldiers board while the vehicle stands on the
/// ground in the pickup area, and get off together at the drop zone.
/// </summary>
public class Game_Passenger : MonoBehaviour {
	// cleanup
	public static List<Game_Passenger> cleanupList = new List<Game_Passenger>();

	// game state
	public static int numBoarded = 0;
	private static bool hadValidDropoff = false;
	private bool boarded = false;

	void Start () {
		if (cleanupList.IndexOf(this) == -1) {
			cleanupList.Add(this);
		}
		transform.parent = null;
		MeshRadar.registerTarget(gameObject, false, false, false, true, false);
	}

	public static void cleanUp () {
		for (int i=0; i<cleanupList.Count; i++) {
			if (cleanupList[i] != null) {
				GameObject.Destroy(cleanupList[i].gameObject);
			}
		}
		cleanupList.Clear();
		numBoarded = 0;
		hadValidDropoff = false;
	}

	void FixedUpdate () {
		if (boarded || !Motorcycle_Controller.goodToGo) return;

		if (LevelScript.inPickupArea && Motorcycle_Controller.self.onGround) {
			boarded = true;
			numBoarded++;
			MeshRadar.removeTarget(gameObject);
			gameObject.SetActive(false);
			if (numBoarded == cleanupList.Count) {
				MeshRadar.registerTarget(DeleteTestStuff.current.droppoint, false, true, false, false, false);
			}
		}
	}

	/// <summary>
	/// Once everyone is aboard, sets them down at the drop zone and opens the landing.
	/// </summary>
	public static void attemptDrop () {
		if (hadValidDropoff || Instructor.isBusy) return;

		if (cleanupList.Count > 0 && numBoarded == cleanupList.Count) {
			hadValidDropoff = true;
			Vector3 spot = DeleteTestStuff.current.droppoint.transform.position;
			for (int i=0; i<cleanupList.Count; i++) {
				cleanupList[i].transform.position = spot + Vector3.right * 0.5f * i;
				cleanupList[i].gameObject.SetActive(true);
			}
			MeshRadar.removeTarget(DeleteTestStuff.current.droppoint);
			Game_Missile.showEnd();
		}
		else {
			Persistent.Toast("Pick up the soldiers first!");
		}
	}
}
