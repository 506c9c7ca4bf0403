// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour: access to the owning
// GameObject, enabled state and coroutines. The lifecycle calls themselves are made by Host.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.tr; } }

		internal override string GetName() { return go is null ? base.GetName() : go.name; }
		internal override void SetName(string value) { if (go is null) base.SetName(value); else go.name = value; }

		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				OnEnabledChanged();
			}
		}

		internal virtual void OnEnabledChanged() { }

	}

	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by Host: Awake called, OnEnable called without OnDisable since, Start called.
		[NonSerialized] internal bool awoken, live, started;

		internal override void OnEnabledChanged() { Host.EnabledChanged(this); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }
	}
}
