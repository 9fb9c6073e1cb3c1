using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The radar: an arrow over the vehicle that points at the nearest enabled target. It is hidden
/// while Persistent.debug_disable_arrows is set.
/// </summary>
public class MeshRadar : MonoBehaviour {

	class Target {
		public GameObject go;
		public bool enabled = true;
	}

	private static List<Target> targets = new List<Target>();

	public GameObject arrow;
	public float arrowHeight = 1.5f;

	static Target find (GameObject inObject) {
		return targets.Find(t => t.go == inObject);
	}

	/// <summary>
	/// The kinds say what the target is to the missions; the arrow treats all alike.
	/// </summary>
	public static void registerTarget (GameObject inObject, bool isPickup, bool isDropzone, bool isExit, bool isPassenger, bool isEnemy) {
		Target target = find(inObject);
		if (target == null) {
			target = new Target();
			target.go = inObject;
			targets.Add(target);
		}
		target.enabled = true;
	}

	public static void removeTarget (GameObject inObject) {
		targets.RemoveAll(t => t.go == inObject);
	}

	public static void enableTarget (GameObject inObject, bool inEnabled) {
		Target target = find(inObject);
		if (target != null) {
			target.enabled = inEnabled;
		}
	}

	public static void clearTargets () {
		targets.Clear();
	}

	void LateUpdate () {
		Target nearest = null;
		if (LevelManager.playing && Motorcycle_Controller.self != null && !Persistent.debug_disable_arrows) {
			Vector3 from = Motorcycle_Controller.self.transform.position;
			float best = 0f;
			foreach (Target target in targets) {
				if (!target.enabled || target.go == null) continue;
				float distance = (target.go.transform.position - from).sqrMagnitude;
				if (nearest == null || distance < best) {
					nearest = target;
					best = distance;
				}
			}
			arrow.transform.position = from + Vector3.up * arrowHeight;
		}
		arrow.SetActive(nearest != null);
		if (nearest != null) {
			arrow.transform.LookAt(nearest.go.transform);
		}
	}
}
