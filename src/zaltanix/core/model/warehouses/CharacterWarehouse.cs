/*
 * Holds the player's characters by id, with the base warehouse's behaviour.
 */
using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.core.model.warehouses
{
    public class CharacterWarehouse : DataWarehouse<Character>
    {
    }
}
