/*
 * Specializes DataWarehouse for Player, adding no members of its own.
 */
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.warehouses
{
    public class PlayerWarehouse : DataWarehouse<Player>
    {
    }
}
