/*
 * Binds the building types for a scene: Building with no scope, the BuildingsController created
 * with this installer, and one shared BuildingSystem.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.buildings
{
    public class DIBuildingInstaller : MonoInstaller<DIBuildingInstaller>
    {
        private BuildingsController _buildings = new BuildingsController();
        public override void InstallBindings()
        {
            Container.Bind<Building>();
            Container.Bind<BuildingsController>().FromInstance(_buildings).AsSingle();
            Container.Bind<BuildingSystem>().AsSingle();
        }
    }
}
