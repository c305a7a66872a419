/*
 * Fixes the generic base dynamic model to this game's player, character, item, building, inventory
 * and progress model types, and adds no members of its own.
 */
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Progress;

namespace Zaltanix.Game
{
    public class GameDynamicModel : zaltanix.corebase.GameDynamicModel<
        PlayerDynamicModel,
        CharacterDynamicModel,
        ItemDynamicModel,
        BuildingDynamicModel,
        InventoryDynamicModel,
        ProgressDynamicModel>
    {

    }
}
