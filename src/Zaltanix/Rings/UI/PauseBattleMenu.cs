/*
 * Battle pause menu: ShowMenu reveals a DoozyUI element; Continue clicks the pause button to
 * resume and hides the element; Leave ends the injected battle as a defeat and hides it.
 */
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using UnityEngine;
using Zenject;

namespace Zaltanix.Rings.UI
{
	public class PauseBattleMenu : MonoBehaviour
	{
		#region Zenject

		[Inject] private BattleManager battleManager;

		#endregion

		[SerializeField] private PauseButton pauseButton;

		[SerializeField] private DoozyUI.UIElement uiElement;

		public void ShowMenu()
		{
			uiElement.Show(false);
		}

		public void OnContinueButtonClick()
		{
			pauseButton.OnButtonClick();
			uiElement.Hide(false);
		}

		public void OnLeaveButtonClick()
		{
			battleManager.FinishBattle(ConfigGameplay.BATTLE_RESULT.DEFEAT);
			uiElement.Hide(false);
		}
	}
}
