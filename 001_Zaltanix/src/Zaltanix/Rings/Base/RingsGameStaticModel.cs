using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.resources;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Base
{
	/// <summary>
	/// The game's static data, with the Rings character templates.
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
	}
}
