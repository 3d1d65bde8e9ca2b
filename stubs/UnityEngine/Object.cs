// Stand-in for Unity's scene graph (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): a plain replacement for the engine, with only the members that the
// project and its example call. A parent change keeps local values, not the world position.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		internal string objName;
		internal bool destroyed;

		public virtual string name { get { return objName; } set { objName = value; } }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Like Unity, a destroyed object compares equal to null and tests false.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return a ? ReferenceEquals(a, b) : !b; }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject can be copied here, since passing a component throws
		/// InvalidCastException; Unity's Instantiate also clones a component together with its
		/// GameObject and returns the copied component.
		/// </summary>
		public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }
		public static void Destroy(Object obj, float t = 0) { Engine.Destroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0) { Engine.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target) {
			var t = (target as GameObject ?? ((Component)target).gameObject).transform;
			while (t.parent) t = t.parent;
			t.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type) {
			return Engine.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, asset, keep;
		readonly Transform trans = new Transform();

		public GameObject(string name) {
			objName = name;
			Attach(trans);
			Engine.scene.Add(this);
		}

		public Transform transform { get { return trans; } }
		public bool activeInHierarchy { get { return activeSelf && (trans.parent is null || trans.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public void SetActive(bool value) {
			activeSelf = value;
			Engine.Wake(this);
		}

		public void SetActiveRecursively(bool state) {
			foreach (var t in trans.All()) t.gameObject.activeSelf = state;
			Engine.Wake(this);
		}

		public T AddComponent<T>() where T : Component {
			var c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			Engine.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

		// Calls every MonoBehaviour method of that name, private ones too; one without parameters
		// is called without the value.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (var c in components.OfType<MonoBehaviour>().ToList()) {
				var m = Engine.Method(c.GetType(), methodName, value);
				if (m == null) continue;
				received = true;
				Engine.Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active object by name, or by path; "/Name" only among roots.
		public static GameObject Find(string name) {
			bool root = name.StartsWith("/");
			var parts = name.TrimStart('/').Split('/', 2);
			foreach (var g in Engine.scene.ToList()) {
				if (g.name != parts[0] || (root && g.trans.parent)) continue;
				var t = parts.Length > 1 ? g.trans.Find(parts[1]) : g.trans;
				if (t && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object {
		internal bool awoken, started, live;

		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) { Debug.Log(message); }
		/// <summary>
		/// Returns nothing in this stub, while Unity's StartCoroutine returns a Coroutine that can
		/// be yielded on or stopped.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) { Engine.StartCoroutine(this, routine); }
	}

	public class Transform : Component, IEnumerable {
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentT; }
			set {
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		// Finds a descendant by path, inactive ones included.
		public Transform Find(string path) {
			Transform t = this;
			foreach (var n in path.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == n)) is null) return null;
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		/// <summary>
		/// This property can only be read in this stub, while Unity's Transform.position also has a
		/// setter that moves the object to a world position.
		/// </summary>
		public Vector3 position {
			get {
				var p = localPosition;
				for (var t = parentT; t is not null; t = t.parentT)
					p = t.localPosition + t.localRotation * Vector3.Scale(t.localScale, p);
				return p;
			}
		}

		// Walks the live child list by index, as Unity does: a child detached inside the loop
		// skips the one after it, and a child added is visited at the end.
		public IEnumerator GetEnumerator() {
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		internal IEnumerable<Transform> All() {
			yield return this;
			foreach (var c in children.ToList())
				foreach (var d in c.All()) yield return d;
		}
	}
}
