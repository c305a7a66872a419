/*
 * Registers the game's static and dynamic data models with Zenject: one shared static model serves
 * both its interface and its concrete type, and a cached "localplayer" dynamic model is shared by
 * id.
 */
using zaltanix.corebase;
using Zenject;

namespace Zaltanix.Game
{
    public class DIGameDataInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<IGameStaticModel>().To<GameStaticModel>().FromResolve();
            Container.Bind<GameStaticModel>().AsSingle().NonLazy();

            Container.Bind<GameDynamicModel>().WithId("localplayer").AsCached().NonLazy();
            Container.Bind<GameDynamicModel>();
            Container.Bind<IGameDynamicModel>().WithId("localplayer").To<GameDynamicModel>().AsCached().NonLazy();

            // Without an id, FromResolve goes through the scope-less GameDynamicModel binding
            // above, not the "localplayer" one.
            Container.Bind<IGameDynamicModel>().To<GameDynamicModel>().FromResolve();
        }
    }
}
