using Zaltanix.Core.Game.Base.Warehouses;

namespace Zaltanix.Rings.Base.Merchant
{
	/// <summary>
	/// The merchants the player has a shop at, by merchant id.
	/// </summary>
	public class MerchantShopWarehouse : DataWarehouse<MerchantShopModel>
	{
	}
}
