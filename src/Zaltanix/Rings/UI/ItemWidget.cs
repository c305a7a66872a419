/*
 * Extends the coloured button with item details: a more-icon, a quantity label, a selection
 * highlight and a rarity icon, all filled from ItemWidgetData after the base button refresh. Only
 * moreIcon must be assigned; each of the other parts is skipped when left unset.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace Zaltanix.Rings.UI
{
    public class ItemWidget : ActiveColorButtonWidget
    {
        public Image moreIcon;

        public TMP_Text quantityLabel;

        public Image selectedEffect;

        public Image rareIcon;

        private ItemWidgetData data
        {
            get => (ItemWidgetData)baseData;
            set => baseData = value;
        }

        public override void Refresh()
        {
            base.Refresh();
            
            moreIcon.gameObject.SetActive(data.showMore);
            if (quantityLabel != null)
            {
                quantityLabel.text = data.GetQuantityString();
                // Only numeric quantities are coloured; a text quantity keeps whatever colour the
                // label already has.
                if (data.UseQuantityColor)
                {
                    quantityLabel.color = data.GetQuantityColor();
                }
            }

            if (selectedEffect != null)
            {
                selectedEffect.color = ConfigResources.GetRarityColor(data.itemID);
                selectedEffect.gameObject.SetActive(data.isActive);
            }

            if (rareIcon != null)
            {
                // Enabled first and switched off again below when there is no rare sprite, so an
                // icon shown for earlier data does not stay visible.
                rareIcon.enabled = true;
                rareIcon.sprite = data.spriteRareIcon;
                rareIcon.color = ConfigResources.GetRarityColor(data.itemID);

                if (data.spriteRareIcon == null)
                {
                    rareIcon.enabled = false;
                }
            }

            if (button != null)
            {
                // Names the button's GameObject after the item id.
                button.gameObject.name = data.itemID;
            }
        }
    }
}
