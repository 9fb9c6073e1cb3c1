// Stand-in for the engine's object model (UnityEngine): objects, components and the transform
// hierarchy, with only the members that src/ and the example use. Not a rebuilt engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal int id = ++lastId;
		static int lastId;
		string _name = string.Empty;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			if (dead(a) || dead(b)) return dead(a) && dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !dead(o); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		/// <summary>Destroys at the end of the frame.</summary>
		public static void Destroy(Object o) {
			if (!dead(o)) Engine.toDestroy.Add(o);
		}
		public static void DestroyImmediate(Object o) {
			if (!dead(o)) Engine.destroyNow(o);
		}
		/// <summary>Copies a GameObject with its children and components; see Engine.clone.</summary>
		public static Object Instantiate(Object original) {
			// Casts to GameObject, so passing a component or any other Object throws
			// InvalidCastException here. Unity's Instantiate accepts any Object and, for a
			// component, clones its GameObject and returns the matching component.
			return Engine.clone((GameObject)original);
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool isAsset;
		internal bool active = true;
		/// <summary>
		/// Any string is accepted here, while Unity throws when assigned a tag that is not defined
		/// in its tag list.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			attach(transform);
			Engine.all.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value) {
			active = value;
			if (value) Engine.wake();
		}

		internal void attach(Component c) {
			c.owner = this;
			components.Add(c);
			// Awake is only queued on Engine.toAwake here, while Unity's AddComponent runs Awake
			// before returning when the object is active.
			if (c is MonoBehaviour) Engine.toAwake.Add((MonoBehaviour)c);
		}
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			attach(c);
			return c;
		}
		public T GetComponent<T>() where T : class {
			foreach (Component c in components) {
				if (c is T) return c as T;
			}
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		/// <summary>The first active object of that name.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject g in Engine.all) {
				if (g.name == name && g.activeInHierarchy) return g;
			}
			return null;
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	/// <summary>Its callbacks (Awake, Start, FixedUpdate, Update, LateUpdate, OnTriggerEnter/Exit,
	/// OnPreRender/OnPostRender) are found by name and run by Engine.</summary>
	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform parentLink;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent {
			get { return parentLink; }
			set {
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (parentLink != null) parentLink.children.Remove(this);
				parentLink = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		public Vector3 position {
			get { return parentLink == null ? localPosition : parentLink.TransformPoint(localPosition); }
			set { localPosition = parentLink == null ? value : parentLink.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentLink == null ? localRotation : parentLink.rotation * localRotation; }
			set { localRotation = parentLink == null ? value : Quaternion.Inverse(parentLink.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		public Vector3 localEulerAngles {
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		public Vector3 lossyScale {
			get { return parentLink == null ? localScale : Vector3.Scale(parentLink.lossyScale, localScale); }
		}
		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 point) { rotation = Quaternion.LookRotation(point - position); }

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentLink == null ? inParent : parentLink.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 w) {
			Vector3 inParent = parentLink == null ? w : parentLink.InverseTransformPoint(w);
			Vector3 p = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type is ignored, so AddComponent adds no required components here, unlike Unity,
		/// which adds them automatically.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
