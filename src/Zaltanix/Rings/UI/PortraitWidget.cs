/*
 * Shows a player's icon, name, clan name, level, experience bar and elo from a PortraitWidgetData.
 * Initialize stores the data through the base class and then calls Refresh, which copies each
 * value onto its UI element.
 */
using zaltanix.inapp;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace Zaltanix.Rings.UI
{
    public class PortraitWidget : BaseWidget
    {

        public Image playerIcon;
        public TMP_Text nameLabel;
        public TMP_Text clanNameLabel;
        public TMP_Text levelLabel;
        public Image experience;
        public TextMeshProUGUI elo;

        /// <summary>
        /// Casts baseData, so data of another type makes every Refresh throw.
        /// </summary>
        PortraitWidgetData data { get { return (PortraitWidgetData)baseData; } set { baseData = value; } }
        public override void Initialize(BaseWidgetData _data)
        {

            base.Initialize(_data);

            Refresh();
        }
        public override void FreeResources()
        {
            base.FreeResources();
        }
        public override void Refresh()
        {
            playerIcon.sprite = data.icon;
            nameLabel.text = data.name;
            clanNameLabel.text = data.clanName;
            levelLabel.text = data.level.ToString();
            // Unity clamps fillAmount to 0..1, so experience is read as a fraction of the bar.
            experience.fillAmount = data.experience;
            elo.text = data.elo.ToString();
        }
        /// <summary>
        /// Blocking and unblocking leave this widget unchanged.
        /// </summary>
        protected override void BlockingWidget()
        {

        }
        protected override void UnBlockingWidget()
        {

        }
    }
}
