/*
 * Closes the generic base static model over this game's eleven static data types, from in-app and
 * in-game data through to bundles, and adds no members of its own.
 */
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using zaltanix.resources;

namespace Zaltanix.Game
{
	public class GameStaticModel : zaltanix.corebase.GameStaticModel<
        InAppStaticModel,
        InGameStaticModel,
        ResourceStaticModel,
        CharacterStaticModel,
		LevelingStaticModel,
		ItemStaticModel,
        BuildingStaticModel,
        InventoryStaticModel,
        ConfigurationStaticModel,
        GachaSpinStaticModel,
        BundleModel
    >{

	}
}
