using System.Collections.Generic;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.resources;
using Zaltanix.Rings.Base.Merchant;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Base
{
	/// <summary>
	/// The game's static data, with the Rings character templates and the merchants.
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
	}
}
