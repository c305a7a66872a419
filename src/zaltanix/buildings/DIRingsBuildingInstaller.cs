/*
 * Like the plain building installer, except that requests for BuildingSystem get the
 * RingsBuildingSystem, which NonLazy creates as soon as the container is built.
 */
using UnityEngine;
using Zenject;
using Zaltanix.Rings.Buildings;

namespace zaltanix.buildings
{
    public class DIRingsBuildingInstaller : MonoInstaller<DIRingsBuildingInstaller>
    {
        private BuildingsController _buildings = new BuildingsController();
        public override void InstallBindings()
        {
            Container.Bind<Building>();
            Container.Bind<BuildingsController>().FromInstance(_buildings).AsSingle();
            // FromResolve forwards to the RingsBuildingSystem binding below, so both types share
            // one instance.
            Container.Bind<BuildingSystem>().To<RingsBuildingSystem>().FromResolve();
            Container.Bind<RingsBuildingSystem>().AsSingle().NonLazy();
        }
    }
}
