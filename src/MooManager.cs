using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the scene's menus (its children with a MooMenu) and the message box, and shows one menu at
/// a time by its object name. The box's "ok" button reports here.
/// </summary>
public class MooManager : MooMenu {

	public delegate void OKFunction();

	public static MooManager self;

	public GameObject messageBox;
	public MooSubText messageTitle;
	public MooSubText messageText;

	private List<MooMenu> menus = new List<MooMenu>();
	private OKFunction okFunction;

	void Awake () {
		self = this;
		foreach (Transform child in transform) {
			MooMenu menu = child.GetComponent<MooMenu>();
			if (menu != null) {
				menus.Add(menu);
			}
		}
	}

	public override void safeStart () {
		show("moo_intro");
	}

	public static void show (string inName) {
		self.showMenu(inName, true, string.Empty);
	}

	public static void hideAllMenus () {
		if (self != null) {
			foreach (MooMenu menu in self.menus) {
				menu.gameObject.SetActive(false);
			}
			self.messageBox.SetActive(false);
		}
	}

	/// <summary>
	/// Pops up the named menu, hiding the others first when inHideOthers is set. inReturnTo names the
	/// menu to come back to; only the shop, which these files do not hold, is opened with one. A name
	/// the scene lacks is logged and nothing changes.
	/// </summary>
	public void showMenu (string inName, bool inHideOthers, string inReturnTo) {
		MooMenu menu = menus.Find(m => m.name == inName);
		if (menu == null) {
			Debug.LogError("MooManager.showMenu(): the scene has no menu " + inName);
			return;
		}
		if (inHideOthers) {
			hideAllMenus();
		}
		menu.popUp();
	}

	/// <summary>
	/// Hides the menus and shows a box with both texts; its "ok" hides it and calls inFunction.
	/// </summary>
	public void messageBoxOK (string inTitle, string inText, OKFunction inFunction) {
		hideAllMenus();
		messageTitle.text = inTitle;
		messageText.text = inText;
		okFunction = inFunction;
		messageBox.SetActive(true);
	}

	public override void buttonPressed (string inString) {
		base.buttonPressed(inString);

		if (inString == "ok") {
			messageBox.SetActive(false);
			if (okFunction != null) {
				okFunction();
			}
		}
	}
}
