using UnityEngine;

/// <summary>
/// Base of the menu screens. MooManager shows one at a time by its object name; the screens hook in
/// through the safe* methods, popUp/didPopUp and buttonPressed.
/// </summary>
public class MooMenu : MonoBehaviour {

	void Start () {
		safeStart();
	}

	void Update () {
		safeUpdate();
	}

	void FixedUpdate () {
		safeFixedUpdate();
	}

	public virtual void safeStart () {
	}

	public virtual void safeUpdate () {
	}

	public virtual void safeFixedUpdate () {
	}

	/// <summary>
	/// Shows the menu, then calls didPopUp.
	/// </summary>
	public virtual void popUp () {
		gameObject.SetActive(true);
		didPopUp();
	}

	public virtual void didPopUp () {
	}

	/// <summary>
	/// Every button of a menu clicks; the screens add what the button does.
	/// </summary>
	public virtual void buttonPressed (string inString) {
		SoundHandler.playClip(SoundHandler.self.clip_button);
	}
}
