using UnityEngine;

/// <summary>
/// The camera that sees the menus and the HUD.
/// </summary>
public class MooCam : MonoBehaviour {

	public static MooCam self;

	void Awake () {
		self = this;
	}
}
