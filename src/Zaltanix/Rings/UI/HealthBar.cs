/*
 * Health bar widget that floats over a battle character. Initialize records the bar's full width
 * and its height, and it must run before Show or UpdateValue, which use them. Show stores the
 * maximum, sets the level text and positions the widget over a GameObject. UpdateValue sets the
 * bar width in proportion to the current value. Buff icons are loaded from BattleCanvas only for a
 * listed set of effect types and tracked in a list; Finish unloads them all before the base
 * cleanup.
 */
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.corebase;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;

namespace Zaltanix.Rings.UI
{
    public class HealthBar : UIWidget
    {
        [SerializeField]
        private Image progressBar;
        [SerializeField]
        private TextMeshProUGUI levelText;
        [SerializeField]
        private GameObject buffsPlaceholder;

        private RectTransform rectTransform;
        private float maxProgressBarSize;
        private float verticalBarSize;
        private float currentProgressBarValue;
        private float maxValue;

        private List<BuffIcon> buffsIcons = new List<BuffIcon>();

        public void Initialize()
        {
            rectTransform = progressBar.GetComponent<RectTransform>();
            // The width at Initialize is taken as the full-health width, so the bar must be at
            // full size when Initialize runs.
            maxProgressBarSize = rectTransform.sizeDelta.x;
            verticalBarSize = rectTransform.sizeDelta.y;
        }

        public void Show(GameObject go, string level, float maxValue, float currentValue = float.MinValue)
        {
            // Moving the widget to sibling index 0 draws it behind the widgets that come after it
            // under the same parent.
            transform.GetComponent<RectTransform>().SetSiblingIndex(0);
            this.maxValue = maxValue;
            // Show only computes the scaled value; the bar's width on screen changes on the next
            // UpdateValue.
            currentProgressBarValue = currentValue / maxValue * maxProgressBarSize;
            levelText.text = level;
            SetPositionByGameObject(go);
        }

        public void UpdateValue(float currentValue)
        {
            // The value is scaled to the full width; for example, 50 of 200 on a 120-wide bar
            // gives a width of 30. The height is kept from Initialize.
            currentProgressBarValue = currentValue / maxValue * maxProgressBarSize;
            rectTransform.sizeDelta = new Vector2(currentProgressBarValue, verticalBarSize);
        }

        public void AddBuff(Buff buff, IAssetProvider assetProvider)
        {
            // Effect types not listed in IsValidBuff produce no icon and are not tracked.
            if (!IsValidBuff(buff.EffectType))
            {
                return;
            }
            BuffIcon buffIcon = BattleCanvas._instance.Load<BuffIcon>();
            buffIcon.Show(this, buff, assetProvider);
            buffsIcons.Add(buffIcon);
        }

        public void RemoveBuff(BuffIcon buffIcon)
        {
            buffsIcons.Remove(buffIcon);
            // Icons are removed from the list and handed back through the Unload call matching the
            // Load in AddBuff.
            BattleCanvas._instance.Unload<BuffIcon>(buffIcon);
        }

        public bool IsValidBuff(EffectType type)
        {
            switch (type)
            {
                case EffectType.DEFENSE_BUFF:
                case EffectType.DEFENSE_DEBUFF:
                case EffectType.MAGIC_DEFENSE_BUFF:
                case EffectType.MAGIC_DEFENSE_DEBUFF:
                case EffectType.ATTACK_BUFF:
                case EffectType.ATTACK_DEBUFF:
                case EffectType.AGILITY_BUFF:
                case EffectType.AGILITY_DEBUFF:
                case EffectType.BARRIER_BUFF:
                case EffectType.BARRIER_DEBUFF:
                case EffectType.INTELLIGENCE_BUFF:
                case EffectType.INTELLIGENCE_DEBUFF:
                case EffectType.SLEEP_BUFF:
                case EffectType.SLEEP_DEBUFF:
                case EffectType.INMUNITY_BUFF:
                case EffectType.INMUNITY_DEBUFF:
                case EffectType.CONFUSION_BUF:
                case EffectType.CONFUSION_DEBUFF:
                case EffectType.DEFERRED_DAMAGE_BUFF:
                case EffectType.DEFERRED_DAMAGE_DEBUFF:
                case EffectType.POISON_DEBUFF:
                case EffectType.HEALTH_BUFF:
                case EffectType.STUN:
                case EffectType.PROVOKED:
                case EffectType.PROVOKER:
                    return true;
                default:
                    return false;
            }
        }

        public GameObject GetBuffsPlaceholder()
        {
            return buffsPlaceholder;
        }

        public override void Finish()
        {
            // Iterates backward because RemoveBuff deletes each entry from the same list during
            // the loop.
            for (int i = buffsIcons.Count - 1; i >= 0; i--)
            {
                RemoveBuff(buffsIcons[i]);
            }
            base.Finish();
        }
    }
}
