/*
 * Toggles the battle between automatic and manual play and updates the button label. Each call
 * reads automaticBattle from the battle config, so the label and the toggle follow whatever mode
 * BattleManager currently holds.
 */
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;
using zaltanix.corebase;
using Zenject;
using Zaltanix.Rings.Gameplay;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.RingsCharacter;
using TMPro;

namespace Zaltanix.Rings.UI
{
    public class ManualAutoButton : MonoBehaviour
    {
        [Inject]
        private BattleManager battleManager;
        [Inject]
        private UIBattleController uiBattleController;

        [SerializeField]
        private TextMeshProUGUI autoManualText;

        public void Initialize()
        {
            if (battleManager.GetBattleConfig().automaticBattle)
            {
                SetAutomaticBattleText();
            } else
            {
                SetManualBattleText();
            }
        }

        public void OnManualAutoButton()
        {
            if (battleManager.GetBattleConfig().automaticBattle)
            {
                battleManager.SetBattleAutomaticMode(false, false);
                SetAutomaticBattleText();
            } else
            {
                SetManualBattleText();
                RingsBattleCharacterController characterController = battleManager.GetCurrentTurnCharacter();
                if (characterController != null)
                {
                    // If the current turn's character is waiting for a skill choice, the second
                    // argument is set to true and a skill is picked at once, so that turn does not
                    // wait for input that is no longer expected.
                    if (characterController.waitingForSkillFlag)
                    {
                        battleManager.SetBattleAutomaticMode(true, true);
                        characterController.SelectSkillToLaunch();
                    }
                    else
                    {
                        battleManager.SetBattleAutomaticMode(true, false);
                    }
                } 
                else
                {
                    battleManager.SetBattleAutomaticMode(true, false);
                }
                // The skill buttons and target arrows are hidden after switching to automatic
                // mode.
                uiBattleController.HideSkillsButtons();
                uiBattleController.UnloadArrows();
            }
        }

        private void SetAutomaticBattleText()
        {
            autoManualText.text = Language.Get("BA_AUTO_BUTTON", "BATTLE");
        }

        private void SetManualBattleText()
        {
            autoManualText.text = Language.Get("BA_MANUAL_BUTTON", "BATTLE");
        }

    }

}
