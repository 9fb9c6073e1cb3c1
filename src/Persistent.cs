using UnityEngine;

/// <summary>
/// Settings and HUD services that last the whole session.
/// </summary>
public class Persistent : MonoBehaviour {

	public static Persistent self;

	public PhysicMaterial mat_notslippy;
	public TextMesh toastText;

	public static bool analogue = true;
	public static bool testing = false;
	public static bool debug_enable_levels = false;
	public static bool debug_disable_arrows = false;
	public static bool shownRateScreen = false;

	public const int CRASH_REASON_CRASH = 0;
	public const int CRASH_REASON_TOOCLOSE = 1;
	public static int crash_reason = CRASH_REASON_CRASH;

	// true while an instructor flash holds the player
	public static bool isPausedForHint = false;

	// seconds left for the toast on show
	public static float toastTimer = 0f;

	public static bool inEditor {
		get {
			return Application.isEditor;
		}
	}

	public static bool isMobile () {
		return Application.isMobilePlatform;
	}

	void Awake () {
		self = this;
	}

	void Update () {
		if (toastTimer > 0f) {
			toastTimer -= Time.deltaTime;
			if (toastTimer <= 0f) {
				toastText.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Shows the text in the HUD line for about two seconds.
	/// </summary>
	public static void Toast (string inText) {
		self.toastText.text = inText;
		toastTimer = 2f;
	}

	/// <summary>
	/// Holds the player for a hint, or with no argument (as when a level is cleared) lets go.
	/// </summary>
	public static void doHintPause (bool inPause = false) {
		isPausedForHint = inPause;
	}

	/// <summary>
	/// Escape, the phone's back key, quits.
	/// </summary>
	public static void checkEscapeKeyForExitScreen () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}
	}
}
