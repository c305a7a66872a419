using System.Collections.Generic;

namespace Zaltanix.Rings.Base.Merchant
{
	/// <summary>
	/// A merchant's offer: item i gives amount[i] of item_data[i] (of kind item_type[i]) for price[i]
	/// of resource[i]. Its purchases are cleared every minutes_to_refresh, or at once for
	/// refresh_price of resource_refresh.
	/// </summary>
	public class MerchantShopStaticModel
	{
		public string id;
		public string resource_refresh;
		public int refresh_price;
		public int minutes_to_refresh;
		public List<string> item_ids = new List<string>();
		public List<string> item_type = new List<string>();
		public List<string> item_data = new List<string>();
		public List<int> amount = new List<int>();
		public List<string> resource = new List<string>();
		public List<int> price = new List<int>();
	}
}
