/*
 * Zenject installer that binds each warehouse interface used by these tests (buildings,
 * characters, inventories, items and players) to a concrete warehouse. Each interface binding uses
 * FromResolve, so it resolves through the concrete type's own binding. That concrete binding is a
 * single, non-lazy instance, so every consumer of the interface gets the same object, created when
 * the container is set up.
 */
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.core.model.character;
using zaltanix.core.model.warehouses;
using zaltanix.corebase;
using zaltanix.warehouses;
using Zenject;

namespace Zaltanix.Tests.Warehouses
{
    public class DIChildWarehousesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            // Building warehouses resolve to ChildBuildingWarehouse, the type
            // TestChildBuildingWarehouseTask receives through IWarehouse<Building>.
            Container.Bind<IWarehouse<zaltanix.buildings.Building>>().To<ChildBuildingWarehouse>().FromResolve();
            // The interface binding above needs this concrete binding; without it, resolving the
            // interface would fail.
            Container.Bind<ChildBuildingWarehouse>().AsSingle().NonLazy();

            Container.Bind<IWarehouse<zaltanix.core.model.character.Character>>().To<CharacterWarehouse>().FromResolve();
            Container.Bind<CharacterWarehouse>().AsSingle().NonLazy();

            Container.Bind<IWarehouse<Inventory>>().To<InventoryWarehouse>().FromResolve();
            Container.Bind<InventoryWarehouse>().AsSingle().NonLazy();

            Container.Bind<IWarehouse<Item>>().To<ItemWarehouse>().FromResolve();
            Container.Bind<ItemWarehouse>().AsSingle().NonLazy();

            Container.Bind<IWarehouse<Player>>().To<PlayerWarehouse>().FromResolve();
            Container.Bind<PlayerWarehouse>().AsSingle().NonLazy();
        }
    }
}
