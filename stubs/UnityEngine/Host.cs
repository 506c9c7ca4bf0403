// Stand-in for the Unity player itself (no Unity class of this name): the stand-in's own API for
// the program that plays the game (the start and the tests). It holds the scene, loads it as Unity
// does (every Awake before any Start), runs frames on a fixed-step clock (Start, Update,
// coroutines, LateUpdate, then the frame's Destroy calls), delivers input events, and calls the
// scripts' lifecycle methods by reflection. As in Unity, an exception thrown by a script's method
// is logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<(Object obj, double time)> timedDestroy = new List<(Object, double)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<KeyCode> keysQueued = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();
		internal static double clock;
		internal static int frame;

		// True from Reset until LoadScene: objects are being built, no script runs.
		public static bool Loading { get; private set; }
		// Clock advance per frame, in seconds (also Time.deltaTime).
		public static float Step;
		// Set by Application.Quit().
		public static bool Quitted;
		public static RuntimePlatform Platform;
		public static DeviceOrientation DeviceOrientation;
		public static string ProductName;
		// The active scene's name (SceneManager.GetActiveScene().name; LoadScene sets it).
		public static string SceneName;
		// Exceptions thrown by scripts' methods called by the stand-in (each also logged).
		public static readonly List<Exception> Exceptions = new List<Exception>();

		static Host() { Reset(); }

		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			toDestroy.Clear();
			timedDestroy.Clear();
			coroutines.Clear();
			keysQueued.Clear();
			keysThisFrame.Clear();
			Exceptions.Clear();
			clock = 0;
			frame = 0;
			Loading = true;
			Step = 0.1f;
			Quitted = false;
			Platform = RuntimePlatform.WindowsPlayer;
			DeviceOrientation = DeviceOrientation.Unknown;
			string product = Environment.GetEnvironmentVariable("PRODUCT_NAME");
			ProductName = string.IsNullOrEmpty(product) ? "Game" : product;
			SceneName = "main";
			Event.current = null;
			RenderTexture.active = null;
		}

		// Ends loading: Awake (then OnEnable) on every script of every active object, before any Start.
		public static void LoadScene()
		{
			Loading = false;
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour mb && Object.Alive(mb) && !mb.awoken && go.activeInHierarchy) Wake(mb);
				}
			}
		}

		// Takes go and its hierarchy out of the scene: Find and tags do not see it, its scripts never run.
		public static void MakePrefab(GameObject go)
		{
			if (go.tr.parentT is not null) Reparent(go.tr, null, true);
			bool was = go.activeInHierarchy;
			List<MonoBehaviour> before = was ? Behaviours(go) : null;
			go.prefabRoot = true;
			if (was) Deactivate(before);
		}

		// The root objects of the scene, active or not.
		public static IEnumerable<GameObject> Objects
		{
			get
			{
				List<GameObject> roots = new List<GameObject>();
				foreach (GameObject go in objects) if (go.tr.parentT is null && !go.prefabRoot) roots.Add(go);
				return roots;
			}
		}

		public static void Frame()
		{
			// Input delivered between frames belongs to the frame just run: its Destroy calls take
			// effect before the next frame's scripts.
			DestroyQueued();
			if (Loading) LoadScene();
			frame++;
			clock += Step;
			keysThisFrame = keysQueued;
			keysQueued = new HashSet<KeyCode>();

			for (int pass = 0; pass < 100; pass++)
			{
				List<MonoBehaviour> pending = Running().FindAll(mb => !mb.started);
				if (pending.Count == 0) break;
				foreach (MonoBehaviour mb in pending)
				{
					if (mb.started || !IsLive(mb)) continue;
					mb.started = true;
					CallIfDefined(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Running()) if (mb.started && IsLive(mb)) CallIfDefined(mb, "Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (!Object.Alive(c.owner) || !c.owner.go.activeInHierarchy) c.done = true;
				else if (Ready(c)) Advance(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach (MonoBehaviour mb in Running()) if (mb.started && IsLive(mb)) CallIfDefined(mb, "LateUpdate");
			foreach (var due in timedDestroy.FindAll(d => clock + 1e-4 >= d.time)) DestroyLater(due.obj);
			timedDestroy.RemoveAll(d => clock + 1e-4 >= d.time);
			DestroyQueued();
			keysThisFrame.Clear();
		}

		static void DestroyQueued()
		{
			while (toDestroy.Count > 0)
			{
				Object[] list = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
		}

		public static void RunFor(float seconds)
		{
			if (Step <= 0) throw new InvalidOperationException("Host.Step must be positive");
			double end = clock + seconds;
			while (clock + 1e-4 < end) Frame();
		}

		// A key pressed: Input.GetKeyDown(key) is true during the next frame, and OnGUI runs now with
		// Event.current describing the key.
		public static void KeyEvent(KeyCode key, EventModifiers modifiers = EventModifiers.None)
		{
			keysQueued.Add(key);
			Event.current = new Event { type = EventType.KeyDown, keyCode = key, modifiers = modifiers };
			try
			{
				foreach (MonoBehaviour mb in Running()) if (IsLive(mb)) CallIfDefined(mb, "OnGUI");
			}
			finally
			{
				Event.current = null;
			}
		}

		// The mouse button released over go.
		public static void MouseUp(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && IsLive(mb)) CallIfDefined(mb, "OnMouseUp");
		}

		// ---- the scene ----

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static List<GameObject> SceneObjects() { return objects; }

		static bool IsLive(MonoBehaviour mb) { return mb.live && Object.Alive(mb) && mb.go.activeInHierarchy; }

		// Scripts that have had OnEnable (enabled, on an active scene object), in scene order.
		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) if (c is MonoBehaviour mb && mb.live) list.Add(mb);
			}
			return list;
		}

		// Every script on go and its active descendants.
		static List<MonoBehaviour> Behaviours(GameObject go, List<MonoBehaviour> list = null)
		{
			list = list ?? new List<MonoBehaviour>();
			foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			foreach (Transform child in go.tr.children) if (child.go.active) Behaviours(child.go, list);
			return list;
		}

		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.tr.children) Subtree(child.go, list);
		}

		// ---- lifecycle ----

		static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
			methods[(type, name)] = m;
			return m;
		}

		// Calls the script's own parameterless method of that name, if it has one.
		internal static bool CallIfDefined(MonoBehaviour mb, string name)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null);
				if (result is IEnumerator routine && mb.go.activeInHierarchy) StartCoroutine(mb, routine);
			}
			catch (Exception e)
			{
				Report(e);
			}
			return true;
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogException(e);
		}

		static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			CallIfDefined(mb, "Awake");
			if (Object.Alive(mb) && mb.go.activeInHierarchy) Enable(mb);
		}

		static void Enable(MonoBehaviour mb)
		{
			if (!mb.enabled || mb.live) return;
			mb.live = true;
			CallIfDefined(mb, "OnEnable");
		}

		static void Disable(MonoBehaviour mb)
		{
			if (!mb.live) return;
			mb.live = false;
			CallIfDefined(mb, "OnDisable");
		}

		// go has just become active in the hierarchy: Awake or OnEnable on its scripts and on those of
		// its active descendants.
		static void Activate(GameObject go)
		{
			if (Loading) return;
			foreach (Component c in go.components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if (c is MonoBehaviour mb && Object.Alive(mb) && ReferenceEquals(mb.go, go))
				{
					if (!mb.awoken) Wake(mb);
					else Enable(mb);
				}
			}
			foreach (Transform child in go.tr.children.ToArray())
				if (child.go.activeInHierarchy) Activate(child.go);
		}

		// These scripts' object has just become inactive: their coroutines stop and OnDisable runs.
		static void Deactivate(List<MonoBehaviour> scripts)
		{
			foreach (MonoBehaviour mb in scripts)
			{
				StopCoroutines(mb, c => true);
				Disable(mb);
			}
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.active == value) return;
			bool was = go.activeInHierarchy;
			List<MonoBehaviour> before = was ? Behaviours(go) : null;
			go.active = value;
			if (was && !go.activeInHierarchy) Deactivate(before);
			else if (!was && go.activeInHierarchy) Activate(go);
		}

		internal static void Reparent(Transform t, Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, t.parentT)) return;
			if (parent is not null && parent.IsChildOf(t))
			{
				Debug.LogError("Cannot make " + t.name + " a child of itself or of one of its children.");
				return;
			}
			bool was = t.go.activeInHierarchy;
			List<MonoBehaviour> before = was ? Behaviours(t.go) : null;
			t.Attach(parent, worldPositionStays);
			bool now = t.go.activeInHierarchy;
			if (was && !now) Deactivate(before);
			else if (!was && now) Activate(t.go);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (Loading || !mb.awoken || !Object.Alive(mb) || !mb.go.activeInHierarchy) return;
			if (mb.enabled) Enable(mb);
			else Disable(mb);
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(go.tr is RectTransform)) return ReplaceTransform(go);
				Debug.LogError("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
				return null;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb && !Loading && go.activeInHierarchy) Wake(mb);
			return c;
		}

		// A RectTransform takes the place of the object's Transform, keeping its pose, parent and children.
		static RectTransform ReplaceTransform(GameObject go)
		{
			Transform old = go.tr;
			RectTransform rt = new RectTransform();
			rt.go = go;
			rt.localPosition = old.localPosition;
			rt.localRotation = old.localRotation;
			rt.localScale = old.localScale;
			rt.parentT = old.parentT;
			if (old.parentT is not null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			rt.children.AddRange(old.children);
			foreach (Transform child in rt.children) child.parentT = rt;
			old.children.Clear();
			old.parentT = null;
			old.destroyed = true;
			go.components[0] = rt;
			go.tr = rt;
			return rt;
		}

		// Called by Instantiate once the copy is complete: an active copy wakes up now.
		internal static void Placed(GameObject copy)
		{
			if (copy.activeInHierarchy) Activate(copy);
		}

		// ---- destruction ----

		static bool IsAsset(Object o)
		{
			if (o is GameObject go) return go.InPrefab;
			if (o is Component c && c.go is not null) return c.go.InPrefab;
			return false;
		}

		static bool MayDestroy(Object o)
		{
			if (o is Transform t && t.go is not null)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
				return false;
			}
			if (IsAsset(o))
			{
				Debug.LogError("Destroying assets is not permitted to avoid data loss.");
				return false;
			}
			return true;
		}

		internal static void DestroyLater(Object o)
		{
			if (!Object.Alive(o) || !MayDestroy(o)) return;
			if (!toDestroy.Contains(o)) toDestroy.Add(o);
		}

		internal static void DestroyAfter(Object o, float seconds)
		{
			if (Object.Alive(o) && MayDestroy(o)) timedDestroy.Add((o, clock + seconds));
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o) || !MayDestroy(o)) return;
			if (o is GameObject go) DestroyObject(go);
			else if (o is Component c) DestroyComponent(c);
			else o.destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			List<GameObject> all = new List<GameObject>();
			Subtree(go, all);
			if (go.activeInHierarchy) Deactivate(Behaviours(go));
			foreach (GameObject g in all)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is not MonoBehaviour mb) continue;
					StopCoroutines(mb, x => true);
					if (mb.awoken) CallIfDefined(mb, "OnDestroy");
				}
			}
			if (go.tr.parentT is not null)
			{
				go.tr.parentT.children.Remove(go.tr);
				go.tr.parentT = null;
			}
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				objects.Remove(g);
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				Disable(mb);
				StopCoroutines(mb, x => true);
				if (mb.awoken) CallIfDefined(mb, "OnDestroy");
			}
			c.go?.components.Remove(c);
			c.destroyed = true;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) throw new ArgumentNullException("routine");
			if (mb.go is null || !mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(mb, routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in coroutines)
				if (ReferenceEquals(c.owner, mb) && !c.done && which(c)) c.done = true;
		}

		static bool Ready(Coroutine c)
		{
			if (c.waitFor is Coroutine other) return other.done;
			if (frame <= c.since) return false;
			return !(c.waitFor is WaitForSeconds) || clock + 1e-4 >= c.until;
		}

		// Runs the coroutine up to its next yield. A yielded IEnumerator (a CustomYieldInstruction
		// or WWW too) runs nested, at once, and the outer routine goes on when it ends.
		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					c.done = true;
					Report(e);
					return;
				}
				if (c.done) return;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator inner)
				{
					c.stack.Push(inner);
					continue;
				}
				c.waitFor = y;
				c.since = frame;
				if (y is WaitForSeconds w) c.until = clock + w.seconds;
				return;
			}
		}
	}
}
