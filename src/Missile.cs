using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A pooled missile. It flies a curve to its target (straight ahead without one); on arrival it
/// takes its damage from the target's health and frees itself.
/// </summary>
public class Missile : MonoBehaviour {

	private static List<Missile> missiles = new List<Missile>();

	public float speed = 12f;
	public float damage = 5f;

	private Game_Missile target;
	private Bezier curve;
	private float duration;
	// share of the flight done, -1 while free
	private float progress = -1f;

	public void launch (Game_Missile inTarget) {
		if (!missiles.Contains(this)) {
			missiles.Add(this);
		}
		target = inTarget;
		Vector3 start = transform.position;
		Vector3 end = start + transform.forward * 20f;
		if (inTarget != null) {
			end = inTarget.transform.position;
		}
		float distance = (end - start).magnitude;
		curve = new Bezier(start, start + transform.forward * distance * 0.4f, end + Vector3.up * distance * 0.3f, end);
		duration = Mathf.Clamp(distance / speed, 0.2f, 10f);
		progress = 0f;
	}

	void FixedUpdate () {
		if (progress < 0f) return;

		progress = Mathf.Clamp(progress + Time.deltaTime / duration, 0f, 1f);
		Vector3 next = curve.pointAt(progress);
		if (next != transform.position) {
			transform.forward = next - transform.position;
		}
		transform.position = next;
		if (progress == 1f) {
			arrive();
		}
	}

	void arrive () {
		progress = -1f;
		gameObject.SetActive(false);
		Game_Missile.numPendingMissiles--;
		if (target != null) {
			target.health -= damage;
			if (TargetLocator.numTargsExploded() == TargetLocator.targets.Count) {
				Game_Missile.preShowEnd();
			}
		}
	}

	public static void cleanup () {
		foreach (Missile m in missiles) {
			if (m != null) {
				m.progress = -1f;
				m.gameObject.SetActive(false);
			}
		}
	}
}
