using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.resources;
using Zaltanix.Rings.Base.Merchant;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Base
{
	/// <summary>
	/// The game's static data, with the Rings character templates, the merchants and the skill
	/// costs.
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
