// Stand-in for the engine's services (UnityEngine): input set by the host, time, in-memory
// PlayerPrefs, Resources serving prefabs the host registers, the console, the screen, and the
// components that src/ uses. Nothing is drawn and no sound is played.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public enum KeyCode { Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, C, E, F, Q, R, T }

	public enum TouchPhase { Began, Stationary }

	/// <summary>A finger: Began on its first frame, Stationary after.</summary>
	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
		public Touch(Vector2 position) { this.position = position; phase = TouchPhase.Began; }
	}

	/// <summary>Set by the host: held keys, keys down this frame, buttons (Jump, Fire1, Fire2),
	/// touches and the device's acceleration. The mouse follows the first touch.</summary>
	public static class Input {
		public static HashSet<KeyCode> held = new HashSet<KeyCode>();
		public static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static HashSet<string> buttons = new HashSet<string>();
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;

		public static bool GetKey(KeyCode k) { return held.Contains(k) || down.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
		public static bool GetButton(string name) { return buttons.Contains(name); }
		public static float GetAxisRaw(string axis) {
			if (axis == "Horizontal") return (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
			if (axis == "Vertical") return (GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.DownArrow) ? 1 : 0);
			return 0;
		}
		public static bool GetMouseButton(int button) { return button == 0 && touches.Length > 0; }
		public static bool GetMouseButtonDown(int button) { return GetMouseButton(button) && touches[0].phase == TouchPhase.Began; }
		public static Vector3 mousePosition {
			get { return touches.Length > 0 ? new Vector3(touches[0].position.x, touches[0].position.y, 0) : Vector3.zero; }
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
		public static int frameCount;
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) {
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}
		public static void SetInt(string key, int value) { values[key] = value; }
		public static float GetFloat(string key, float defaultValue = 0) {
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void Save() { }
		public static void DeleteAll() { values.Clear(); }
	}

	public static class Resources {
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>The host's part: a prefab is taken out of the scene and served by name.</summary>
		public static void Register(string name, GameObject prefab) {
			markAsset(prefab);
			prefabs[name] = prefab;
		}
		static void markAsset(GameObject g) {
			g.isAsset = true;
			Engine.all.Remove(g);
			foreach (Transform child in g.transform.children) markAsset(child.gameObject);
		}
		public static Object Load(string name, Type type) {
			GameObject g;
			return prefabs.TryGetValue(name, out g) ? g : null;
		}
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Screen {
		public static int width = 1024;
		public static int height = 768;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class iPhoneSettings {
		public static bool screenCanDarken = true;
	}

	public static class Application {
		public static bool isEditor;
		public static bool isMobilePlatform { get { return false; } }
		/// <summary>Set by Quit; the host's loop ends on it.</summary>
		public static bool quitRequested;
		public static void Quit() { quitRequested = true; }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public static class RenderSettings {
		public static bool fog;
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Behaviour {
		/// <summary>A text's bounds are its widest line's character count times its characterSize;
		/// anything else is its object's box.</summary>
		public Bounds bounds {
			get {
				TextMesh text = GetComponent<TextMesh>();
				if (text == null) return new Bounds(transform.position, transform.lossyScale);
				int widest = 0;
				foreach (string line in text.text.Split('\n')) widest = Math.Max(widest, line.Length);
				return new Bounds(transform.position, new Vector3(widest * text.characterSize, text.characterSize, 0));
			}
		}
	}

	public class TextMesh : Component {
		public string text = string.Empty;
		public float characterSize = 1f;
	}

	/// <summary>Orthographic: orthographicSize world units from the centre to the top edge.</summary>
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }
		float unit { get { return orthographicSize / (Screen.height * 0.5f); } }
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			return transform.TransformPoint(new Vector3((p.x - Screen.width * 0.5f) * unit, (p.y - Screen.height * 0.5f) * unit, p.z));
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Vector3 local = transform.InverseTransformPoint(p);
			return new Vector3(local.x / unit + Screen.width * 0.5f, local.y / unit + Screen.height * 0.5f, local.z);
		}
	}

	public class GUITexture : Behaviour {
		public Rect pixelInset;
		public bool HitTest(Vector2 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing; keeps the clips it was asked to play, for a test to read.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public readonly List<AudioClip> played = new List<AudioClip>();
		public void Play() { played.Add(clip); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { played.Add(oneShot); }
	}

	public struct Particle {
		public Vector3 position;
		public float size;
	}

	public class ParticleEmitter : Behaviour {
		Particle[] live = new Particle[0];
		public float minEmission, maxEmission;
		public Vector3 worldVelocity;
		public Particle[] particles {
			get { return (Particle[])live.Clone(); }
			set { live = (Particle[])value.Clone(); }
		}
		public void Emit(int count) { Array.Resize(ref live, live.Length + count); }
	}

	public class ParticleAnimator : Component {
		public float sizeGrow;
	}

	public class ParticleRenderer : Behaviour { }
}
