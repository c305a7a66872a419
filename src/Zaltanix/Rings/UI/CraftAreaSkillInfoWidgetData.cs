/*
 * Carries everything the skill info panel shows, together with the two callbacks it raises, all
 * set once through the constructor. levelText turns isBlocked and level into the localized line
 * shown under the title.
 */
using Zaltanix.Core.Game.AssetsProviders;
using System;
using System.Collections.Generic;

namespace Zaltanix.Rings.UI
{
    public class CraftAreaSkillInfoWidgetData : BaseWidgetData
    {
        public string idSkill;
        public string name;
        public int level;
        public string description;
        public bool canImprove;
        public IAssetProvider assetProvider;
        /// <summary>
        /// Localization keys, one for each row of the panel's level list, read from the LEVELUP
        /// sheet.
        /// </summary>
        public List<string> skillLevels;
        public Action backCallback;
        /// <summary>
        /// Handed to the improve button together with idSkill.
        /// </summary>
        public Action<string> improveCallback;
        public List<MaterialAmount> resources;
        public bool isBlocked;

        public CraftAreaSkillInfoWidgetData(string _idSkill, bool _canImprove, string _name, string _description, int _level, bool _isBlocked, List<string> _skillLevels, Action _backCallback, Action<string> _improveCallback, List<MaterialAmount> _resources, IAssetProvider _assetProvider)
        {
            this.isBlocked = _isBlocked;
            this.resources = _resources;
            this.improveCallback = _improveCallback;
            this.canImprove = _canImprove;
            this.idSkill = _idSkill;
            this.name = _name;
            this.level = _level;
            this.description = _description;
            this.assetProvider = _assetProvider;
            this.skillLevels = _skillLevels;
            this.backCallback = _backCallback;
        }

        /// <summary>
        /// A blocked skill shows the BU_SKILL_BLOCKED text instead of a number; otherwise a level
        /// of 3 is formatted into the BU_LEVEL pattern of the BUILDER sheet.
        /// </summary>
        public string levelText
        {
            get
            {
                if (isBlocked)
                {
                    return LanguageWrapper.Get("BU_SKILL_BLOCKED", LanguageSheetType.BUILDER);
                }
                return string.Format(LanguageWrapper.Get("BU_LEVEL", LanguageSheetType.BUILDER), level);
            }
        }
    }
}
