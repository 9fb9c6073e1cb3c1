using UnityEngine;

/// <summary>
/// A named button on a MooClick. A click sends the object's name to ControlHandler when it starts
/// "global_", else to the nearest MooMenu above it.
/// </summary>
public class MooButton : MonoBehaviour {

	public bool hideIngamePanel = false;

	protected MooClick myClick;

	public virtual void Start () {
		myClick = GetComponent<MooClick>();
	}

	public virtual void Update () {
		if (myClick != null && myClick.clicked()) {
			performClick();
		}
	}

	public virtual void performClick () {
		if (name.StartsWith("global_")) {
			ControlHandler.buttonPressed(name);
			return;
		}
		for (Transform t = transform.parent; t != null; t = t.parent) {
			MooMenu menu = t.GetComponent<MooMenu>();
			if (menu != null) {
				menu.buttonPressed(name);
				return;
			}
		}
	}
}
