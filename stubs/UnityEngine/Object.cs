// Stand-in for Unity's UnityEngine.Object: names, instance ids, Destroy/DestroyImmediate and
// Instantiate; a destroyed object compares equal to null and converts to false.
using System;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] int id = ++lastId;
		[NonSerialized] string objectName = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string value) { objectName = value ?? ""; }

		internal void NewId() { id = ++lastId; destroyed = false; }

		internal Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.NewId();
			return copy;
		}

		internal static bool Alive(Object o) { return o is not null && !o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !Alive(a), bNull = !Alive(b);
			if (a is null || b is null) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return Alive(o); }

		public override bool Equals(object other)
		{
			if (other is null) return !Alive(this);
			Object o = other as Object;
			return o is not null && this == o;
		}

		public override int GetHashCode() { return id; }

		public override string ToString() { return Alive(this) ? name + " (" + GetType().FullName + ")" : "null"; }

		public static void Destroy(Object obj) { Host.DestroyLater(obj); }

		public static void Destroy(Object obj, float t) { Host.DestroyAfter(obj, t); }

		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

		public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, false, null, null); }

		public static Object Instantiate(Object original, Transform parent) { return Cloner.Instantiate(original, parent, true, null, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Instantiate(original, null, false, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}	}
}
