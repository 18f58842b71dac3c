// Stand-in for what Unity's Instantiate does: copies a GameObject hierarchy with its components, copying the fields
// Unity would serialize (public or [SerializeField], not [NonSerialized]) and pointing references inside the copied
// hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject;
			if (source == null && original is Component)
				source = ((Component)original).gameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CopyTree(source, null, map);
			clone.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			if (position.HasValue)
				clone.transform.position = position.Value;
			if (rotation.HasValue)
				clone.transform.rotation = rotation.Value;
			Engine.AddToScene(clone);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.isAsset = true;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf)
				copy.SetActive(false);
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
				copy.transform.SetParent(parent, false);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform)
					continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.isAsset = true;
				copy.AttachComponent(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			bool engineType = source.GetType().Assembly == typeof(Cloner).Assembly;
			for (Type t = source.GetType(); t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(Behaviour))
				{
					((Behaviour)target).enabledSilently = ((Behaviour)source).enabled;
					continue;
				}
				if (t == typeof(MonoBehaviour))
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (engineType || Serialized(f))
						f.SetValue(target, CopyValue(f.GetValue(source), map, 0));
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || !Serializable(f.FieldType))
				return false;
			if (f.IsPublic)
				return true;
			foreach (object a in f.GetCustomAttributes(true))
				if (a.GetType().Name == "SerializeField")
					return true;
			return false;
		}

		static bool Serializable(Type type)
		{
			if (type.IsArray)
				return Serializable(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(type.GetGenericArguments()[0]);
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type))
				return true;
			// Any struct passes here, while Unity serializes a custom struct only when it is
			// marked [Serializable].
			return (type.IsValueType || type.IsSerializable) && !typeof(Delegate).IsAssignableFrom(type)
				&& (type.Namespace == null || !type.Namespace.StartsWith("System"));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// Null stays null here; Unity's serializer fills a null field of a plain serializable
			// class with a new instance.
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
				return value;
			Object unityObject = value as Object;
			if (unityObject != null)
			{
				Object mapped;
				return map != null && map.TryGetValue(unityObject, out mapped) ? mapped : value;
			}
			if (depth > 7 || value is Delegate)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(value.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			// The copy keeps the value's own runtime type; Unity serializes by the field's
			// declared type, so a subclass value comes back as the base class.
			Type type = value.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			if (type.IsValueType || !Serializable(type))
				return value;
			object result = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f))
						f.SetValue(result, CopyValue(f.GetValue(value), map, depth + 1));
			return result;
		}
	}
}
