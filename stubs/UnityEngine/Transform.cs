// Stand-in for Unity's UnityEngine.Transform and RectTransform: local pose, world pose through the
// parent chain, parenting (keeping the world pose), Find by name or path, and child enumeration.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return parentT is null ? m_LocalPosition : parentT.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = parentT is null ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentT is null ? m_LocalRotation : parentT.rotation * m_LocalRotation; }
			set { m_LocalRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>
		/// Internal in this stub, while Unity exposes lossyScale publicly.
		/// </summary>
		internal Vector3 lossyScale { get { return parentT is null ? m_LocalScale : Vector3.Scale(parentT.lossyScale, m_LocalScale); } }

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
			return parentT is null ? q : parentT.TransformPoint(q);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = parentT is null ? p : parentT.InverseTransformPoint(p);
			return Divide(Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition), m_LocalScale);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public Transform parent { get { return parentT; } set { SetParent(value, true); } }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays) { Host.Reparent(this, p, worldPositionStays); }

		// Only the structure and the pose; Host.Reparent handles the activation changes.
		internal void Attach(Transform p, bool worldPositionStays)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (!worldPositionStays) return;
			rotation = wr;
			position = wp;
			m_LocalScale = p is null ? ws : Divide(ws, p.lossyScale);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentT is not null) t = t.parentT;
				return t;
			}
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t is not null; t = t.parentT) if (ReferenceEquals(t, parent)) return true;
			return false;
		}

		public Transform Find(string n)
		{
			return n == null ? null : FindPath(this, n.Split('/'), 0);
		}

		static Transform FindPath(Transform t, string[] parts, int i)
		{
			if (i == parts.Length) return t;
			foreach (Transform c in t.children)
			{
				if (c.go.name != parts[i]) continue;
				Transform found = FindPath(c, parts, i + 1);
				if (found is not null) return found;
			}
			return null;
		}

		// Walks a copy of the child list, so children may be destroyed or moved during the walk.
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		[SerializeField] Vector2 m_SizeDelta;

		internal RectTransform() { }

		/// <summary>
		/// sizeDelta is only stored here: nothing lays out or reacts to it as Unity's RectTransform
		/// does, and anchors, pivot and the other rectangle members are absent.
		/// </summary>
		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
	}
}
