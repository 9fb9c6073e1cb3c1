using UnityEngine;

/// <summary>
/// The instructor's line on the HUD. A timed flash holds the player until it runs out, then hands
/// the camera back to the vehicle; plain text shows for a moment and holds nobody.
/// </summary>
public class Instructor : MonoBehaviour {

	public static Instructor self;

	public static bool isBusy = false;
	public static bool isFlashing = false;

	public TextMesh instructorText;

	// fixed steps left for the text on show, -1 while nothing is shown
	public int textCount = -1;

	const int TEXT_STEPS = 100;

	void Awake () {
		self = this;
	}

	void FixedUpdate () {
		if (textCount > -1) {
			textCount--;
			if (textCount == -1) {
				hideAll(isFlashing);
			}
		}
	}

	/// <summary>
	/// Shows the text (and text2 below it) for inTicks fixed steps, holding the player meanwhile.
	/// </summary>
	public static void flashTimed (string inText, int inTicks, string inText2) {
		show(inText2 == string.Empty ? inText : inText + "\n" + inText2, inTicks);
		isBusy = true;
		isFlashing = true;
		Persistent.doHintPause(true);
	}

	public static void flash (string inText) {
		setText(inText);
	}

	public static void setText (string inText) {
		show(inText, TEXT_STEPS);
	}

	static void show (string inText, int inSteps) {
		self.instructorText.text = inText;
		self.textCount = inSteps;
	}

	/// <summary>
	/// Clears the text at once and ends any flash; with inRestoreCamera the camera goes back to the
	/// vehicle.
	/// </summary>
	public static void hideAll (bool inRestoreCamera) {
		isBusy = false;
		isFlashing = false;
		Persistent.doHintPause();
		if (self != null) {
			self.instructorText.text = string.Empty;
			self.textCount = -1;
		}
		if (inRestoreCamera && Motorcycle_Controller.self != null) {
			Motorcycle_Controller.self.aimCamera();
		}
	}
}
