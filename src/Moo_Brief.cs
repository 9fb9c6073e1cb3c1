/*
 * Level briefing menu. popUp loads the brief for LevelManager.briefCache+1 through BriefReader,
 * hides the HUD and shows the early OK state. didPopUp sets the preview material's texture offset
 * from the brief's preview tile. safeFixedUpdate swaps to the final OK after a countdown, and
 * safeUpdate keeps the text and a large banner positioned. Any button other than back loads the
 * level.
 */
using UnityEngine;

public class Moo_Brief : MooMenu {
	
	public static bool shownOneBrief = false;
	
	public Material previewMaterial;
	public GameObject wrapText;
	
	public GameObject ok_done;
	public GameObject ok_pre;	

	/// <summary>
	/// In testing mode the menu is skipped and the level loads straight from the brief.
	/// </summary>
	public static void show() {
		if (Persistent.testing) {
			LevelManager.loadFromBrief();
		}
		else {
			MooManager.show("moo_brief");
		}
	}

	/// <summary>
	/// Fixed updates left before ok_done replaces ok_pre; -1 means idle.
	/// </summary>
	int sfu_count = -1;

	public override void popUp() {		
		sfu_count = 140;

		ok_pre.gameObject.SetActive(true);
		ok_done.gameObject.SetActive(false);

		MooHud.hideEverything(true);

		// BriefReader.self must be set from this object's component before values are loaded into
		// it.
		BriefReader.self = GetComponent<BriefReader>();
		BriefReader.setValuesForLevel(LevelManager.briefCache+1);
		BriefReader.self.gameObject.SetActive(true);


		if (shownOneBrief == false) {
			shownOneBrief = true;	
		}

		doneAd = false;

		base.popUp();	
	}

	public override void didPopUp () {
		base.didPopUp();

		if (BriefReader.self != null) {
			BriefReader.self.gameObject.SetActive(true);
		}
			
		// Odd tiles 1, 3 and 5 shift right by half; tiles 2 and 3 move up one third, and 4 and 5
		// two thirds. Tile 3 gives (0.5, 1/3), and any other value leaves (0, 0).
		float _uX = 0.0f;
		if (BriefReader.previewTile == "1" || BriefReader.previewTile == "3" || BriefReader.previewTile == "5") {
			_uX = 0.5f;
		}
		
		float _uY = 0.0f;
		if (BriefReader.previewTile == "2" || BriefReader.previewTile == "3") {
			_uY = 1.0f/3.0f;
		}
		if (BriefReader.previewTile == "4" || BriefReader.previewTile == "5") {
			_uY = 2.0f/3.0f;
		}
		
		previewMaterial.mainTextureOffset = new Vector2(_uX,_uY);
		
	}
	
	public override void buttonPressed(string inString) {
		base.buttonPressed(inString);
		
		if (inString == "back") {
			Moo_LevelSelectSimple.show();
			AdHandler.destroyAdvertAndPreload();
		}
		else {
			AdHandler.destroyAdvertAndPreload();
			AdHandler.showInterstitialIfReady();
			LevelManager.loadFromBrief();
		}
	}

	public override void safeFixedUpdate () {
		base.safeFixedUpdate();
	
		// Counts 140 down to -1; the swap happens once, on reaching -1, after which the counter
		// stays idle.
		if (sfu_count>-1) {
			sfu_count--;
			if (sfu_count == -1) {
				ok_pre.gameObject.SetActive(false);
				ok_done.gameObject.SetActive(true);
			}
		}

	}


	public override void safeUpdate () {
		fixPosition();

	}
		
	public void fixPosition() {
		float _targetWidth = MooCam.self.camera.pixelWidth;
		float _targetHeight = MooCam.self.camera.pixelHeight;
		// Width times 3/4 over height: a 1024x768 camera gives 1.0, so wrapText sits at x 0.05.
		float _aspect = (_targetWidth * 3.0f/4.0f)/_targetHeight;

		float _halfEdge = (_aspect * 0.5f);
		float _targetX = _halfEdge - (0.5f-0.05f);
		
		wrapText.transform.localPosition = new Vector3(_targetX,wrapText.transform.localPosition.y,wrapText.transform.localPosition.z);

		// Half of 55% of the width minus 162, clamped at 0: at width 1024 this is 281.6 - 162 =
		// 119.6.
		var _buttonEdge = _targetWidth * 0.55f;
		var _halfButtonEdge = (_buttonEdge * 0.5f);
		var _buttonPosition = _halfButtonEdge - 160 - 2;
		if (_buttonPosition<0) _buttonPosition = 0;

		// doneAd, reset in popUp, allows one banner call per showing, made only once the banner is
		// ready.
		if (!doneAd && AdHandler.bannerIsReady == true) {
			doneAd = true;
			AdHandler.showLargeBanner(_buttonPosition,true);
		}


	}

	bool doneAd = false;
}
