// The host's part for the test scene: the warehouse binding that the game's own warehouses installer would make.
using zaltanix.buildings;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Host
{
	/// <summary>Binds the building warehouse that BuildingSystem reads, as DIChildWarehousesInstaller binds its own; the game has no warehouses installer yet.</summary>
	public class TestWarehousesInstaller : MonoInstaller
	{
		public override void InstallBindings()
		{
			Container.Bind<IWarehouse<Building>>().To<BuildingWarehouse>().FromResolve();
			Container.Bind<BuildingWarehouse>().AsSingle().NonLazy();
		}
	}
}
