// Stand-in for DOTween's tweens: they advance with game time to their end value, then call OnComplete.
using System;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// One value going from its start to its end over a duration, eased, looped as set.
	/// </summary>
	public class Tween
	{
		private readonly Action<float> _apply;
		private readonly float _duration;
		private float _elapsed;
		private Ease _ease = Ease.Linear;
		private int _loops = 1;
		private LoopType _loopType;
		private Action _onComplete;

		internal object Target { get; }
		internal bool Done { get; private set; }

		/// <summary>apply sets the value at an eased position from 0 (start) to 1 (end).</summary>
		internal Tween(object target, float duration, Action<float> apply)
		{
			Target = target;
			_duration = duration;
			_apply = apply;
			DOTween.Add(this);
		}

		public Tween SetEase(Ease ease)
		{
			_ease = ease;
			return this;
		}

		/// <summary>loops of -1 loop forever.</summary>
		public Tween SetLoops(int loops, LoopType loopType)
		{
			_loops = loops;
			_loopType = loopType;
			return this;
		}

		public Tween SetAs(TweenParams tweenParams)
		{
			return SetEase(tweenParams.Ease);
		}

		public Tween OnComplete(Action action)
		{
			_onComplete = action;
			return this;
		}

		internal void Advance(float deltaTime)
		{
			_elapsed += deltaTime;
			int loop = _duration > 0 ? (int)(_elapsed / _duration) : int.MaxValue;
			if (_loops >= 0 && loop >= _loops)
			{
				Complete();
				return;
			}
			Show(loop, (_elapsed - loop * _duration) / _duration);
		}

		/// <summary>Jumps to the end value of the last loop and calls OnComplete.</summary>
		internal void Complete()
		{
			if (Done)
				return;
			Show(Math.Max(_loops, 1) - 1, 1f);
			Done = true;
			_onComplete?.Invoke();
		}

		internal void Kill() { Done = true; }

		private void Show(int loop, float position)
		{
			if (_loopType == LoopType.Yoyo && loop % 2 == 1)
				position = 1f - position;
			_apply(Easing.Evaluate(_ease, position));
		}
	}

	/// <summary>Settings given to tweens together.</summary>
	public class TweenParams
	{
		internal Ease Ease { get; private set; } = Ease.Linear;

		public TweenParams SetEase(Ease ease)
		{
			Ease = ease;
			return this;
		}
	}

	public enum LoopType { Yoyo }
}
