// Stand-in for Unity's built-in components UnityEngine.Animator, Animation, AudioSource and
// CharacterController, and the assets AnimationClip and AudioClip: they record what the game tells
// them so that a caller can read it back; nothing is animated, played or moved.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object { }

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
		public float weight { get; internal set; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		// The stand-in's own: the last trigger set and the state last played (settable, to give the
		// state the Animator is in before anything is played).
		public string LastTrigger { get; private set; }
		public string LastState;
		public IEnumerable<KeyValuePair<string, object>> Parameters { get { return parameters; } }

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }

		public void SetTrigger(string name)
		{
			parameters[name] = true;
			LastTrigger = name;
		}

		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }

		public void Play(string stateName, int layer = -1) { LastState = stateName; }

		// One clip named after the current state; none before any state is known.
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (LastState == null) return new AnimatorClipInfo[0];
			return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = LastState }, weight = 1f } };
		}
	}

	public class Animation : Behaviour
	{
		[SerializeField] AnimationClip m_Clip;

		public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; } }

		// The stand-in's own: the name of the clip last played.
		public string LastPlayed { get; private set; }

		// Plays the default clip; false when there is none.
		public bool Play()
		{
			if (m_Clip == null) return false;
			LastPlayed = m_Clip.name;
			return true;
		}

		public bool Play(string animation)
		{
			LastPlayed = animation;
			return true;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] bool m_PlayOnAwake = true;
		[SerializeField] int m_Priority = 128;
		// Play/Stop since the source was last enabled; until then playOnAwake decides.
		[NonSerialized] bool? requested;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public int priority { get { return m_Priority; } set { m_Priority = value; } }

		public bool isPlaying
		{
			get { return (requested ?? m_PlayOnAwake) && enabled && go is not null && go.activeInHierarchy && m_Clip != null; }
		}

		public void Play() { requested = true; }
		public void Stop() { requested = false; }

		internal override void OnEnabledChanged() { requested = null; }
	}

	public class CharacterController : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Vector3 m_Center;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
	}
}
