using zaltanix.warehouses;

namespace Zaltanix.Rings.Inventories
{
	/// <summary>
	/// The player's inventories, under the name the Rings battle asks for.
	/// </summary>
	public class RingsInventoryWarehouse : InventoryWarehouse
	{
	}
}
