/*
 * Shows one skill's detail panel for the crafting area: its title, description and current level,
 * one row for each further skill level, the material slots, and the improve and back buttons.
 * Initialize wires both buttons from CraftAreaSkillInfoWidgetData, whose improveCallback and
 * backCallback hand control back to the owner. Refresh then fills the labels, the level rows and
 * the item slots from the same data. The improve button's colour and its blocking both follow
 * canImprove.
 */
using System;
using zaltanix.corebase;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base;
using Zaltanix.Rings.RingsCharacter;
using System.Collections.Generic;
using Zaltanix.Rings.Base;
using UnityEngine;
using UnityEngine.UI;
namespace Zaltanix.Rings.UI
{

    public class CraftAreaSkillInfoWidget : BaseWidget
    {
        /// <summary>
        /// One row of the level list; go is toggled to show or hide the whole row at once.
        /// </summary>
        [Serializable]
        public class SkillLevelText
        {
            public TMPro.TMP_Text level;

            public TMPro.TMP_Text modifier;

            public GameObject go;
        }

        public TMPro.TMP_Text titleLabel;

        public TMPro.TMP_Text descriptionLabel;

        public TMPro.TMP_Text levelLabel;

        /// <summary>
        /// Fixed set of rows, filled in order by Refresh; rows past the end of the data's
        /// skillLevels are hidden.
        /// </summary>
        public List<SkillLevelText> levelList;

        /// <summary>
        /// Fixed pool of material slots: slot i shows resources[i], and slots past the resource
        /// count are disabled.
        /// </summary>
        public List<ItemWidget> itemsList;

        public ActiveColorButtonWidget improveButton;

        public ButtonWidget backButton;

        private CraftAreaSkillInfoWidgetData data
        {
            get => (CraftAreaSkillInfoWidgetData) baseData;
            set => baseData = value;
        }

        /// <summary>
        /// Read from ConfigUI each time it is accessed, not cached.
        /// </summary>
        public Color activeColor => ConfigUI.GetButtonActiveButton();

        public Color desactiveColor => ConfigUI.GetButtonDesactiveButton();

        public override void Initialize(BaseWidgetData _data)
        {
            // The button setup below reads this.data, which casts baseData, so it has to run after
            // base.Initialize.
            base.Initialize(_data);
            DoImproveButton();
            DoBackButton();
        }

        private void DoImproveButton()
        {
            string textButton = LanguageWrapper.Get("BU_CRAFT_BUTTON_IMPROVE");
            // canImprove chooses between the active and inactive colour, and the skill id goes to
            // the button as its function value next to improveCallback.
            ActiveColorButtonWidgetData data = new ActiveColorButtonWidgetData(this.data.canImprove, activeColor, desactiveColor, textButton, this.data.idSkill, null, this.data.improveCallback, null, null);

            improveButton.Initialize(data);

            // Blocking follows the same flag as the colour, so the two always agree.
            if (this.data.canImprove)
            {
                improveButton.UnBlockWidget();
            }
            else
            {
                improveButton.BlockWidget();
            }
        }

        private void RefreshItems()
        {
            for (int i = 0; i < itemsList.Count; i++)
            {
                // resources must not be null while itemsList has slots; with 2 resources and 4
                // slots, slots 0 and 1 are filled and slots 2 and 3 are disabled.
                if (i < data.resources.Count)
                {
                    // The 0 argument selects the numeric-quantity overload with a rare icon, so
                    // the slot shows myAmount / totalAmount coloured green or red, marked active,
                    // and has no click callback.
                    ItemWidgetData itemWidgetData = new ItemWidgetData(data.resources[i].materialID, "NAME", data.resources[i].myAmount, data.resources[i].totalAmount, false, true, Color.white, Color.white, 0, data.resources[i].sprite, data.resources[i].rareSprite, null);
                    itemsList[i].Initialize(itemWidgetData);
                    itemsList[i].Enable();
                }
                else
                {
                    itemsList[i].Disable();
                }
            }
        }

        public override void Refresh()
        {
            RefreshItems();
            titleLabel.text = data.name;
            descriptionLabel.text = data.description;
            levelLabel.text = data.levelText;

            for (int i = 0; i < levelList.Count; i++)
            {
                // A null skillLevels hides every row.
                if (data.skillLevels!=null && i<data.skillLevels.Count)
                {
                    levelList[i].go.SetActive(value: true);
                    // Each entry of skillLevels is a key, looked up in the LEVELUP sheet.
                    levelList[i].modifier.text = LanguageWrapper.Get(data.skillLevels[i], LanguageSheetType.LEVELUP);

                    // When the skill is unlocked, row 0 is labelled level 2 and row 1 level 3;
                    // when blocked, row 0 is labelled level 1.
                    var rowLevel = data.isBlocked ? i+1 : i + 2;
                    levelList[i].level.text = string.Format(LanguageWrapper.Get("BU_LEVEL"), rowLevel);
                }
                else
                {
                    levelList[i].go.SetActive(value: false);
                }
            }
        }

        private void DoBackButton()
        {
            ButtonWidgetData _data = new ButtonWidgetData(null, null, string.Empty, data.backCallback);
            backButton.Initialize(_data);
        }

        /// <summary>
        /// Blocking has no effect on this panel itself; the improve button is blocked on its own in
        /// DoImproveButton.
        /// </summary>
        protected override void BlockingWidget()
        {
        }

        protected override void UnBlockingWidget()
        {
        }
    }
}
