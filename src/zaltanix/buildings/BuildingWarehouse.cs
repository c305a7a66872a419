using Zaltanix.Core.Game.Base.Warehouses;

namespace zaltanix.buildings
{
    /// <summary>
    /// The player's buildings by id; a building refers to no other object.
    /// </summary>
    public class BuildingWarehouse : DataWarehouse<Building>
    {
    }
}
