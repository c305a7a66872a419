// The host's part of what the Unity editor does: fills a scene's unset serialized references.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Fills each unset serialized reference of the scene's game components with a fresh child object of
	/// the field's type, or with the object of that type that the builder made, a scene-level (root) one first
	/// (a nested one only if it is one of the game's own components and no UI widget); a
	/// DoozyUI element is the owner's own; a prefab is kept in a hidden holder, as a prefab is no live object. Unset
	/// serialized lists and arrays are empty, as Unity has them.
	/// </summary>
	public static class SceneFiller
	{
		private static readonly Assembly Game = typeof(zaltanix.kernel.Kernel).Assembly;

		public static void Fill(IEnumerable<GameObject> roots)
		{
			List<Component> made = roots.SelectMany(r => r.GetComponentsInChildren<Component>(true)).ToList();
			var queue = new Queue<Component>(made.Where(c => c.GetType().Assembly == Game));
			while (queue.Count > 0)
			{
				Component owner = queue.Dequeue();
				foreach (FieldInfo field in SerializedFields(owner.GetType()))
				{
					if (field.GetValue(owner) == null && IsList(field.FieldType))
						field.SetValue(owner, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : Activator.CreateInstance(field.FieldType));
					if (!typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) || (UnityEngine.Object)field.GetValue(owner) != null)
						continue;
					UnityEngine.Object value = Make(field, owner, made);
					field.SetValue(owner, value);
					if (value is Component c && c.GetType().Assembly == Game && !made.Contains(c))
						queue.Enqueue(c);
				}
			}
		}

		private static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly == Game; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
						yield return f;
		}

		/// <summary>
		/// A nested object the builder made that other objects may point at: one of the game's own
		/// components, but no UI widget, which is a part of the screen holding it.
		/// </summary>
		private static bool Shared(Component c)
		{
			return c.GetType().Assembly == Game && !(c is Zaltanix.Rings.UI.BaseWidget) && !(c is Zaltanix.Rings.UI.BaseButtonWidget);
		}

		/// <summary>The owner's hidden holder of prefabs: a prefab is active itself, as its clones are, but no live object.</summary>
		public static Transform Prefabs(Component owner)
		{
			Transform holder = owner.transform.Find("Prefabs");
			if (holder == null)
			{
				holder = new GameObject("Prefabs").transform;
				holder.SetParent(owner.transform, false);
				holder.gameObject.SetActive(false);
			}
			return holder;
		}

		private static bool IsList(Type type)
		{
			return type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>));
		}

		private static UnityEngine.Object Make(FieldInfo field, Component owner, List<Component> made)
		{
			Type type = field.FieldType;
			if (type == typeof(DoozyUI.UIElement))
				return owner.GetComponent<DoozyUI.UIElement>() ?? owner.gameObject.AddComponent<DoozyUI.UIElement>();
			if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform))
			{
				List<Component> existing = made.Where(c => type.IsInstanceOfType(c) && c != owner && (c.transform.parent == null || Shared(c))).ToList();
				if (existing.Count > 0)
					return existing.FirstOrDefault(c => c.transform.parent == null) ?? existing[0];
			}
			if (type.IsAbstract)
				return null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var child = new GameObject(field.Name);
				bool prefab = field.Name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
				child.transform.SetParent(prefab ? Prefabs(owner) : owner.transform, false);
				if (type == typeof(Transform))
					return child.transform;
				return type == typeof(GameObject) ? (UnityEngine.Object)child : child.AddComponent(type);
			}
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				return ScriptableObject.CreateInstance(type);
			return (UnityEngine.Object)Activator.CreateInstance(type, true);
		}
	}
}
