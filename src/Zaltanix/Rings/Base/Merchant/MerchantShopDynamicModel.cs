using System.Collections.Generic;

namespace Zaltanix.Rings.Base.Merchant
{
	/// <summary>
	/// The player's state at a merchant: the items bought since the last refresh, and when that was
	/// (Unix seconds).
	/// </summary>
	public class MerchantShopDynamicModel
	{
		public List<string> purchased_items = new List<string>();
		public long last_refresh;
	}
}
