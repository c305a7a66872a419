/*
 * Animates one character's post-battle experience bar. Initialize fills in the level label, icons
 * and rarity stars and sizes the bar from the starting experience. Refresh then animates the bar
 * toward a target value in a coroutine; each call stops the previous animation. When the animation
 * ends it applies the new level and sets the next starting point: 0 after a level-up, the reached
 * value otherwise, or a full bar at max level. The intended sequence is one Initialize call
 * followed by Refresh calls that each advance at most one level.
 */
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.corebase;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;

namespace Zaltanix.Rings.UI
{
    public class EndBattleCharacterWidget : MonoBehaviour
    {
        [Inject(Id = "localplayer")]
        public IGameDynamicModel player;

        [Inject]
        public IAssetProvider assetProvider;

        [Inject]
        private IGameStaticModel gameStaticModel;

        [SerializeField]
        private Image experienceImageParent;
        [SerializeField]
        private Image experienceImage;
        [SerializeField]
        private Image characterIcon;
        [SerializeField]
        private Image iconRole;
        [SerializeField]
        private TMP_Text levelLabel;
        [SerializeField]
        private List<Image> stars;
        [SerializeField]
        private Color normalColor, maxColor;
        [SerializeField]
        private TMP_Text experienceValue, experiencMax;

        /// <summary>
        /// level is zero-based, which is why every label shows level + 1. startExperience is the
        /// point the next animation starts from.
        /// </summary>
        public int level, startExperience, maxExperience, finalExperience;
        private RingsCharacterStaticModel characterStatic;

        [SerializeField]
        private ParticleSystem levelUpParticles;

        private Coroutine addExperience;

        public void Initialize(int startExperience, int startLevel, string characterId, int experienceEarned)
        {
            // Falls back to the project container when the widget was not injected, so the widget
            // also works when created outside injection.
            if (gameStaticModel == null)
            {
                gameStaticModel = (RingsGameStaticModel)ProjectContext.Instance.Container.Resolve<IGameStaticModel>();
            }
            characterStatic = (RingsCharacterStaticModel)gameStaticModel.GetCharacter(characterId);
            level = startLevel;
            levelLabel.text = (level + 1).ToString();
            this.startExperience = startExperience;
            maxExperience = ConfigGameplay.GetMaxXPForLevel(level);
            // max_level - 1 is the last zero-based level. At that level the earned-value label is
            // swapped for the max label and the bar is drawn full.
            if (startLevel == characterStatic.max_level-1)
            {
                experienceValue.gameObject.SetActive(false);
                experiencMax.gameObject.SetActive(true);
                experienceImage.color = maxColor;
                startExperience = maxExperience;
                // The field was copied at the top, before the parameter was raised to the maximum,
                // so it has to be assigned again here.
                this.startExperience = startExperience;
            }
            else
            {
                experienceValue.text = experienceEarned.ToString();
                experienceValue.gameObject.SetActive(true);
                experiencMax.gameObject.SetActive(false);
                experienceImage.color = normalColor;
            }
            // The bar width is a fraction of the level's maximum; for example, 30 of 120 XP fills
            // a quarter of the parent's width.
            ResizeImageBar((float)startExperience / (float)maxExperience);
            // Icons are looked up by name, and a null result leaves the sprite that is already on
            // the Image.
            Sprite characterIconR = assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconCharacter(characterStatic.view, ConfigResources.TYPE_ICON.QUAD), false);
            if (characterIconR != null)
            {
                characterIcon.sprite = characterIconR;
            }
            Sprite iconRoleR = assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconDefault(characterStatic.ROL.ToString()), false);
            if (iconRoleR != null)
            {
                iconRole.sprite = iconRoleR;
            }
            FillStars(characterStatic.rarity);

        }

        public void Refresh(int level, int experience, float time)
        {
            this.finalExperience = experience;
            // The maximum comes from the level the widget currently shows, not from the level
            // argument. The target is clamped to it so the bar never overfills.
            maxExperience = ConfigGameplay.GetMaxXPForLevel(this.level);
            if (finalExperience > maxExperience)
            {
                finalExperience = maxExperience;
            }
            if (addExperience != null)
            {
                StopCoroutine(addExperience);
            }
            // The duration is scaled by the share of the bar still to fill. With time 1.4 and max
            // 120, going from 0 to 120 takes 1.4 s, and going from 60 to 120 takes 0.7 s.
            addExperience = StartCoroutine(AddExperience(time * (float)(finalExperience - startExperience) / (float)maxExperience, level));

        }
        private IEnumerator AddExperience(float duration, int level)
        {
            float currentTime = 0;
            float currentExperience = startExperience;
            // The loop runs 0.1 s past the duration. Mathf.Lerp clamps t at 1, so the final frames
            // draw exactly finalExperience.
            while(currentTime< duration+0.1f)
            {
                currentExperience = Mathf.Lerp(startExperience, finalExperience, currentTime/duration);
                ResizeImageBar(currentExperience / (float)maxExperience);
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // A level argument above the stored level means this step finished a level, so the
            // next animation starts from an empty bar and the level-up particles play.
            if(level > this.level)
            {
                startExperience = 0;
                levelUpParticles.Play();
                // The sound plays only when an AudioCollection instance exists; otherwise it is
                // skipped silently.
                if (AudioCollection._instance != null)
                {
                    AudioCollection._instance.Play(ConfigAudio.level_up_battle);
                }
            }
            else
            {
                startExperience = finalExperience;
            }
            this.level = level;
            levelLabel.text = (level + 1).ToString();
            if(level ==characterStatic.max_level - 1)
            {
                experienceValue.gameObject.SetActive(false);
                experiencMax.gameObject.SetActive(true);
                experienceImage.color = maxColor;
                // At max level the start point is pinned to the maximum, so any later Refresh
                // lerps from a full bar and keeps it full.
                startExperience = maxExperience;
            }else
            {
                experienceValue.gameObject.SetActive(true);
                experiencMax.gameObject.SetActive(false);
                experienceImage.color = normalColor;
            }
        }

        /// <summary>
        /// Shows the first amount stars and hides the rest. An amount of 0 or less hides them all,
        /// and an amount above stars.Count shows them all.
        /// </summary>
        private void FillStars(int amount)
        {
            for(int i = 0; i < stars.Count; i++)
            {
                if (i < amount)
                    stars[i].gameObject.SetActive(true);
                else
                    stars[i].gameObject.SetActive(false);
            }
        }

        private void ResizeImageBar(float size)
        {
            // The size is a fraction of the parent's current width; for example, 0.5 on a 300-unit
            // parent gives a 150-unit bar.
            experienceImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size * experienceImageParent.rectTransform.rect.width);
        }


    }
}
