using System;
using System.Collections;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Counts a time down by seconds of game time, telling each second what is left and then that it ended.
	/// </summary>
	public class CountDown : MonoBehaviour
	{
		private TimeSpan remaining;
		private Action<TimeSpan> onTick;
		private Action onFinish;
		private Coroutine running;

		public void Init(TimeSpan _time, Action<TimeSpan> _onTick, Action _onFinish)
		{
			remaining = _time;
			onTick = _onTick;
			onFinish = _onFinish;
		}

		public void StartCountDown()
		{
			Stop();
			running = StartCoroutine(Count());
		}

		public void Stop()
		{
			if (running != null)
			{
				StopCoroutine(running);
				running = null;
			}
		}

		private IEnumerator Count()
		{
			while (remaining > TimeSpan.Zero)
			{
				yield return new WaitForSeconds(1f);
				remaining -= TimeSpan.FromSeconds(1);
				if (onTick != null)
				{
					onTick(remaining < TimeSpan.Zero ? TimeSpan.Zero : remaining);
				}
			}
			running = null;
			if (onFinish != null)
			{
				onFinish();
			}
		}
	}
}
