using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from the scene as the example builds it, with the game's statics as they were
/// at start, and plays it through the example's commands.
/// </summary>
public class Game {

	static Dictionary<FieldInfo, object> initial;

	public Game () {
		PlayerPrefs.DeleteAll();
		start();
	}

	/// <summary>
	/// A fresh start of the game; what PlayerPrefs saved stays.
	/// </summary>
	protected static void start () {
		resetStatics();
		Engine.Reset();
		AdHandler.interstitialsAsked = 0;
		Scene.build();
		frames(30);
	}

	static void resetStatics () {
		if (initial == null) {
			initial = new Dictionary<FieldInfo, object>();
			foreach (Assembly a in new Assembly[] { typeof(LevelManager).Assembly, typeof(Scene).Assembly }) {
				foreach (Type t in a.GetTypes()) {
					if (t.ContainsGenericParameters) continue;
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
						if (!f.IsLiteral && !f.IsInitOnly) initial[f] = f.GetValue(null);
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> pair in initial) {
			if (pair.Value is IList) ((IList)pair.Value).Clear();
			else if (pair.Value is IDictionary) ((IDictionary)pair.Value).Clear();
			else pair.Key.SetValue(null, pair.Value);
		}
	}

	protected static string run (string command) {
		return Host.run(command);
	}

	protected static void frames (int count) {
		Host.frames(count);
	}

	protected static string menu {
		get { return Host.status().Split(']')[0].TrimStart('['); }
	}

	protected static GameObject find (string name) {
		return GameObject.Find(name);
	}

	protected static string toast {
		get { return Persistent.self.toastText.text; }
	}

	protected static string instructor {
		get { return Instructor.self.instructorText.text; }
	}

	protected static Transform vehicle {
		get { return Motorcycle_Controller.self.transform; }
	}

	protected static void load (int id, int levelMax = 0) {
		PlayerPrefs.SetInt("levelMax", levelMax);
		run("tap play");
		frames(30);
		run("tap level_" + (id + 1));
		frames(180);
		run("tap ok");
		frames(5);
		Assert.True(LevelManager.playing);
	}

	/// <summary>
	/// From the intro, as a player: the level list, the level's button, the brief's ok once it
	/// shows, then the touch scheme in the control dialogue once the intro has let go.
	/// </summary>
	protected static void play (int id, int levelMax = 0) {
		load(id, levelMax);
		while (Persistent.isPausedForHint) frames(1);
		run("tap global_touch");
		frames(2);
	}

	/// <summary>
	/// Flies with the keys to above the point at the height: turn with the arrows, then ahead. It
	/// stops where an instructor flash holds the vehicle.
	/// </summary>
	protected static void flyTo (float x, float z, float height = 1.5f) {
		for (int i = 0; i < 3000 && LevelManager.playing; i++) {
			Vector3 to = new Vector3(x, 0, z) - vehicle.position;
			to.y = 0;
			Input.held.Clear();
			Input.buttons.Clear();
			Input.buttons.Add(vehicle.position.y < height ? "Jump" : "Fire1");
			if (to.magnitude < 0.3f || Persistent.isPausedForHint) break;
			float turn = Bezier.fixAngle(Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg - vehicle.eulerAngles.y);
			Input.held.Add(turn > 5f ? KeyCode.RightArrow : (turn < -5f ? KeyCode.LeftArrow : KeyCode.UpArrow));
			frames(1);
		}
		run("release");
	}

	protected static void land () {
		run("hold Fire2");
		for (int i = 0; i < 600 && LevelManager.playing && !Motorcycle_Controller.self.onGround; i++) frames(1);
		frames(2);
		run("release");
	}
}
