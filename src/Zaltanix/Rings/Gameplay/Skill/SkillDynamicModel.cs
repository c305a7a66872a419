/*
 * Mutable per-player skill state: id, effect models by name, level and tier, with LevelUp setting
 * the tier to "TIER-" plus the new level.
 */
using Zaltanix.Rings.Gameplay.Effect;
using System.Collections.Generic;
using Zaltanix.Lang;

namespace Zaltanix.Rings.Gameplay.Skill
{
	public class SkillDynamicModel
	{
		public string id;
		public Dictionary<string, EffectModel> effects;
		public int level;
		public string tier;
		public SkillDynamicModel()
		{

		}
        
		internal void LevelUp()
		{
			level++;
			tier = "TIER-" + level;
		}
	}
}
