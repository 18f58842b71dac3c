// Stand-in for Unity's UnityEngine.Object: names, the "destroyed is null" rule, Instantiate (a copy of the object
// with copies of its components), Destroy, DontDestroyOnLoad and the scene look-ups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		readonly int instanceId = System.Threading.Interlocked.Increment(ref nextId);
		string objectName;
		internal bool destroyed;
		internal bool isAsset;

		public string name
		{
			get { return NameOf(); }
			set { SetName(value); }
		}

		internal virtual string NameOf() { return objectName; }
		internal virtual void SetName(string value) { objectName = value; }

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		/// <summary>
		/// Equality here is by reference only, so a destroyed object is not Equals to null. Unity's
		/// Equals treats a destroyed object as null, just as its == operator does.
		/// </summary>
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null);
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			Engine.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
				return;
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			// This marks the root, so calling it on a child keeps the child's whole hierarchy
			// across loads. Unity keeps only root objects this way; for a child it warns and does
			// nothing.
			if (go != null)
				go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> result = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsAssignableFrom(typeof(GameObject)))
					result.Add(go);
				foreach (Component c in go.components)
				{
					if (type.IsInstanceOfType(c))
						result.Add(c);
				}
			}
			Array typed = Array.CreateInstance(type, result.Count);
			for (int i = 0; i < result.Count; i++)
				typed.SetValue(result[i], i);
			return (Object[])typed;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			Object[] found = FindObjectsOfType(typeof(T));
			T[] result = new T[found.Length];
			for (int i = 0; i < found.Length; i++)
				result[i] = (T)found[i];
			return result;
		}

		// Takes an object (and its hierarchy) out of the scene: a prefab asset, seen by no Find and sent no message.
		internal static void MarkAsAsset(Object o)
		{
			GameObject go = o as GameObject;
			if (go == null && o is Component)
				go = ((Component)o).gameObject;
			if (go == null)
			{
				o.isAsset = true;
				return;
			}
			Engine.Unregister(go);
		}
	}
}
