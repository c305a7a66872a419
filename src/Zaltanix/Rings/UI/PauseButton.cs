using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Pauses the battle, stopping game time and showing the pause menu, and a second click resumes it.
	/// </summary>
	public class PauseButton : MonoBehaviour
	{
		[SerializeField] private PauseBattleMenu pauseMenu;

		private bool paused;
		private float timeScaleBeforePause = 1f;

		public void OnButtonClick()
		{
			paused = !paused;
			if (paused)
			{
				timeScaleBeforePause = Time.timeScale;
				Time.timeScale = 0f;
				pauseMenu.ShowMenu();
			}
			else
			{
				Time.timeScale = timeScaleBeforePause;
			}
		}
	}
}
