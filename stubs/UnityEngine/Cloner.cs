// Stand-in for the copying done by Unity's Object.Instantiate: the whole hierarchy is copied, each
// component is created anew (so its field initializers run) and gets the serialized fields of the
// original (public or [SerializeField], not static, readonly or [NonSerialized]), copied as Unity
// serializes them: references to objects inside the copied hierarchy point to their copies,
// arrays and List<T> are copied element by element, [Serializable] classes are copied by value
// (as their declared type), and fields of other types are not copied at all.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static Object Instantiate(Object original, Transform parent, bool withParent, Vector3? position, Quaternion? rotation)
		{
			if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.go;
			if (source is null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> originals = new List<Component>();
			GameObject root = CopyTree(source, map, originals);
			foreach (Component c in originals) CopyFields(c, map[c], c.GetType(), map, 0);
			root.name = source.name + "(Clone)";

			Transform t = root.tr;
			if (withParent && parent is not null)
			{
				t.Attach(parent, false);
				if (position.HasValue)
				{
					t.position = position.Value;
					t.rotation = rotation.Value;
				}
			}
			else if (position.HasValue)
			{
				t.localPosition = position.Value;
				t.localRotation = rotation.Value;
			}
			else
			{
				t.localPosition = source.tr.position;
				t.localRotation = source.tr.rotation;
				t.localScale = source.tr.lossyScale;
			}
			Host.Placed(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<Component> originals)
		{
			Transform t = (Transform)Activator.CreateInstance(src.tr.GetType(), true);
			GameObject go = new GameObject(src.name, t);
			go.tag = src.tag;
			go.active = src.active;
			map[src] = go;
			map[src.tr] = t;
			originals.Add(src.tr);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.go = go;
				go.components.Add(copy);
				map[c] = copy;
				originals.Add(c);
			}
			foreach (Transform child in src.tr.children)
			{
				GameObject copy = CopyTree(child.go, map, originals);
				copy.tr.parentT = t;
				t.children.Add(copy.tr);
			}
			return go;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		// Copies the serialized fields declared by type and its bases from src to dst.
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (IsSerialized(f) && TryCopy(f.GetValue(src), f.FieldType, map, depth, out object value))
						f.SetValue(dst, value);
				}
			}
		}

		static bool IsPlain(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string)
				|| (type.IsValueType && type.Assembly == typeof(Object).Assembly);
		}

		static bool IsSerializableType(Type type)
		{
			return !type.IsAbstract && !type.IsInterface && type.IsDefined(typeof(SerializableAttribute), false)
				&& type.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(type);
		}

		static bool IsElementType(Type type)
		{
			return !type.IsArray && !(type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				&& (IsPlain(type) || typeof(Object).IsAssignableFrom(type) || IsSerializableType(type));
		}

		static bool TryCopy(object value, Type type, Dictionary<object, object> map, int depth, out object result)
		{
			result = value;
			if (IsPlain(type)) return true;
			if (typeof(Object).IsAssignableFrom(type))
			{
				if (value is not null && map.TryGetValue(value, out object copy)) result = copy;
				return true;
			}
			if (type.IsArray)
			{
				Type element = type.GetElementType();
				if (type.GetArrayRank() != 1 || !IsElementType(element)) return false;
				Array from = (Array)value;
				Array to = Array.CreateInstance(element, from == null ? 0 : from.Length);
				for (int i = 0; i < to.Length; i++)
					if (TryCopy(from.GetValue(i), element, map, depth, out object item)) to.SetValue(item, i);
				result = to;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				if (!IsElementType(element)) return false;
				IList to = (IList)Activator.CreateInstance(type);
				if (value is IList from)
					foreach (object o in from)
						to.Add(TryCopy(o, element, map, depth, out object item) ? item : null);
				result = to;
				return true;
			}
			if (IsSerializableType(type) && depth < 10)
			{
				// As in Unity, a serializable class is never null once copied.
				object source = value ?? New(type);
				object copy = New(type);
				CopyFields(source, copy, type, map, depth + 1);
				result = copy;
				return true;
			}
			return false;
		}

		static object New(Type type)
		{
			if (type.IsValueType || type.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(type, true);
			return RuntimeHelpers.GetUninitializedObject(type);
		}
	}
}
