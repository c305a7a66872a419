/*
 * Declares a quest menu holding mission widgets, a title and a cooldown label, whose lifecycle
 * overrides only forward to the base menu while both blocking hooks do nothing.
 */
namespace Zaltanix.Rings.UI {
    using System.Collections.Generic;
    using UnityEngine;
    using TMPro;

    public class QuestMenuUI : BaseMenuUI
    {
        public List<MissionWidget> missionWidgets;
        public TMP_Text titleLabel;
        public TMP_Text cooldownLabel;

        public override void Initialize()
        {
            base.Initialize();
        }

        public override void FreeResources()
        {
            base.FreeResources();
        }

        protected override void BlockingMenu()
        {
            
        }

        protected override void UnBlockingMenu()
        {

        }
    }

}
