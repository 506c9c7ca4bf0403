// Stand-in for Unity's built-in components UnityEngine.Animator, Animation, AudioSource and
// CharacterController, and the asset AnimationClip: they record what the game tells them so that a
// caller can read it back; nothing is animated, played or moved.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object { }

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
	}

	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

		// The stand-in's own: the state the Animator is in, as the host gives it.
		public string LastState;
		public IEnumerable<KeyValuePair<string, object>> Parameters { get { return parameters; } }

		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }

		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }

		// One clip named after the current state; none before any state is known.
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			if (LastState == null) return new AnimatorClipInfo[0];
			return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = LastState } } };
		}
	}

	public class Animation : Behaviour
	{
		// Plays the default clip; there is none, so it answers false as Unity does.
		public bool Play() { return false; }
	}

	public class AudioSource : Behaviour
	{
		[SerializeField] int m_Priority = 128;

		public int priority { get { return m_Priority; } set { m_Priority = value; } }

		// Nothing is played: Play and Stop keep nothing.
		public void Play() { }
		public void Stop() { }
	}

	public class CharacterController : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Vector3 m_Center;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
	}
}
