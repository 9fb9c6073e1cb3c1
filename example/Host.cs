using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The host's frame loop, fed by commands, one a line (the README lists them). After each command
/// it answers with a status line.
/// </summary>
public static class Host {

	// fingers held by drag, by object name, in screen pixels
	static Dictionary<string, Vector2> fingers = new Dictionary<string, Vector2>();

	public static void frames (int inCount) {
		for (int i = 0; i < inCount && !Application.quitRequested; i++) {
			Engine.Frame();
		}
	}

	static float number (string inText) {
		return float.Parse(inText, CultureInfo.InvariantCulture);
	}

	// a point on the object, local x and y from -0.5 to 0.5, on the screen
	static bool point (string inName, float x, float y, out Vector2 outPoint) {
		outPoint = new Vector2();
		GameObject g = GameObject.Find(inName);
		if (g == null) {
			return false;
		}
		GUITexture t = g.GetComponent<GUITexture>();
		if (t != null) {
			outPoint = new Vector2(t.pixelInset.center.x + x * t.pixelInset.width, t.pixelInset.center.y + y * t.pixelInset.height);
		} else {
			Vector3 s = MooCam.self.camera.WorldToScreenPoint(g.transform.TransformPoint(new Vector3(x, y, 0)));
			outPoint = new Vector2(s.x, s.y);
		}
		return true;
	}

	static void touch (Vector2[] inExtra) {
		List<Touch> touches = new List<Touch>();
		foreach (Vector2 p in fingers.Values) {
			Touch t = new Touch(p);
			// a finger held from before stays down
			if (Array.Exists(Input.touches, o => o.position.x == p.x && o.position.y == p.y)) {
				t.phase = TouchPhase.Stationary;
			}
			touches.Add(t);
		}
		foreach (Vector2 p in inExtra) {
			touches.Add(new Touch(p));
		}
		Input.touches = touches.ToArray();
	}

	/// <summary>
	/// Runs one command and answers with the status line; null for a blank line or a comment.
	/// </summary>
	public static string run (string inLine) {
		string[] w = inLine.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) {
			return null;
		}
		Vector2 p;
		switch (w[0]) {
		case "frames":
			frames(int.Parse(w[1]));
			break;
		case "hold":
			for (int i = 1; i < w.Length; i++) {
				KeyCode key;
				if (Enum.TryParse(w[i], out key)) {
					Input.held.Add(key);
				} else {
					Input.buttons.Add(w[i]);
				}
			}
			break;
		case "release":
			Input.held.Clear();
			Input.buttons.Clear();
			fingers.Clear();
			touch(new Vector2[0]);
			break;
		case "press":
			Input.down.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			frames(1);
			break;
		case "tap":
			if (!point(w[1], 0, 0, out p)) {
				return "no object " + w[1];
			}
			// two frames, so that a fixed step always sees the finger
			touch(new Vector2[] { p });
			frames(2);
			touch(new Vector2[0]);
			break;
		case "drag":
			if (!point(w[1], number(w[2]), number(w[3]), out p)) {
				return "no object " + w[1];
			}
			fingers[w[1]] = p;
			touch(new Vector2[0]);
			break;
		case "tilt":
			Input.acceleration = new Vector3(number(w[1]), number(w[2]), number(w[3]));
			break;
		case "push":
			GameObject g = GameObject.Find(w[1]);
			if (g == null) {
				return "no object " + w[1];
			}
			g.transform.position += new Vector3(number(w[2]), number(w[3]), number(w[4]));
			break;
		case "editor":
			Application.isEditor = true;
			break;
		case "state":
			break;
		default:
			return "unknown command " + w[0];
		}
		return status();
	}

	static string line (string inText) {
		return inText.Replace("\n", " / ");
	}

	/// <summary>
	/// The menu on screen, toast, instructor text, level, play, vehicle and levelMax.
	/// </summary>
	public static string status () {
		string menu = "-";
		foreach (Transform t in MooManager.self.transform) {
			if (t.gameObject.activeSelf) {
				menu = t.name;
			}
		}
		string vehicle = "-";
		Motorcycle_Controller bike = Motorcycle_Controller.self;
		if (bike != null) {
			vehicle = bike.transform.position + " alt " + Motorcycle_Controller.altitude.ToString("0.00", CultureInfo.InvariantCulture) + (bike.onGround ? " on ground" : " airborne");
		}
		return "[" + menu + "] toast: " + line(Persistent.self.toastText.text) + " | instructor: " + line(Instructor.self.instructorText.text)
			+ " | level " + LevelManager.currentLevelID + (LevelManager.playing ? " playing" : "") + " | vehicle " + vehicle
			+ " | levelMax " + PlayerPrefs.GetInt("levelMax", 0);
	}
}
