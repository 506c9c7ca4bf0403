// Stand-in for Unity's UnityEngine.Events.UnityEvent: the persistent calls that Unity keeps for
// listeners wired in the inspector. Persistent calls are serialized, so Instantiate copies them and
// points their targets at the copy's components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	[Serializable]
	class PersistentCall
	{
		[SerializeField] internal Object target;
		[SerializeField] internal string methodName;
		[SerializeField] internal string argument;
	}

	[Serializable]
	public class UnityEvent
	{
		[SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		// The stand-in's own: a listener as wired in the inspector, calling target.methodName() or,
		// with an argument, target.methodName(argument).
		public void AddPersistentListener(Object target, string methodName, string argument = null)
		{
			m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}

		public void Invoke()
		{
			foreach (PersistentCall call in m_PersistentCalls.ToArray())
			{
				if (!call.target) continue;
				Type[] types = call.argument == null ? Type.EmptyTypes : new[] { typeof(string) };
				MethodInfo m = call.target.GetType().GetMethod(call.methodName,
					BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
				if (m == null)
				{
					Debug.LogError("UnityEvent: no method " + call.methodName + " on " + call.target);
					continue;
				}
				m.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, call.argument == null ? null : new object[] { call.argument }, null);
			}
		}
	}
}
