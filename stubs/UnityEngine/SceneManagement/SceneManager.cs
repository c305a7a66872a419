// Stand-in for UnityEngine.SceneManagement: a scene is built by the builder the host registered under its name.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	internal class SceneRecord
	{
		internal static readonly SceneRecord DontDestroy = new SceneRecord { name = "DontDestroyOnLoad", buildIndex = -1 };
		internal static SceneRecord Loading;

		internal string name;
		internal int buildIndex;
		internal bool loaded;
	}

	public struct Scene
	{
		internal readonly SceneRecord record;

		internal Scene(SceneRecord record) { this.record = record; }

		public string name { get { return record?.name; } }

		public int buildIndex { get { return record?.buildIndex ?? -1; } }

		public bool isLoaded { get { return record != null && record.loaded; } }

		public bool IsValid() { return record != null; }

		public GameObject[] GetRootGameObjects()
		{
			SceneRecord r = record;
			return Engine.SceneObjects().Where(go => go.transform.parent == null && go._scene == r).ToArray();
		}

		public static bool operator ==(Scene a, Scene b) { return a.record == b.record; }
		public static bool operator !=(Scene a, Scene b) { return a.record != b.record; }
		public override bool Equals(object o) { return o is Scene s && s == this; }
		public override int GetHashCode() { return record?.GetHashCode() ?? 0; }
	}

	public static class SceneManager
	{
		private class Pending
		{
			public AsyncOperation op;
			public string name;
			public LoadSceneMode mode;
			public int frames;
		}

		/// <summary>Frames an asynchronous load takes before it can finish.</summary>
		private const int LoadFrames = 3;

		private static readonly List<(string name, Action build)> _builders = new List<(string, Action)>();
		private static readonly List<SceneRecord> _loaded = new List<SceneRecord>();
		private static readonly List<Pending> _pending = new List<Pending>();
		private static SceneRecord _active;

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
		public static event UnityAction<Scene> sceneUnloaded;

		/// <summary>The host's part: what a scene holds is made by its builder when the scene loads.</summary>
		public static void RegisterScene(string name, Action build)
		{
			_builders.RemoveAll(b => b.name == name);
			_builders.Add((name, build));
		}

		internal static SceneRecord ActiveRecord
		{
			get
			{
				if (_active == null)
				{
					_active = new SceneRecord { name = "Untitled", buildIndex = -1, loaded = true };
					_loaded.Add(_active);
				}
				return _active;
			}
		}

		public static int sceneCount { get { return _loaded.Count; } }

		public static Scene GetActiveScene() { return new Scene(ActiveRecord); }

		public static bool SetActiveScene(Scene scene)
		{
			if (!scene.isLoaded)
				return false;
			_active = scene.record;
			return true;
		}

		public static Scene GetSceneAt(int index) { return new Scene(_loaded[index]); }

		public static Scene GetSceneByName(string name) { return new Scene(_loaded.FirstOrDefault(s => s.name == name)); }

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Queue(sceneName, mode, 0); }

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { LoadScene(NameOf(sceneBuildIndex), mode); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return Queue(sceneName, mode, LoadFrames); }

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }

		public static AsyncOperation UnloadSceneAsync(string sceneName) { return Unload(_loaded.FirstOrDefault(s => s.name == sceneName)); }

		public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return Unload(_loaded.FirstOrDefault(s => s.buildIndex == sceneBuildIndex)); }

		public static AsyncOperation UnloadSceneAsync(Scene scene) { return Unload(scene.record); }

		/// <summary>
		/// Build indices follow registration order, not Unity's build settings, and registering a
		/// name again moves it to the end.
		/// </summary>
		private static string NameOf(int buildIndex)
		{
			if (buildIndex < 0 || buildIndex >= _builders.Count)
				throw new ArgumentException("Scene with build index " + buildIndex + " is not registered");
			return _builders[buildIndex].name;
		}

		private static AsyncOperation Queue(string name, LoadSceneMode mode, int frames)
		{
			// An unregistered scene throws here, while Unity logs an error and loads nothing.
			if (!_builders.Any(b => b.name == name))
				throw new ArgumentException("Scene '" + name + "' is not registered");
			var op = new AsyncOperation();
			_pending.Add(new Pending { op = op, name = name, mode = mode, frames = frames });
			return op;
		}

		/// <summary>Called at the start of each frame: loads move on, and finished ones build their scene.</summary>
		internal static void Advance()
		{
			foreach (Pending p in _pending.ToList())
			{
				if (p.frames > 0)
				{
					p.frames--;
					p.op.progress = 0.9f * (LoadFrames - p.frames) / LoadFrames;
					continue;
				}
				if (!p.op.allowSceneActivation)
				{
					p.op.progress = 0.9f;
					continue;
				}
				_pending.Remove(p);
				Build(p);
			}
		}

		private static void Build(Pending p)
		{
			int index = _builders.FindIndex(b => b.name == p.name);
			if (p.mode == LoadSceneMode.Single)
				foreach (SceneRecord s in _loaded.ToList())
					Unload(s);
			var record = new SceneRecord { name = p.name, buildIndex = index, loaded = true };
			_loaded.Add(record);
			if (p.mode == LoadSceneMode.Single || _active == null)
				_active = record;
			Engine.BuildDeferred(() =>
			{
				SceneRecord outer = SceneRecord.Loading;
				SceneRecord.Loading = record;
				try
				{
					_builders[index].build();
				}
				finally
				{
					SceneRecord.Loading = outer;
				}
			});
			p.op.Complete();
			sceneLoaded?.Invoke(new Scene(record), p.mode);
		}

		/// <summary>
		/// Unloading finishes within the call, and its roots are destroyed at once. Unlike Unity,
		/// nothing stops the last loaded scene from being unloaded.
		/// </summary>
		private static AsyncOperation Unload(SceneRecord record)
		{
			var op = new AsyncOperation();
			if (record != null && _loaded.Remove(record))
			{
				foreach (GameObject go in new Scene(record).GetRootGameObjects())
					Object.DestroyImmediate(go);
				record.loaded = false;
				if (_active == record)
					_active = _loaded.FirstOrDefault();
				sceneUnloaded?.Invoke(new Scene(record));
			}
			op.Complete();
			return op;
		}

		internal static void Reset()
		{
			_loaded.Clear();
			_pending.Clear();
			_active = null;
			sceneLoaded = null;
			sceneUnloaded = null;
		}
	}
}
