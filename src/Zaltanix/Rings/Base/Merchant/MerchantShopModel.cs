namespace Zaltanix.Rings.Base.Merchant
{
	/// <summary>
	/// A merchant as the shop shows it: its offer and the player's purchases there.
	/// </summary>
	public class MerchantShopModel
	{
		public MerchantShopStaticModel staticModel;
		public MerchantShopDynamicModel dynamicModel;

		public MerchantShopModel(MerchantShopStaticModel staticModel, MerchantShopDynamicModel dynamicModel)
		{
			this.staticModel = staticModel;
			this.dynamicModel = dynamicModel;
		}
	}
}
