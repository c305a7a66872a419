// Stand-in for DOTween's static entry point: keeps the running tweens and advances them each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DG.Tweening
{
	public static class DOTween
	{
		private static readonly List<Tween> _tweens = new List<Tween>();
		private static TweenRunner _runner;

		/// <summary>Tweens a value handed to the setter each frame.</summary>
		public static Tween To(Action<float> setter, float startValue, float endValue, float duration)
		{
			return new Tween(null, duration, p => setter(startValue + (endValue - startValue) * p));
		}

		internal static void Add(Tween tween)
		{
			_tweens.Add(tween);
			if (_runner == null)
				_runner = new GameObject("[DOTween]", SceneRecord.DontDestroy).AddComponent<TweenRunner>();
		}

		/// <summary>Advances every tween; one whose target was destroyed is dropped.</summary>
		internal static void Update(float deltaTime)
		{
			foreach (Tween tween in _tweens.ToList())
			{
				if (tween.Done)
					continue;
				if (tween.Target is UnityEngine.Object o && o == null)
					tween.Kill();
				else
					tween.Advance(deltaTime);
			}
			_tweens.RemoveAll(t => t.Done);
		}

		internal static void Complete(object target)
		{
			if (target == null)
				return;
			foreach (Tween tween in _tweens.Where(t => t.Target == target).ToList())
				tween.Complete();
			_tweens.RemoveAll(t => t.Done);
		}

		internal static void Kill(object target)
		{
			if (target == null)
				return;
			foreach (Tween tween in _tweens.Where(t => t.Target == target))
				tween.Kill();
			_tweens.RemoveAll(t => t.Done);
		}

		internal static void Clear() { _tweens.Clear(); }
	}

	/// <summary>The hidden object whose Update drives the tweens.</summary>
	internal class TweenRunner : MonoBehaviour
	{
		private void Update() { DOTween.Update(Time.deltaTime); }

		private void OnDestroy() { DOTween.Clear(); }
	}
}
