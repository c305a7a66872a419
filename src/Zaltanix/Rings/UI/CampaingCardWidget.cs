/*
 * Chapter card on the campaign map. Configure reads the local player's saved progress to decide
 * whether the chapter is open, then fills in the name, a two-digit chapter label and a completion
 * bar. A chapter opens when it is the first one, or when the previous chapter's easy progress has
 * reached that chapter's easy level count. Clicking an open card passes its zone key to the
 * callback, while clicking a locked card plays a short pulse on the lock icon. The static model is
 * cast once after injection, and Configure needs that cast result.
 */
using System;
using System.Collections;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Utils;
using Zaltanix.Rings.Utils.Localization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zaltanix.Rings.UI
{
    public class CampaingCardWidget : MonoBehaviour
    {
        [Inject(Id = "localplayer")]
        public zaltanix.corebase.IGameDynamicModel dynamicModel;
        [Inject]
        private zaltanix.corebase.IGameStaticModel gameModel;
        private RingsGameStaticModel ringsModel;
        [SerializeField]
        private Image backgroundImage;
        [SerializeField]
        private Image backgroundLockedImage;
        [SerializeField]
        private Image lockImage;
        [SerializeField]
        private Image currentProgressImage;
        [SerializeField]
        private TextMeshProUGUI currentProgressText;
        [SerializeField]
        private TextMeshProUGUI levelNameText;
        [SerializeField]
        private TextMeshProUGUI levelIndexText;
        [SerializeField]
        private Button GoButton;
        private string zoneKey;
        private Action<string> OnClick;
        private Vector3 localLockScale;
        private bool animatingLockflag;
        private bool locked = true;

        [Inject]
        private void OnInject()
        {
            // The cast throws if the bound static model is not a RingsGameStaticModel, and
            // Configure depends on ringsModel.
            ringsModel = (RingsGameStaticModel)gameModel;
        }
        
        public void Configure(string zoneKey, int index, Action<string> callback)
        {
            levelNameText.text = LocalizationSystem.Localize("CH_" + zoneKey + "_NAME", LocalizationSystem.ECategory.CHAPTERS);
            var indexStr = index.ToString();
            // Pads to two digits: 7 becomes "07", while 12 stays "12".
            if(index < 10)
            {
                indexStr = "0" + indexStr;
            }
            levelIndexText.text = LocalizationSystem.Localize("BU_MAPMENU_CHAPTER", LocalizationSystem.ECategory.BUILDER) + " " + indexStr;
            
            // A pulse cut short (object deactivated) leaves the lock enlarged; its base scale is
            // put back before being read.
            if (animatingLockflag) lockImage.rectTransform.localScale = localLockScale;
            // This base scale is what AnimateLock grows from and returns to.
            localLockScale = lockImage.rectTransform.localScale;
            animatingLockflag = false;
            this.zoneKey = zoneKey;
            this.OnClick = callback;
            int easyCount = ringsModel.GetZoneLevelModelKeysByZoneAndDifficult(zoneKey, RingsGameStaticModel.DIFFICULT_TYPE.EASY).Count;
            int mediumCount = ringsModel.GetZoneLevelModelKeysByZoneAndDifficult(zoneKey, RingsGameStaticModel.DIFFICULT_TYPE.MEDIUM).Count;
            int hardCount = ringsModel.GetZoneLevelModelKeysByZoneAndDifficult(zoneKey, RingsGameStaticModel.DIFFICULT_TYPE.HARD).Count;
            // For index 1 this looks up CHAPTER0_EASY, but the result is unused there because the
            // index == 1 test already opens the card.
            var progress = dynamicModel.GetProgressByTemplateId("CHAPTER" + (index - 1) + "_EASY");
            // Chapter 3, for example, opens only when CHAPTER2_EASY progress equals the number of
            // easy level keys in zone CHAPTER2; missing progress keeps it locked.
            if (index == 1 || (index > 1 && progress != null && progress.currentLevel == ringsModel.GetZoneLevelModelKeysByZoneAndDifficult("CHAPTER" + (index - 1), RingsGameStaticModel.DIFFICULT_TYPE.EASY).Count))
            {
                backgroundImage.gameObject.SetActive(true);
                backgroundLockedImage.gameObject.SetActive(false);
                lockImage.gameObject.SetActive(false);
                // Progress cascades: medium counts only once easy is fully done, and hard only
                // once medium is fully done.
                float currentCompleted = 0f;
                ProgressDynamicModel difficultyProgress = this.dynamicModel.GetProgressByTemplateId("CHAPTER" + index + "_EASY");
                if (difficultyProgress != null)
                {
                    currentCompleted += difficultyProgress.currentLevel;
                    if (easyCount == difficultyProgress.currentLevel)
                    {
                        difficultyProgress = this.dynamicModel.GetProgressByTemplateId("CHAPTER" + index + "_MEDIUM");
                        if (difficultyProgress != null)
                        {
                            currentCompleted += difficultyProgress.currentLevel;
                            if (mediumCount == difficultyProgress.currentLevel)
                            {
                                difficultyProgress = this.dynamicModel.GetProgressByTemplateId("CHAPTER" + index + "_HARD");
                                if (difficultyProgress != null)
                                {
                                    currentCompleted += difficultyProgress.currentLevel;
                                }
                            }
                        }
                    }
                }
                // Example: 10 easy, 10 medium and 10 hard levels, with easy complete and medium at
                // 5, gives 15 / 30 = 0.5.
                var currentProgress = currentCompleted / (easyCount + mediumCount + hardCount);
                currentProgressImage.fillAmount = currentProgress;
                // Truncates rather than rounds, so 0.666 shows as 66%.
                currentProgressText.text = ((int)(currentProgress * 100)) + "%";
                // Only unlocked cards forward clicks to the callback.
                locked = false;
            }
            else
            {
                backgroundImage.gameObject.SetActive(false);
                backgroundLockedImage.gameObject.SetActive(true);
                lockImage.gameObject.SetActive(true);
                currentProgressImage.fillAmount = 0;
                currentProgressText.text = "0%";
                locked = true;
            }
        }

        /// <summary>
        /// Unlike Configure, this writes the index without zero padding, so 7 shows as "7".
        /// </summary>
        public void SetChapterIndexLabel(int index)
        {
            levelIndexText.text = LocalizationSystem.Localize("BU_MAPMENU_CHAPTER", LocalizationSystem.ECategory.BUILDER) + " " + index;
        }

        public void OnButtonClicked()
        {
            // Locked clicks start at most one pulse at a time, because AnimateLock raises the flag
            // as soon as it begins.
            if (!animatingLockflag && locked)
            {
                // The coroutine is started by its method name, so renaming AnimateLock silently
                // breaks the pulse.
                StartCoroutine("AnimateLock");
            }
            if (OnClick != null && !locked)
            {
                OnClick(zoneKey);
            }
        }

        /// <summary>
        /// Grows the lock by 7% and then shrinks it back. Time advances at four times deltaTime, so
        /// each half takes about a quarter second. Vector3.Lerp clamps t, so an overshoot past 1
        /// lands exactly on the end scale.
        /// </summary>
        private IEnumerator AnimateLock()
        {
            animatingLockflag = true;
            var time = 0f;
            var finalLockScale = localLockScale * 1.07f;
            while (time < 1)
            {
                time += Time.deltaTime * 4f;
                var lockScale = Vector3.Lerp(localLockScale, finalLockScale, time);
                lockImage.rectTransform.localScale = lockScale;
                yield return new WaitForEndOfFrame();
            }
            time = 0f;
            while (time < 1)
            {
                time += Time.deltaTime * 4f;
                var lockScale = Vector3.Lerp(finalLockScale, localLockScale, time);
                lockImage.rectTransform.localScale = lockScale;
                yield return new WaitForEndOfFrame();
            }
            // The flag clears only after both halves finish. A pulse cut short leaves it set,
            // which Configure detects in order to restore the scale.
            animatingLockflag = false;
        }
    }
}
