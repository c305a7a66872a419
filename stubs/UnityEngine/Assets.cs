// Stand-in for UnityEngine's asset types and Resources: missing art loads as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = type.Name;
			Engine.Call(so, "Awake");
			Engine.Call(so, "OnEnable");
			return so;
		}
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture { }

	public class Sprite : Object
	{
		public Texture2D texture = new Texture2D();
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object { }

	public class TextAsset : Object
	{
		public string text = "";
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> _placed = new Dictionary<string, Object>();

		/// <summary>Places an asset of the project's Resources folder (a prefab the host builds) under that path.</summary>
		public static void Place(string path, Object asset) { _placed[path] = asset; }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		/// <summary>A placed asset; a text asset from the Resources folder beside the program; otherwise a blank object of the asked type, or a prefab holding that component.</summary>
		public static Object Load(string path, Type type)
		{
			if (_placed.TryGetValue(path, out Object placed) && placed != null)
			{
				if (type.IsInstanceOfType(placed))
					return placed;
				if (placed is GameObject prefab && typeof(Component).IsAssignableFrom(type) && prefab.GetComponent(type) != null)
					return prefab.GetComponent(type);
			}
			string name = path.Substring(path.LastIndexOf('/') + 1);
			Object asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (type == typeof(TextAsset))
				asset = new TextAsset { text = File.Exists(file) ? File.ReadAllText(file) : "" };
			else if (type == typeof(Object) || type == typeof(GameObject))
				asset = new GameObject(name, (SceneManagement.SceneRecord)null);
			else if (typeof(Component).IsAssignableFrom(type))
				asset = new GameObject(name, (SceneManagement.SceneRecord)null).AddComponent(type);
			else if (typeof(ScriptableObject).IsAssignableFrom(type))
				asset = ScriptableObject.CreateInstance(type);
			else
				asset = (Object)Activator.CreateInstance(type, true);
			asset.name = name;
			return asset;
		}

		public static void UnloadUnusedAssets() { }
	}
}
