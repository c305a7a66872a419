// Stand-in for the Unity player loop: what the host and tests drive frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Runs the message methods in Unity's order: Awake and OnEnable on activation, Start before the first
	/// Update, then Update, coroutines and invokes, LateUpdate, OnGUI, and destruction at the end of the frame.
	/// </summary>
	public static class Engine
	{
		private static readonly List<GameObject> _objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> _invokes = new List<InvokeEntry>();
		private static readonly List<(Object obj, float time)> _toDestroy = new List<(Object, float)>();
		private static readonly List<Behaviour> _deferred = new List<Behaviour>();
		private static readonly List<Task> _io = new List<Task>();
		private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>True while a scene is being built: activation waits until the build ends.</summary>
		internal static bool Deferred { get; private set; }

		private class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float due, repeat;
		}

		internal static void Register(GameObject go) { _objects.Add(go); }

		internal static void Unregister(GameObject go) { _objects.Remove(go); }

		internal static void Register(MonoBehaviour mb) { _behaviours.Add(mb); }

		internal static void Destroyed(MonoBehaviour mb)
		{
			_behaviours.Remove(mb);
			StopCoroutines(mb);
			CancelInvoke(mb, null);
			if (mb._awoken)
				Call(mb, "OnDestroy");
		}

		/// <summary>Objects of the loaded scenes and of DontDestroyOnLoad, in creation order.</summary>
		internal static IEnumerable<GameObject> SceneObjects()
		{
			return _objects.Where(go => !go._destroyed && go.transform.root.gameObject._scene != null).ToList();
		}

		internal static void Activate(Behaviour b)
		{
			if (Deferred)
			{
				if (!_deferred.Contains(b))
					_deferred.Add(b);
				return;
			}
			if (!b._awoken)
			{
				b._awoken = true;
				Call(b, "Awake");
			}
			if (b.enabled && !b._enableNotified && b.gameObject.activeInHierarchy && !b._destroyed)
			{
				b._enableNotified = true;
				Call(b, "OnEnable");
			}
		}

		internal static void Deactivate(Behaviour b)
		{
			_deferred.Remove(b);
			if (b is MonoBehaviour mb && !b.gameObject.activeInHierarchy)
				StopCoroutines(mb);
			if (b._enableNotified)
			{
				b._enableNotified = false;
				Call(b, "OnDisable");
			}
		}

		/// <summary>Builds a scene: objects made inside wake only after it, ordered by DefaultExecutionOrder.</summary>
		internal static void BuildDeferred(Action build)
		{
			bool outer = !Deferred;
			Deferred = true;
			try
			{
				build();
			}
			finally
			{
				if (outer)
				{
					Deferred = false;
					var pending = _deferred.OrderBy(ExecutionOrder).ToList();
					_deferred.Clear();
					foreach (Behaviour b in pending)
						if (!b._destroyed && b.gameObject.activeInHierarchy)
							Activate(b);
				}
			}
		}

		private static int ExecutionOrder(Behaviour b)
		{
			return b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0;
		}

		/// <summary>Calls a message method (public or not, declared on the type or a base) if it exists.</summary>
		internal static object Call(Object target, string method)
		{
			Type type = target.GetType();
			if (!_methods.TryGetValue((type, method), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				_methods[(type, method)] = m;
			}
			if (m == null)
				return null;
			try
			{
				return m.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			_coroutines.Add(c);
			c.Step();
			return c;
		}

		internal static void StopCoroutine(Coroutine c)
		{
			if (c != null)
				c.Stop();
		}

		internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in _coroutines.Where(c => c.Owner == owner && c.Root == routine).ToList())
				c.Stop();
		}

		internal static void StopCoroutine(MonoBehaviour owner, string methodName)
		{
			_coroutines.FirstOrDefault(c => c.Owner == owner && c.MethodName == methodName && !c.Done)?.Stop();
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in _coroutines.Where(c => c.Owner == owner).ToList())
				c.Stop();
		}

		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			_invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return _invokes.Any(i => i.owner == owner && i.method == method);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			_toDestroy.Add((obj, Time.time + delay));
		}

		/// <summary>Work outside the loop (a web request) that the next frame waits for, as if it finished within it.</summary>
		internal static void Track(Task io) { _io.Add(io); }

		/// <summary>Runs one frame.</summary>
		public static void Frame()
		{
			if (_io.Count > 0)
			{
				Task.WaitAll(_io.ToArray(), TimeSpan.FromSeconds(30));
				_io.RemoveAll(t => t.IsCompleted);
			}
			SceneManager.Advance();
			foreach (MonoBehaviour mb in Ordered())
				if (!mb._started && mb.isActiveAndEnabled && mb._awoken && !mb._destroyed)
				{
					mb._started = true;
					if (Call(mb, "Start") is IEnumerator routine)
						StartCoroutine(mb, routine);
				}
			foreach (MonoBehaviour mb in Ordered())
				if (mb._started && mb.isActiveAndEnabled && !mb._destroyed)
					Call(mb, "Update");
			foreach (Coroutine c in _coroutines.ToList())
				if (c.Ready())
					c.Step();
			_coroutines.RemoveAll(c => c.Done);
			foreach (InvokeEntry i in _invokes.ToList())
			{
				if (i.due > Time.time + 1e-4f || !_invokes.Contains(i))
					continue;
				if (i.repeat < 0)
					_invokes.Remove(i);
				else
					i.due += i.repeat;
				if (!i.owner._destroyed)
					i.owner.CallByName(i.method);
			}
			List<MonoBehaviour> ordered = Ordered();
			foreach (MonoBehaviour mb in ordered)
				if (mb._started && mb.isActiveAndEnabled && !mb._destroyed)
					Call(mb, "LateUpdate");
			GUILayout.BeginFrame();
			foreach (MonoBehaviour mb in ordered)
				if (mb._started && mb.isActiveAndEnabled && !mb._destroyed)
					Call(mb, "OnGUI");
			GUILayout.EndFrame();
			foreach (var entry in _toDestroy.ToList())
				if (entry.time <= Time.time + 1e-4f)
				{
					_toDestroy.Remove(entry);
					Object.DestroyImmediate(entry.obj);
				}
			Time.Advance();
		}

		private static List<MonoBehaviour> Ordered() { return _behaviours.OrderBy(ExecutionOrder).ToList(); }

		public static void RunFrames(int frames)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		/// <summary>Runs frames for that many seconds of real time, which game time follows unless timeScale changes it.</summary>
		public static void RunFor(float seconds) { RunFrames(Mathf.CeilToInt(seconds / Time.unscaledDeltaTime)); }

		/// <summary>Runs frames until the condition holds, or the seconds of real time run out; says which.</summary>
		public static bool RunUntil(Func<bool> condition, float seconds)
		{
			for (int i = Mathf.CeilToInt(seconds / Time.unscaledDeltaTime); i > 0; i--)
			{
				if (condition())
					return true;
				Frame();
			}
			return condition();
		}

		/// <summary>Destroys every object and clears time, scenes and, unless kept as a device keeps them, prefs, for a fresh run in the same process.</summary>
		public static void Reset(bool keepPrefs = false)
		{
			foreach (GameObject go in _objects.ToList())
				if (go.transform.parent == null)
					go.DestroyNow();
			_objects.Clear();
			_behaviours.Clear();
			_coroutines.Clear();
			_invokes.Clear();
			_toDestroy.Clear();
			_deferred.Clear();
			_io.Clear();
			Deferred = false;
			GUILayout.Reset();
			Time.Reset();
			if (!keepPrefs)
				PlayerPrefs.DeleteAll();
			SceneManager.Reset();
			Random.InitState(0);
		}
	}
}
