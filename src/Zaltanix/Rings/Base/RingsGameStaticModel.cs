using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.resources;
using Zaltanix.Rings.Base.Merchant;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Base
{
	/// <summary>
	/// The game's static data, with the Rings character templates, the merchants, the skill costs,
	/// the zones' levels and temples, and the battle level areas registered for the battle scene.
	/// </summary>
	public class RingsGameStaticModel : GameStaticModel<
		InAppStaticModel,
		InGameStaticModel,
		ResourceStaticModel,
		RingsCharacterStaticModel,
		LevelingStaticModel,
		ItemStaticModel,
		BuildingStaticModel,
		InventoryStaticModel,
		ConfigurationStaticModel,
		GachaSpinStaticModel,
		BundleModel>
	{
		public enum DIFFICULT_TYPE
		{
			EASY,
			MEDIUM,
			HARD
		}

		public Dictionary<string, SkillStaticModel> skills = new Dictionary<string, SkillStaticModel>();
		public Dictionary<string, EffectStaticModel> effects = new Dictionary<string, EffectStaticModel>();
		public Dictionary<string, ZoneLevelModel> zoneLevels = new Dictionary<string, ZoneLevelModel>();
		public Dictionary<string, TempleStaticModel> temples = new Dictionary<string, TempleStaticModel>();
		private Dictionary<string, LevelAreaStaticModel> levelAreas = new Dictionary<string, LevelAreaStaticModel>();

		public SkillStaticModel GetSkillStaticModelById(string id)
		{
			return skills[id];
		}

		public EffectStaticModel GetEffectStaticModelById(string id)
		{
			return effects[id];
		}

		public ZoneLevelModel GetZoneLevelModel(string id)
		{
			return zoneLevels[id];
		}

		/// <summary>
		/// The ids of the zone's levels at that difficulty, in the data's order.
		/// </summary>
		public List<string> GetZoneLevelModelKeysByZoneAndDifficult(string zone, DIFFICULT_TYPE difficult)
		{
			var keys = new List<string>();
			foreach (var level in zoneLevels.Values)
			{
				if (level.zone == zone && level.difficult == difficult)
				{
					keys.Add(level.id);
				}
			}
			return keys;
		}

		/// <summary>
		/// The zones that have levels, chapters and temples alike, in the order of their first
		/// level.
		/// </summary>
		public List<string> GetZoneModelKeys()
		{
			var keys = new List<string>();
			foreach (var level in zoneLevels.Values)
			{
				if (!keys.Contains(level.zone))
				{
					keys.Add(level.zone);
				}
			}
			return keys;
		}

		public int GetZoneModelCount()
		{
			return GetZoneModelKeys().Count;
		}

		public TempleStaticModel GetTempleById(string id)
		{
			return temples[id];
		}

		public LevelAreaStaticModel GetLevelAreaStaticModelById(string id)
		{
			return levelAreas[id];
		}

		/// <summary>
		/// Registers a level area, replacing any with the same id.
		/// </summary>
		public void AddLevelAreaStaticModel(string id, LevelAreaStaticModel levelArea)
		{
			levelAreas[id] = levelArea;
		}

		public Dictionary<string, MerchantShopStaticModel> merchants = new Dictionary<string, MerchantShopStaticModel>();

		public Dictionary<string, SkillLevelUpCost> skill_costs = new Dictionary<string, SkillLevelUpCost>();

		public IEnumerable<string> MerchantsIds { get { return merchants.Keys; } }

		/// <summary>
		/// The merchant of that id; null when there is none.
		/// </summary>
		public MerchantShopStaticModel GetMerchant(string id)
		{
			MerchantShopStaticModel merchant;
			merchants.TryGetValue(id, out merchant);
			return merchant;
		}

		/// <summary>
		/// The cost of raising a skill past that tier; null when there is none.
		/// </summary>
		public SkillLevelUpCost GetSkillCostByTier(string tier)
		{
			SkillLevelUpCost cost;
			skill_costs.TryGetValue(tier, out cost);
			return cost;
		}
	}
}
