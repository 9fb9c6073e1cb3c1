using UnityEngine;

/// <summary>
/// A touch area. A finger, or the held mouse, is over it when its screen point, seen through the UI
/// camera, lands within ±0.5 of the object's centre in the object's own space.
/// </summary>
public class MooClick : MonoBehaviour {

	// the last point over it, in its own space
	public float lastXPos;
	public float lastYPos;

	public bool anyFingersOver () {
		return fingersOver(false);
	}

	/// <summary>
	/// True on the frame a finger comes down on it; a finger that stays, or one already down where
	/// it shows, is no click.
	/// </summary>
	public bool clicked () {
		return fingersOver(true);
	}

	bool fingersOver (bool inJustDown) {
		if (!gameObject.activeInHierarchy || MooCam.self == null) {
			return false;
		}
		bool over = false;
		foreach (Touch t in Input.touches) {
			over |= (!inJustDown || t.phase == TouchPhase.Began) && isOver(t.position);
		}
		if (inJustDown ? Input.GetMouseButtonDown(0) : Input.GetMouseButton(0)) {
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
}
