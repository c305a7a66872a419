/*
 * Shows a resource either as an icon with an amount or as plain text, and forwards button clicks
 * to callbacks held in ResourceWidgetData. Awake records the starting colours, so ShowAsEnabled
 * can restore them after ShowAsDisabled has greyed the widget. Initialize rewires the button,
 * refreshes and shows the widget as enabled. UpdateData changes only the amount and refreshes.
 */
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
    public class ResourceWidget : BaseWidget
    {
        Color currentBackgroundColor;
        Color currentLabelColor;

        public Image background;
        public Image image;
        public TMP_Text amountLabel;
        public TMP_Text onlyTextLabel;
        public Button button;


        ResourceWidgetData data { get { return (ResourceWidgetData)baseData; } set { baseData = value; } }

        void Awake()
        {
            // The background is optional; without one, the active colour is kept as its stored
            // colour.
            if (background != null) { currentBackgroundColor = background.color; } else { currentBackgroundColor = ConfigUI.activeColor; }
            // amountLabel is read without a null check, so it must be assigned.
            currentLabelColor = amountLabel.color;
        }

        public override void Initialize(BaseWidgetData _data)
        {
            base.Initialize(_data);


            if (button != null)
            {
                // Clearing first stops handlers from stacking when Initialize runs more than once
                // on the same button.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(OnClickWidget);
            }

            Refresh();
            ShowAsEnabled();
        }

        void OnClickWidget()
        {
            if (data.onClickCallback != null) { data.onClickCallback(); }
            // Both callbacks fire if both are set; the string one receives sFunction.
            if (data.onClickStringCallback != null) { data.onClickStringCallback(data.sFunction); }
        }

        public void ShowAsDisabled()
        {
            image.color = amountLabel.color = ConfigUI.deactiveColor;
            if (onlyTextLabel != null) { onlyTextLabel.color = ConfigUI.deactiveColor; }
            if (background != null) { background.color = ConfigUI.deactiveColor; }
        }

        public void ShowAsEnabled()
        {
            image.color = ConfigUI.activeColor;
            amountLabel.color = currentLabelColor;
            if (onlyTextLabel != null) { onlyTextLabel.color = currentLabelColor; }
            if (background != null) { background.color = currentBackgroundColor; }
        }


        public override void Refresh()
        {

            image.sprite = data.icon;
            image.gameObject.SetActive(data.icon != null);

            if (data.isText)
            {
                amountLabel.text = data.text;

                // Without onlyTextLabel, the text goes into amountLabel, and the icon stays
                // visible if one is set.
                if (onlyTextLabel != null)
                {
                    onlyTextLabel.gameObject.SetActive(true);
                    amountLabel.gameObject.SetActive(false);
                    image.gameObject.SetActive(false);
                    onlyTextLabel.text = data.text;
                }
            }
            else
            {
                // "n0" groups digits by the current culture; where that is a comma, 12345 becomes
                // "12,345" and then "12.345".
                amountLabel.text = string.Format("{0:n0}", data.amount).Replace(",", ".");
                // A maxAmount of 0 or less adds nothing; 500 with 1000 shows "500/1.000".
                if (data.maxAmount > 0) { amountLabel.text += "/" + string.Format("{0:n0}", data.maxAmount).Replace(",", "."); }

                if (onlyTextLabel != null)
                {
                    onlyTextLabel.gameObject.SetActive(false);
                    amountLabel.gameObject.SetActive(true);
                    image.gameObject.SetActive(data.icon != null);
                    onlyTextLabel.text = data.text;
                }
            }
        }
        public override void FreeResources()
        {
            base.FreeResources();
            // Restores the enabled colours, so a later use does not start greyed out.
            ShowAsEnabled();
        }
        protected override void BlockingWidget()
        {

        }
        protected override void UnBlockingWidget()
        {

        }

        public void UpdateData(int _amount)
        {
            data.amount = _amount;
            Refresh();
        }

    }
}
