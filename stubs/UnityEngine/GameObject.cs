// Stand-in for Unity's UnityEngine.GameObject: components, active state, tags, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal Transform tr;
		[NonSerialized] internal bool prefabRoot;
		[NonSerialized] internal bool active = true;
		[NonSerialized] string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Transform()) { }

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, Transform transform)
		{
			this.name = name;
			tr = transform;
			transform.go = this;
			components.Add(transform);
			Host.Register(this);
		}

		public Transform transform { get { return tr; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed) return false;
				Transform t = tr;
				while (true)
				{
					if (!t.go.active) return false;
					if (t.parentT is null) return !t.go.prefabRoot;
					t = t.parentT;
				}
			}
		}

		internal bool InPrefab { get { return tr.root.go.prefabRoot; } }

		public void SetActive(bool value) { Host.SetActive(this, value); }

		public string tag
		{
			get { return tagName; }
			// Any string is accepted as a tag here, and null or empty becomes "Untagged"; Unity
			// instead rejects a tag that is not defined in the project's tag list.
			set { tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType) { return Host.AddComponent(this, componentType); }

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T t) list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return default(T);
			return FirstInChildren<T>(this, includeInactive);
		}

		static T FirstInChildren<T>(GameObject go, bool includeInactive)
		{
			foreach (Component c in go.components) if (c is T t) return t;
			foreach (Transform child in go.tr.children)
			{
				if (!includeInactive && !child.go.active) continue;
				T found = FirstInChildren<T>(child.go, includeInactive);
				if (found is not null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			if (includeInactive || activeInHierarchy) AllInChildren(this, includeInactive, list);
			return list.ToArray();
		}

		static void AllInChildren<T>(GameObject go, bool includeInactive, List<T> list)
		{
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go.tr.children)
				if (includeInactive || child.go.active) AllInChildren(child.go, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = tr; t is not null; t = t.parentT)
			{
				if (!t.go.activeInHierarchy) continue;
				T found = t.go.GetComponent<T>();
				if (found is not null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName)
		{
			if (!activeInHierarchy) return;
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour mb && Alive(mb) && Host.CallIfDefined(mb, methodName)) received = true;
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.IndexOf('/') < 0)
			{
				foreach (GameObject go in Host.SceneObjects())
					if (go.name == name && go.activeInHierarchy) return go;
				return null;
			}
			bool fromRoot = name.StartsWith("/");
			string path = fromRoot ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			string rest = slash < 0 ? null : path.Substring(slash + 1);
			foreach (GameObject go in Host.SceneObjects())
			{
				if (go.name != first || (fromRoot && go.tr.parentT is not null)) continue;
				Transform found = rest == null ? go.tr : go.tr.Find(rest);
				if (found is not null && found.go.activeInHierarchy) return found.go;
			}
			return null;
		}

		/// <summary>
		/// A tag that no object carries, defined or not, just matches nothing and gives null in
		/// this stub, unlike Unity, which throws for a tag that is not defined.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Host.SceneObjects())
				if (go.tagName == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		/// <summary>
		/// An undefined tag gives an empty array here, where Unity throws for it.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Host.SceneObjects())
				if (go.tagName == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
