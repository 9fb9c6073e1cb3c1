using UnityEngine;

/// <summary>
/// Shows and hides the in-game controls and panel together.
/// </summary>
public class MooHud : MonoBehaviour {

	public static MooHud self;

	public GameObject ingamePanel;

	void Awake () {
		self = this;
	}

	public static void hideEverything (bool inDefaultMode) {
		ControlHandler.hideControls(inDefaultMode);
		hideIngamePanel();
	}

	/// <summary>
	/// Shows the controls and, until a control scheme is chosen, the dialogue that asks for one.
	/// </summary>
	public static void showGameStuff (bool inDefaultMode) {
		ControlHandler.showControls(inDefaultMode);
		if (!ControlHandler.controlSchemeWasChosen) {
			ControlHandler.showControlDialogue();
		}
	}

	public static void hideIngamePanel () {
		if (self != null) {
			self.ingamePanel.SetActive(false);
		}
	}
}
