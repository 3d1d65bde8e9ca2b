// Stand-in for the Unity engine's player loop: the host side that the example drives. Not a Unity
// API. It holds the scene, runs frames (Awake, OnEnable, Start, Update, coroutines, animations,
// delayed destroys, level loads), copies objects for Instantiate and calls script methods by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		class Routine {
			public MonoBehaviour owner;
			public IEnumerator it;
			public int frame;
			public double until;
			public AsyncOperation op;
		}

		public static readonly List<GameObject> scene = new List<GameObject>();
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static bool quit;
		public static float deltaTime = 1f / 30;
		internal static double now;
		static int frame;
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
		internal static string loadingLevel;
		internal static AsyncOperation loading;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static void Reset() {
			scene.Clear();
			levels.Clear();
			routines.Clear();
			doomed.Clear();
			Resources.assets.Clear();
			quit = false;
			now = frame = 0;
			loading = null;
		}

		// Makes a built object and its children an asset (a prefab), outside the scene.
		public static GameObject Asset(GameObject go) {
			foreach (var t in go.transform.All()) {
				scene.Remove(t.gameObject);
				t.gameObject.asset = true;
			}
			return go;
		}

		// Destroys marked between frames are carried out first, as Unity does after the frame that
		// marked them.
		public static void Step() {
			DestroyDue();
			frame++;
			now += deltaTime;
			for (bool again = true; again; ) {
				again = false;
				foreach (var b in Behaviours())
					if (!b.started && b.enabled) {
						b.started = again = true;
						// Call discards the return value, so a Start written as an IEnumerator is
						// only created and its body never runs, unlike Unity, which runs such a
						// Start as a coroutine.
						Call(b, "Start");
					}
			}
			foreach (var b in Behaviours())
				if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
			foreach (var r in routines.ToList()) {
				if (!r.owner || !r.owner.gameObject.activeInHierarchy) routines.Remove(r);
				else if (r.frame < frame && now >= r.until - 1e-6 && (r.op == null || r.op.isDone))
					Guard(() => { if (!Advance(r)) routines.Remove(r); }, () => routines.Remove(r));
			}
			foreach (var a in scene.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Animation>().ToList())
				if (a.enabled) Guard(() => a.Advance(deltaTime), null);
			DestroyDue();
			if (loading != null) {
				foreach (var g in scene.Where(g => g.transform.parent is null && !g.keep).ToList()) DestroyNow(g);
				levels[loadingLevel]();
				loading.isDone = true;
				loading = null;
			}
		}

		static void DestroyDue() {
			foreach (var d in doomed.Where(d => d.at <= now + 1e-6).ToList()) {
				doomed.Remove(d);
				DestroyNow(d.obj);
			}
		}

		static List<MonoBehaviour> Behaviours() {
			return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		static void Guard(Action act, Action failed) {
			try { act(); }
			catch (Exception e) {
				Debug.LogError(e);
				failed?.Invoke();
			}
		}

		static void Call(MonoBehaviour b, string method) {
			var m = Method(b.GetType(), method, null);
			if (m != null && m.GetParameters().Length == 0) Guard(() => Invoke(m, b, null), null);
		}

		// Awake for each component of an active object that has not had it yet, then OnEnable each
		// time the object becomes active in the hierarchy.
		internal static void Wake(GameObject go) {
			if (go.asset) return;
			foreach (var t in go.transform.All())
				foreach (var c in t.gameObject.components.OfType<MonoBehaviour>().ToList())
					if (!t.gameObject.activeInHierarchy) c.live = false;
					else if (!c.live) {
						c.live = true;
						if (!c.awoken) {
							c.awoken = true;
							Call(c, "Awake");
						}
						// OnEnable is called here even for a component whose enabled flag is
						// false, unlike Unity, which calls it only for enabled behaviours.
						Call(c, "OnEnable");
					}
		}

		static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();

		// A method of that name with one parameter that takes the value, else one without.
		internal static MethodInfo Method(Type type, string name, object value) {
			var key = (type, name, value?.GetType());
			if (!methods.TryGetValue(key, out var found)) methods[key] = found = Find(type, name, value);
			return found;
		}

		static MethodInfo Find(Type type, string name, object value) {
			MethodInfo none = null;
			for (var t = type; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(Members).Where(m => m.Name == name)) {
					var ps = m.GetParameters();
					if (ps.Length == 0) none = none ?? m;
					else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
				}
			return none;
		}

		internal static object Invoke(MethodInfo m, object target, object[] args) {
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it) {
			var r = new Routine { owner = owner, it = it };
			if (Advance(r)) routines.Add(r);
		}

		static bool Advance(Routine r) {
			if (!r.it.MoveNext()) return false;
			var y = r.it.Current;
			r.frame = frame;
			r.until = y is WaitForSeconds w ? now + w.seconds : 0;
			r.op = y as AsyncOperation;
			return true;
		}

		internal static void Destroy(Object obj, float t) {
			doomed.Add((obj, now + t));
		}

		static void DestroyNow(Object obj) {
			if (!obj) return;
			if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			var go = (GameObject)obj;
			foreach (var t in go.transform.All()) {
				t.gameObject.destroyed = true;
				t.gameObject.components.ForEach(x => x.destroyed = true);
				scene.Remove(t.gameObject);
			}
			go.transform.parent = null;
		}

		// Instantiate: copies the object with its children and components; references into the
		// original point into the copy.
		internal static GameObject Clone(GameObject original) {
			var map = new Dictionary<object, object>();
			var copy = CopyTree(original.transform, null, map);
			copy.name = original.name + "(Clone)";
			// Every instance field, private ones included, is copied to the clone, unlike Unity's
			// Instantiate, which copies only serialized fields and leaves the rest at their
			// initial values.
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (var f in t.GetFields(Members))
							f.SetValue(pair.Value, Copy(f.GetValue(c), map));
			Wake(copy);
			return copy;
		}

		static GameObject CopyTree(Transform t, Transform parent, Dictionary<object, object> map) {
			var g = new GameObject(t.name) { activeSelf = t.gameObject.activeSelf };
			map[t.gameObject] = g;
			map[t] = g.transform;
			g.transform.localPosition = t.localPosition;
			g.transform.localRotation = t.localRotation;
			g.transform.localScale = t.localScale;
			g.transform.parent = parent;
			foreach (var c in t.gameObject.components)
				if (!(c is Transform)) {
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
				}
			foreach (var child in t.children) CopyTree(child, g.transform, map);
			return g;
		}

		static object Copy(object v, Dictionary<object, object> map) {
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a) {
				var r = (Array)a.Clone();
				for (int i = 0; i < r.Length; i++) r.SetValue(Copy(a.GetValue(i), map), i);
				return r;
			}
			if (v is IList l) {
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (var x in l) r.Add(Copy(x, map));
				return r;
			}
			var type = v?.GetType();
			if (type == null || type.IsValueType || v is Delegate || type.Assembly == typeof(object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false))
				return v;
			var copy = Activator.CreateInstance(type, true);
			foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				f.SetValue(copy, Copy(f.GetValue(v), map));
			return copy;
		}
	}
}
