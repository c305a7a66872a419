// Stand-in for UnityEngine.Events: runtime listeners, and the persistent ones a scene file holds, which a clone keeps, pointed at its own objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		private readonly List<Delegate> _listeners = new List<Delegate>();
		private readonly List<Delegate> _persistent = new List<Delegate>();

		protected void Add(Delegate d) { _listeners.Add(d); }

		/// <summary>Adds a listener as the scene file holds it (what the editor's persistent-listener tools do).</summary>
		public void AddPersistentListener(Delegate d) { _persistent.Add(d); }

		/// <summary>The persistent listeners, each re-pointed from an object of the cloned tree to its clone.</summary>
		internal void CopyPersistent(UnityEventBase to, Func<Object, Object> map)
		{
			foreach (Delegate d in _persistent)
				to._persistent.Add(d.Target is Object target ? Delegate.CreateDelegate(d.GetType(), map(target), d.Method) : d);
		}

		protected void Remove(Delegate d) { _listeners.Remove(d); }

		protected void Raise(params object[] args)
		{
			foreach (Delegate d in _persistent.Concat(_listeners).ToList())
				d.DynamicInvoke(args);
		}

		public void RemoveAllListeners() { _listeners.Clear(); }

		public int GetPersistentEventCount() { return _persistent.Count; }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }

		public void RemoveListener(UnityAction call) { Remove(call); }

		public void Invoke() { Raise(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }

		public void RemoveListener(UnityAction<T0> call) { Remove(call); }

		public void Invoke(T0 arg0) { Raise(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }

		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }

		public void Invoke(T0 arg0, T1 arg1) { Raise(arg0, arg1); }
	}
}
