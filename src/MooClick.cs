using UnityEngine;

/// <summary>
/// A touch area. A finger, or the held mouse, is over it when its screen point, seen through the UI
/// camera, lands within ±0.5 of the object's centre in the object's own space.
/// </summary>
public class MooClick : MonoBehaviour {

	// the last point over it, in its own space
	public float lastXPos;
	public float lastYPos;

	private int lastOverFrame = -2;

	public bool anyFingersOver () {
		if (!gameObject.activeInHierarchy || MooCam.self == null) {
			return false;
		}
		bool over = false;
		foreach (Touch t in Input.touches) {
			over |= isOver(t.position);
		}
		if (Input.GetMouseButton(0)) {
			over |= isOver(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
		}
		return over;
	}

	bool isOver (Vector2 inPoint) {
		Vector3 world = MooCam.self.camera.ScreenToWorldPoint(new Vector3(inPoint.x, inPoint.y, 0));
		Vector3 local = transform.InverseTransformPoint(world);
		if (Mathf.Abs(local.x) <= 0.5f && Mathf.Abs(local.y) <= 0.5f) {
			lastXPos = local.x;
			lastYPos = local.y;
			return true;
		}
		return false;
	}

	/// <summary>
	/// True on the first frame a finger is over it.
	/// </summary>
	public bool clicked () {
		return anyFingersOver() && lastOverFrame < Time.frameCount - 1;
	}

	void LateUpdate () {
		if (anyFingersOver()) {
			lastOverFrame = Time.frameCount;
		}
	}
}
