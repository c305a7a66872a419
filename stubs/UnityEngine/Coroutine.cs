// Stand-in for UnityEngine's coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		private readonly List<Coroutine> _waiters = new List<Coroutine>();
		private object _waitingOn;
		private float _resumeAt;
		private int _yieldFrame;

		internal MonoBehaviour Owner { get; }
		internal IEnumerator Root { get; }
		internal string MethodName { get; set; }
		internal bool Done { get; private set; }

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Owner = owner;
			Root = routine;
			_stack.Push(routine);
		}

		internal void Stop()
		{
			Done = true;
			_stack.Clear();
		}

		/// <summary>Whether what it waits on is over; a plain yield waits one frame.</summary>
		internal bool Ready()
		{
			if (Done)
				return false;
			switch (_waitingOn)
			{
				case Coroutine c: return c.Done;
				case WaitForSeconds _: return Time.time >= _resumeAt - 1e-4f;
				case WaitForSecondsRealtime _: return Time.unscaledTime >= _resumeAt - 1e-4f;
				case AsyncOperation op: return op.isDone;
				case CustomYieldInstruction y: return !y.keepWaiting;
				default: return Time.frameCount > _yieldFrame;
			}
		}

		/// <summary>Runs the routine to its next wait; a nested routine runs inside it.</summary>
		internal void Step()
		{
			while (_stack.Count > 0 && !Done)
			{
				IEnumerator top = _stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (Done)
					return;
				if (!more)
				{
					_stack.Pop();
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					_stack.Push(nested);
					continue;
				}
				_waitingOn = current;
				_yieldFrame = Time.frameCount;
				if (current is Coroutine child && !child.Done)
					child._waiters.Add(this);
				if (current is WaitForSeconds w)
					_resumeAt = Time.time + w.seconds;
				else if (current is WaitForSecondsRealtime r)
					_resumeAt = Time.unscaledTime + r.waitTime;
				if ((current is Coroutine || current is AsyncOperation) && Ready())
					continue;
				return;
			}
			Done = true;
			foreach (Coroutine waiter in _waiters)
				if (waiter.Ready())
					waiter.Step();
			_waiters.Clear();
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Treated as a plain yield, so the coroutine resumes in the next frame's coroutine pass rather
	/// than at the end of the current frame as in Unity.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current { get { return null; } }

		public bool MoveNext() { return keepWaiting; }

		public void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime;
		private readonly float _until;

		public WaitForSecondsRealtime(float time)
		{
			waitTime = time;
			_until = Time.unscaledTime + time;
		}

		public override bool keepWaiting { get { return Time.unscaledTime < _until; } }
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> _predicate;

		public WaitUntil(Func<bool> predicate) { _predicate = predicate; }

		public override bool keepWaiting { get { return !_predicate(); } }
	}

	public sealed class WaitWhile : CustomYieldInstruction
	{
		private readonly Func<bool> _predicate;

		public WaitWhile(Func<bool> predicate) { _predicate = predicate; }

		public override bool keepWaiting { get { return _predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation = true;

		public virtual bool isDone { get; internal set; }

		public virtual float progress { get; internal set; }

		public event Action<AsyncOperation> completed;

		internal void Complete()
		{
			progress = 1f;
			isDone = true;
			completed?.Invoke(this);
		}
	}
}
