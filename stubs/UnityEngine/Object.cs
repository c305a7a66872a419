// Stand-in for UnityEngine.Object: names, destroy (a destroyed object equals null), instantiate and find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		private static int _nextId;
		private readonly int _id = ++_nextId;
		private string _name;
		internal bool _destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public int GetInstanceID() { return _id; }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

		public override int GetHashCode() { return _id; }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>Destroys at the end of the frame, or after t seconds.</summary>
		public static void Destroy(Object obj, float t = 0f)
		{
			if (IsNull(obj))
				return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				obj.DestroyNow();
		}

		internal virtual void DestroyNow() { _destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// This moves the whole hierarchy's root, even when given a child; Unity only applies
			// DontDestroyOnLoad to root objects.
			if (go != null)
				go.transform.root.gameObject._scene = SceneManagement.SceneRecord.DontDestroy;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }

		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }

		/// <summary>
		/// worldPositionStays is not passed on. In Unity, false keeps the original's local values
		/// under the new parent.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return Instantiate(original, position, rotation, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T clone = (T)Cloner.Clone(original, parent);
			Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		/// <summary>Active objects of the type in the loaded scenes, in creation order.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				foreach (Component c in go.Components)
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled))
						found.Add(c);
			}
			return found.ToArray();
		}
	}
}
