/*
 * Subclasses ItemDynamicModel, adding only a public parameterless constructor.
 */
using zaltanix.corebase;

namespace Zaltanix.Rings.Items
{
	public class RingsItemDynamicModel : ItemDynamicModel
	{
		public RingsItemDynamicModel() { }
	}
}
