/*
 * Battle HUD controller reached through a static instance. It shows the wave progress bar, the
 * level, chapter and wave labels, the skill buttons and the end-of-battle menu. Skill choice
 * starts in SkillButtonSelected, which stores the acting character and skill, positions characters
 * and shows one arrow per valid target. It ends in OnCharacterChoosen, which hides the buttons and
 * hands the skill and target to the acting character. Timed steps run as coroutines whose waits
 * shrink as the configured battle speed grows.
 */
using UnityEngine;
using System;
using DoozyUI;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Core.Game.AssetsProviders;
using Zenject;
using TMPro;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.UI;
using Zaltanix.UI.Widgets;
using System.Linq;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.Gameplay.Skill;

namespace Zaltanix.Rings.UI
{
    public class UIBattleController : MonoBehaviour
	{
        [Inject]
		private BattleManager battleManager;

		/// <summary>
		/// Assigned in Awake, so the most recently awakened controller is the one reached
		/// statically.
		/// </summary>
		public static UIBattleController _instance;

		public GameObject progressBarPlaceholder;
        [SerializeField]
		private ProgressBar progressBar;
        [SerializeField]
        private UIElement newWaveBanner;
        [SerializeField]
        private TextMeshProUGUI newWaveText;
        [SerializeField]
        private UIBattleSkills battleSkills;
        [SerializeField]
        private EndBattleMenu endBattleMenu; 
        [SerializeField]
        private SkillDescriptionPanel skillDescriptionPanel;
        [SerializeField]
        private TextMeshProUGUI levelText;
        [SerializeField]
        private TextMeshProUGUI campaingText;
        [SerializeField]
        private TextMeshProUGUI waveText;
        [SerializeField]
        private ManualAutoButton manualAutoButton;
        [Inject]
        private IAssetProvider assetManager;
        private RingsBattleCharacterController skillTurnOwner;
        private RingsSkillModel skillModelSelected;
        private bool arrowsAreVisible;
        /// <summary>
        /// Arrows loaded from BattleCanvas for the current selection; UnloadArrows hands them back.
        /// </summary>
        private List<ArrowButtonWidget> arrows = new List<ArrowButtonWidget>();
        /// <summary>
        /// Targets of the selected skill. If it is null after selection, the skill fires at once
        /// with no target.
        /// </summary>
        private List<RingsBattleCharacterController> targetCharactersForSelectedSkill = new List<RingsBattleCharacterController>();

		private void Awake()
		{
			_instance = this;
		}

        public void Initialize()
        {
            if(progressBar != null)
            {
                progressBar.Show();
            }

            // Automatic battles never show skill buttons.
            if (battleManager.GetBattleConfig().automaticBattle)
            {
                HideSkillsButtons();
            }
            
            skillDescriptionPanel.Initialize();
            manualAutoButton.Initialize();

            SetLevelNameWidget();
        }

        private void SetLevelNameWidget()
        {
            var levelId = battleManager.GetBattleConfig().levelName;
            // Expects three underscore-separated parts: "A_B_C" gives chapter "A" and level "C".
            // Any other shape is treated as an arena battle with no level or wave label.
            var splits = levelId.Split('_');
            if (splits.Length == 3)
            {
                var levelTextValue = splits[2];
                var chapterTextValue = splits[0];
                levelText.text = LanguageWrapper.Get("BA_LEVEL_TEXT", "BATTLE") + " " + levelTextValue;
                // Temple levels take their chapter title from the config's chapterName instead of
                // the split parts.
                if (battleManager.GetBattleConfig().levelName.Contains("TEMPLE"))
                {
                    campaingText.text = LanguageWrapper.Get("CH_" + battleManager.GetBattleConfig().chapterName + "_NAME", LanguageSheetType.CHAPTERS);
                } else
                {
                    campaingText.text = LanguageWrapper.Get("CH_" + chapterTextValue + "_" + levelTextValue, "CHAPTERS");
                }
                UpdateWaveText();
            } else
            {
                levelText.text = string.Empty;
                waveText.text = string.Empty;
                campaingText.text = LanguageWrapper.Get("BA_ARENA_TEXT", "BATTLE");
            }
            
        }

