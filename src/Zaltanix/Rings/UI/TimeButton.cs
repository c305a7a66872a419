/*
 * Game speed toggle: Start applies the configured speed to Time.timeScale, and each press steps it
 * up by 1, wrapping to 1 past MaxGameSpeed. Each new speed is saved to the config and to
 * PlayerPrefs.
 */
using Zaltanix.Rings.Config;
using TMPro;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.UI
{
	public class TimeButton : MonoBehaviour
	{
		[Inject] private RingsGameConfig ringsGameConfig;
		[SerializeField] private TextMeshProUGUI timeText;
		private const string timeMultiplierString = "TIMEMULTIPLERVALUE";
		private int timeMultiplier = 1;

		private void Start()
		{
			timeText.text = string.Empty + ringsGameConfig.GameSpeed;
			Time.timeScale = ringsGameConfig.GameSpeed;
			timeMultiplier = (int)ringsGameConfig.GameSpeed;
		}

		public void OnTimeButton()
		{
			// With MaxGameSpeed 3, presses go 1, 2, 3, 1.
			timeMultiplier++;
			
			if(timeMultiplier > ringsGameConfig.MaxGameSpeed)
			{
				timeMultiplier = 1;
			}

			timeText.text = string.Empty + timeMultiplier;
			Time.timeScale = timeMultiplier;

			ringsGameConfig.GameSpeed = timeMultiplier;
			PlayerPrefs.SetInt(timeMultiplierString, timeMultiplier);
			PlayerPrefs.Save();
		}
	}
}
