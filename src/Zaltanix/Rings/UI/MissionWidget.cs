/*
 * Mission entry panel that keeps labels for a mission's title, quantity and description, a list of
 * reward widgets and a collect button. Initialize passes the data to the base class and then calls
 * Refresh, and the block and unblock hooks change nothing.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// Mission entry with title, quantity, description, rewards and a collect button; Refresh fills
    /// nothing yet.
    /// </summary>
    public class MissionWidget : BaseWidget
    {

        public TMP_Text titleLabel;

        public TMP_Text quantityLabel;

        public TMP_Text descriptionLabel;

        public List<ResourceWidget> rewardWidgets;

        public ActiveColorButtonWidget collectButton;

        #region MVC
        /// <summary>
        /// The cast runs on every read, so data of another type throws InvalidCastException, while
        /// null data reads as null.
        /// </summary>
        private MissionWidgetData data
        {
            get => (MissionWidgetData)baseData;
            set => baseData = value;
        }

        public override void Initialize(BaseWidgetData _data)
        {
            base.Initialize(_data);
            Refresh();
        }

        public override void Refresh()
        {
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
     
    }
}