        private void UpdateWaveText()
        {
            // The wave index is zero-based, so the first wave reads as 1.
            waveText.text = LanguageWrapper.Get("BA_WAVE_TEXT", "BATTLE") + " " + (battleManager.GetCurrentWaveIndex() +1);
        }

        public void Clear()
        {
            progressBar.Clear();
        }

        public ProgressBar GetProgressBar()
        {
            if (progressBar == null)
            {
                // Only logs; the null is still returned to the caller.
                Debug.LogError("#UIBattleController# Error trying to access the progress bar before being initialized");
            }
            return progressBar;
        }

		/// <summary>
		/// Moves every icon of the progress bar, then runs the callback after a short delay.
		/// </summary>
		public void UpdateProgressbar(Action callback = null)
		{
            progressBar.UpdateAllProgress();
            if (callback != null)
            {
                // Started by name, with the callback passed as the coroutine's single argument.
                StartCoroutine("WaitAndExecuteCallback", callback);
            }

        }

        public void UpdateProgressBarById(string id)
        {
            progressBar.UpdateProgress(id);
        }
        
        public void ConfigureSkillsButtons(string id)
        {
            var character = battleManager.GetActiveCharacterById(id);
            var skills = character.GetSkillsList();
            battleSkills.ShowButtons(character, skills, assetManager);
        }

        public void SkillButtonSelected(SkillBattleButton selectedButton, RingsSkillModel skillModel, RingsBattleCharacterController owner, int pos)
		{
            skillTurnOwner = owner;
            skillModelSelected = skillModel;
            skillDescriptionPanel.ShowDescription(skillModelSelected.Id);
            // Arrows from any previous selection are removed before the new one is set up.
            UnloadArrows();
            foreach(var button in battleSkills.buttons)
            {
                if(button != selectedButton)
                {
                    button.UnSelect();
                }
            }
            // Skills on cooldown or passive skills only show their description, and no targeting
            // starts.
            if(skillModelSelected.Cooldown > 0 || skillModelSelected.IsPassiveSkill)
            {
                return;
            }
            targetCharactersForSelectedSkill.Clear();            
            // CUSTOM remains when the skill has no effect controllers. The target list then stays
            // empty but not null, so no arrows appear and nothing fires.
            EffectTargetType eTargetType = EffectTargetType.CUSTOM;
            if(skillModelSelected.EffectControllers.Count > 0)
            {                
                // Only the first effect decides both character placement and target type.
                EffectTargetType firstEffectTargetType = skillModelSelected.EffectControllers[0].GetModel().EffectTargetType;                
                if (EffectTargetTypeSetCharacterInOriginalPositions(firstEffectTargetType))
                {
                    battleManager.SetCharactersOriginalPositions();
                }
                else
                {
                    battleManager.SetCharactersLocalSkillPositions();
                }
                eTargetType = skillModelSelected.EffectControllers[0].GetModel().EffectTargetType;
                targetCharactersForSelectedSkill = battleManager.GetAllCharactersByTargetType(owner.ID, eTargetType);
            }
            if (targetCharactersForSelectedSkill != null)
            {                
                ShowArrows(eTargetType);
            } else
            {
                OnCharacterChoosen(string.Empty);
            }
        }

        /// <summary>
        /// TEAM, TEAM_ALL and TEAM_RND keep characters in their original positions; every other
        /// type moves them to skill positions.
        /// </summary>
        bool EffectTargetTypeSetCharacterInOriginalPositions(EffectTargetType eTargetType)
        {
            if (eTargetType == EffectTargetType.TEAM || eTargetType == EffectTargetType.TEAM_ALL ||
                eTargetType == EffectTargetType.TEAM_RND)
            {
                return true;
            } else
                return false;
        }

        public void SkillButtonUnSelected(SkillBattleButton selectedButton, RingsSkillModel skillModel)
        {
            skillDescriptionPanel.HideDescription();
            UnloadArrows();
            // OnCharacterChoosen dereferences both fields, so it must not run between an unselect
            // and the next select.
            skillTurnOwner = null;
            skillModelSelected = null;
        }

        void SetCharacterSelectableState(CharacterSelectableState state)
        {
            for(int i = 0; i < targetCharactersForSelectedSkill.Count; i++)
            {
                targetCharactersForSelectedSkill[i].SetCharacterSelectableState(state);
            }
        }

