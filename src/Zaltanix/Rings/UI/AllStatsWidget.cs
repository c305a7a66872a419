/*
 * Fills a fixed pool of stat widgets from a stat dictionary. Regular stats come first, in the
 * dictionary's enumeration order, and are built with the helper flag set to true. CRIT and
 * CRIT_DMG then follow with the flag set to false, and any leftover slots are hidden. Initialize
 * stores the data through the base class and calls Refresh, which can run again later on the same
 * slot pool. The data class only carries the stats and the asset provider passed to the helper.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Gameplay.Skill;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Grid of hero stats. Regular stats are shown first in dictionary order, then CRIT and
	/// CRIT_DMG last, with a different display flag.
	/// </summary>
	public class AllStatsWidget : BaseWidget
    {
        private AllStatsWidgetData data { get { return (AllStatsWidgetData)baseData;} set { baseData = value; } }

        public GridLayoutGroup grid;
        public List<StatWidget> statWidgets;
        public TMPro.TMP_Text titleLabel;

        /// <summary>
        /// Keys are compared with case-sensitive string Equals, so a key such as "crit" would be
        /// shown as a regular stat.
        /// </summary>
        private const string CRIT_LABEL = "CRIT";
        private const string CRIT_DMG_LABEL = "CRIT_DMG";

        public override void Initialize(BaseWidgetData _data)
        {
            base.Initialize(_data);
            Refresh();
        }

        public override void Refresh()
        {
            // The next free slot, shared by all three passes, so crit entries land right after the
            // last regular stat. With 5 regular stats and 8 widgets, CRIT takes slot 5, CRIT_DMG
            // takes slot 6, and slot 7 is hidden.
            int statInUseCounter = 0; 
            titleLabel.text = LanguageWrapper.Get("BU_ONECHAR_MENU_TITLE_STATS", LanguageSheetType.BUILDER);
			StatWidgetData statData;

            foreach (var statValue in data.stats)
            {
                if (!statValue.Key.Equals(CRIT_LABEL) && !statValue.Key.Equals(CRIT_DMG_LABEL))
                {
	                // Extra regular stats beyond the widget count are skipped silently.
	                if (statInUseCounter < statWidgets.Count)
	                {

		                // The true flag marks a regular stat; both crit entries below pass false.
		                statData = WidgetHelpers.StatWidgetHelper.GetData(data.assetProvider,statValue.Key, statValue.Value, true);
		                statWidgets[statInUseCounter].Initialize(statData);
		                statInUseCounter++;	

	                }
                }
            }
            
            // Like the extra regular stats, a crit entry with no widget left is skipped.
            if (data.stats.ContainsKey(CRIT_LABEL) && statInUseCounter < statWidgets.Count)
            {
	            statData = WidgetHelpers.StatWidgetHelper.GetData(data.assetProvider, CRIT_LABEL, data.stats[CRIT_LABEL], false);
	            statWidgets[statInUseCounter].Initialize(statData);
	            statInUseCounter++;
            }

            if (data.stats.ContainsKey(CRIT_DMG_LABEL) && statInUseCounter < statWidgets.Count)
            {
	            statData = WidgetHelpers.StatWidgetHelper.GetData(data.assetProvider, CRIT_DMG_LABEL, data.stats[CRIT_DMG_LABEL], false);
	            statWidgets[statInUseCounter].Initialize(statData);
	            statInUseCounter++;
            }

            // Hides the unused slots that remain from an earlier, larger stat set.
            for (int i = statInUseCounter;  i < statWidgets.Count; i++)
            {
                statWidgets[i].Disable();
            }
        }

        public override void FreeResources()
        {
            base.FreeResources();
        }

        protected override void BlockingWidget()
        {
        }

        protected override void UnBlockingWidget()
        {
        }
	}

    public class AllStatsWidgetData : BaseWidgetData
    {
        public Dictionary<string, StatValue> stats;
        public IAssetProvider assetProvider;
        
        /// <summary>
        /// The dictionary is stored as given, not copied, so Refresh shows whatever it holds at
        /// that time.
        /// </summary>
        public AllStatsWidgetData(Dictionary<string, StatValue> _stats, IAssetProvider _assetProvider)
        {
			stats = _stats;
            assetProvider = _assetProvider;
        }
    }
}
