/*
 * Binds each warehouse class once as a single instance, created when the container starts rather
 * than on first use. Its interface and base-class bindings point at that instance through
 * FromResolve. So every IWarehouse<Item>, IWarehouse<RingsItem> and ItemWarehouse injected in the
 * scene is the same RingsItemWarehouse, and likewise for inventories, buildings and players.
 */
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.warehouses;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.Inventories;
using Zaltanix.Rings.Items;
using Zenject;

namespace zaltanix.game
{
    /// <summary>
    /// The warehouses of the player's buildings, items, inventories and other players, one of each for the
    /// scene.
    /// </summary>
    public class DIWarehousesInstaller : MonoInstaller<DIWarehousesInstaller>
    {
        public override void InstallBindings()
        {
            // FromResolve looks up the concrete binding instead of building another object;
            // without it each interface would get warehouses of its own.
            Container.Bind<IWarehouse<Building>>().To<BuildingWarehouse>().FromResolve();
            Container.Bind<BuildingWarehouse>().AsSingle().NonLazy();
            Container.Bind<IWarehouse<Item>>().To<RingsItemWarehouse>().FromResolve();
            Container.Bind<IWarehouse<RingsItem>>().To<RingsItemWarehouse>().FromResolve();
            Container.Bind<ItemWarehouse>().To<RingsItemWarehouse>().FromResolve();
            Container.Bind<RingsItemWarehouse>().AsSingle().NonLazy();
            Container.Bind<IWarehouse<Inventory>>().To<RingsInventoryWarehouse>().FromResolve();
            Container.Bind<InventoryWarehouse>().To<RingsInventoryWarehouse>().FromResolve();
            Container.Bind<RingsInventoryWarehouse>().AsSingle().NonLazy();
            Container.Bind<IWarehouse<Player>>().To<PlayerWarehouse>().FromResolve();
            Container.Bind<PlayerWarehouse>().AsSingle().NonLazy();
        }
    }
}