        private void ShowArrows(EffectTargetType eTargetType)
        {
            // The flag lets UnloadArrows undo this state later.
            arrowsAreVisible = true;
            SetCharacterSelectableState(CharacterSelectableState.SELECTABLE);
            arrows.Clear();
            for (int i = 0; i < targetCharactersForSelectedSkill.Count; i++)
            {
                var arrow = BattleCanvas._instance.Load<ArrowButtonWidget>();
                ConfigGameplay.ELEMENT_COMPARISION comparision;
                // Plain TEAM targets are always marked STRONGER, while TEAM_ALL and TEAM_RND still
                // compare elements like enemy targets.
                if (eTargetType != EffectTargetType.TEAM)
                {
                    comparision = ConfigGameplay.CompareElements(skillTurnOwner.GetElementType(), targetCharactersForSelectedSkill[i].GetElementType());
                } else
                {
                    comparision = ConfigGameplay.ELEMENT_COMPARISION.STRONGER;
                }
                arrow.Show(targetCharactersForSelectedSkill[i], comparision, (eTargetType == EffectTargetType.TEAM));
                arrows.Add(arrow);
            }          
        }

        /// <summary>
        /// The default empty id sends an empty target list. Any other id makes that character the
        /// single target and removes the arrows first.
        /// </summary>
        public void OnCharacterChoosen(string targetId = "")
        {
            _instance.HideSkillsButtons();
            List<RingsBattleCharacterController> targets = new List<RingsBattleCharacterController>();
            if (targetId != string.Empty)
            {
                UnloadArrows();
                var targetCharacter = battleManager.GetActiveCharacterById(targetId);                
                targets.Add(targetCharacter);
            }
            var effectTarget = new EffectTarget(skillTurnOwner, targets);
            skillTurnOwner.ChooseSKill(skillModelSelected, effectTarget);
            
        }

        public void UnloadArrows()
        {
            if (!arrowsAreVisible)
            {
                return;
            }
            // The arrows list is not emptied here; ShowArrows clears it before reuse.
            arrowsAreVisible = false;
            if (arrows != null)
            {
                for (int i = 0; i < arrows.Count; i++)
                {
                    BattleCanvas._instance.Unload(arrows[i]);
                }
            }
            for (int i = 0; i < targetCharactersForSelectedSkill.Count; i++)
            {
                targetCharactersForSelectedSkill[i].SetCharacterSelectableState(CharacterSelectableState.NOT_SELECTABLE);
            }
        }

        public void HideSkillsButtons()
        {
            skillDescriptionPanel.HideDescription();
            battleSkills.HideButtons();
        }
        
        public void ShowNextWaveBanner(Action onFinish)
        {                      
            StartCoroutine("ShowNextWaveBannerRoutine", onFinish);
            // The wave label updates immediately, while the banner coroutine runs alongside it.
            UpdateWaveText();
        }

        public void BackgroundClicked()
        {
            skillDescriptionPanel.HideDescription();
        }
        
        private IEnumerator ShowNextWaveBannerRoutine(Action onFinish)
        {
            // For the second wave of three, the format receives 2 and 3.
            newWaveText.text = string.Format(LanguageWrapper.Get("BA_WAVE_OF_TEXT", "BATTLE"), battleManager.GetCurrentWaveIndex() + 1, battleManager.GetBattleConfig().battleWaves.Count);
            newWaveBanner.Show(false);
            // The banner stays 3.5 s at speed 1 and 1.75 s at speed 2.
            yield return new WaitForSeconds(3.5f/ battleManager.GetBattleConfig().battleSpeed);
            newWaveBanner.Hide(false);
            if(onFinish != null)
            {
                onFinish.Invoke();
            }
        }

        public void ShowFinishBattleMenu(ConfigGameplay.BATTLE_RESULT victory, Dictionary<string, DynamicCharacterPreBattleInfo> prebattleCharsInfo, GachaPrizesModel[] prizes)
        {
            endBattleMenu.Show(victory, prebattleCharsInfo, prizes);

        }
        
        private IEnumerator WaitAndExecuteCallback(Action callback)
        {
            // Waits 0.5 s at speed 1 and 0.25 s at speed 2 before the callback runs.
            yield return new WaitForSeconds(0.5f / battleManager.GetBattleConfig().battleSpeed);
            callback();
        }
    }
}
