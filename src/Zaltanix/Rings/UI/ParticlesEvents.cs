using System;
using System.Collections;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// A summoning effect: its particles loop until told to stop, then it reaches the point where
	/// the hero appears and, a moment later, ends.
	/// </summary>
	public class ParticlesEvents : MonoBehaviour
	{
		[SerializeField] private ParticleSystem loopParticles;
		[SerializeField] private float secondsToInvokePoint = 1f;
		[SerializeField] private float secondsToFinish = 1f;

		private bool looping;
		private Action onInvokePoint;
		private Action onFinish;

		public void StartParticles(Action _onInvokePoint, Action _onFinish)
		{
			onInvokePoint = _onInvokePoint;
			onFinish = _onFinish;
			looping = true;
			loopParticles.Play();
			StartCoroutine(Run());
		}

		public void StopLoopParticles()
		{
			looping = false;
		}

		/// <summary>
		/// Ends the effect at once, skipping the invoke point.
		/// </summary>
		public void ForceFinish()
		{
			StopAllCoroutines();
			Finish();
		}

		private IEnumerator Run()
		{
			while (looping)
			{
				yield return null;
			}
			yield return new WaitForSeconds(secondsToInvokePoint);
			if (onInvokePoint != null)
			{
				onInvokePoint();
			}
			yield return new WaitForSeconds(secondsToFinish);
			Finish();
		}

		private void Finish()
		{
			looping = false;
			loopParticles.Stop();
			Action finished = onFinish;
			onFinish = null;
			if (finished != null)
			{
				finished();
			}
		}
	}
}
