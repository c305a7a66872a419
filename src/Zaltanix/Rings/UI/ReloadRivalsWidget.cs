using System;
using TMPro;
using UnityEngine;
using zaltanix.coreserver.controllers;
using Zaltanix.ExtensionMethods;
using Zenject;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Shows the time left until the arena's rivals are renewed, counted by the CountDown on the same object.
	/// </summary>
	public class ReloadRivalsWidget : MonoBehaviour
	{
		[Inject]
		private ServerTimeController _serverTime;

		public TMP_Text timeLabel;

		/// <summary>
		/// _lastRefreshTime in Unix seconds, _refreshTime in minutes.
		/// </summary>
		public void Init(long _lastRefreshTime, int _refreshTime)
		{
			DateTime nextRefresh = DateTimeOffset.FromUnixTimeSeconds(_lastRefreshTime).UtcDateTime.AddMinutes(_refreshTime);
			TimeSpan left = nextRefresh - _serverTime.GetServerTime();
			UpdateLabel(left);
			CountDown countDown = GetComponent<CountDown>();
			countDown.Init(left, UpdateLabel, null);
			countDown.StartCountDown();
		}

		public void Dispose()
		{
			GetComponent<CountDown>().Stop();
		}

		private void UpdateLabel(TimeSpan _left)
		{
			timeLabel.text = _left.ToUnits(-1, RingsMiscExtensions.TIME_UNIT.SECOND, RingsMiscExtensions.TIME_UNIT.DAY, true);
		}
	}
}
