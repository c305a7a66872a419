/*
 * Shows a compact character portrait with an icon, background colour, level, a label line and an
 * experience bar. Clicks report the character's id through the data's callback. Initialize stores
 * the data, rebinds the button and draws straight away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// Light character widget
    /// </summary>
    public class LightCharacterWidget : BaseWidget
    {
        public Image iconCharacter;

        public Image backGround;

        public TMP_Text levelLabel;

        public TMP_Text nameLabel;

        public Image iconRole;

        public Button button;

        public Scrollbar expScroll;

        public GameObject levelWidget;

        #region MVC
        private LightCharacterWidgetData data
        {
            get => (LightCharacterWidgetData)baseData;
            set => baseData = value;
        }

        public override void Initialize(BaseWidgetData _data)
        {
            data = (LightCharacterWidgetData)_data;
            // Only a null argument reaches this check; data of another type already fails in the
            // cast above.
            if (data == null)
            {
                throw new Exception("Fallo al inicializar el PortraitWidget");
            }

            if (button != null)
            {
                // Listeners are cleared first, so initializing the same widget again leaves one
                // click handler and not several.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(OnClickWidget);
            }
            Refresh();
        }

        private void OnClickWidget()
        {
            // With no callback set, a click does nothing.
            data.onClickCallback?.Invoke(data.idCharacter);
        }

        public override void Refresh()
        {
            // A negative level hides the level badge; the label below is still written.
            var levelEnabled = data.level >= 0;
            levelWidget.SetActive(levelEnabled);
            iconCharacter.sprite = data.iconChar;
            backGround.color = data.backgroundColor;
            levelLabel.text = data.level.ToString();
            nameLabel.text = data.levelLabel;
            // Scrollbar.size is limited to 0..1, so percentExp acts as a fraction: 0.25 fills a
            // quarter of the bar.
            expScroll.size = data.percentExp;
        } 
        #endregion MVC


        #region Block/Unblock
        protected override void BlockingWidget()
        {
        }

        protected override void UnBlockingWidget()
        {
        }
        #endregion Block/Unblock

        public override void FreeResources()
        {
            base.FreeResources();
        }
    }
}
