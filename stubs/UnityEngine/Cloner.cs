// Stand-in for the engine's Instantiate: clones a GameObject tree with its components and serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		/// <summary>Clones an object; for a GameObject or component, its whole tree, with references inside the tree re-pointed.</summary>
		internal static Object Clone(Object original, Transform parent)
		{
			if (original is GameObject go)
				return CloneTree(go, parent);
			if (original is Component c)
			{
				GameObject copy = CloneTree(c.gameObject, parent);
				int index = c.gameObject.Components.IndexOf(c);
				return copy.Components[index];
			}
			var clone = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, new Dictionary<Object, Object>());
			clone.name = original.name + "(Clone)";
			return clone;
		}

		private static GameObject CloneTree(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			GameObject root = Create(original, map);
			root.name = original.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			if (parent != null)
				root.transform.SetParent(parent, false);
			foreach (GameObject go in root.Subtree())
				if (go.activeInHierarchy)
					go.ActivationChanged(true);
			return root;
		}

		private static GameObject Create(GameObject original, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(original.name);
			copy.tag = original.tag;
			copy.layer = original.layer;
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach (Component c in original.Components)
			{
				if (c is Transform)
					continue;
				var cc = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(cc);
				map[c] = cc;
			}
			foreach (Transform child in original.transform.Children)
			{
				GameObject childCopy = Create(child.gameObject, map);
				childCopy.transform.SetParent(copy.transform, false);
			}
			if (!original.activeSelf)
				copy.SetActive(false);
			return copy;
		}

		private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null))
						continue;
					f.SetValue(to, Map(f.GetValue(from), map));
				}
			}
			if (from is Behaviour b)
				((Behaviour)to).enabled = b.enabled;
		}

		private static object Map(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case Object o:
					return map.TryGetValue(o, out Object mapped) ? mapped : o;
				case Events.UnityEventBase e:
					var copied = (Events.UnityEventBase)Activator.CreateInstance(e.GetType());
					e.CopyPersistent(copied, o => map.TryGetValue(o, out Object to) ? to : o);
					return copied;
				case Array a:
					var array = (Array)a.Clone();
					for (int i = 0; i < array.Length; i++)
						array.SetValue(Map(array.GetValue(i), map), i);
					return array;
				case IList list when value.GetType().IsGenericType:
					var copy = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in list)
						copy.Add(Map(item, map));
					return copy;
				// Any other value, such as an instance of a [Serializable] class or a Dictionary,
				// stays shared by reference with the original, whereas Unity's Instantiate
				// deep-copies serializable classes and leaves types it cannot serialize at their
				// defaults.
				default:
					return value;
			}
		}
	}
}
