using zaltanix.corebase;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config;
using Zenject;

namespace Zaltanix.Rings.Base
{
	/// <summary>
	/// Binds the Rings game models, so that both the plain interfaces and the Rings types reach the
	/// same shared objects, the Rings game's settings and the battle level chosen;
	/// DIRingsServerCallsInstaller binds the local user.
	/// </summary>
	public class DIRingsGameDataInstaller : MonoInstaller
	{
		public RingsGameConfig ringsGameConfig;

		public override void InstallBindings()
		{
			Container.Bind<RingsGameConfig>().FromInstance(ringsGameConfig);
			Container.Bind<BattleLevelConfig>().AsSingle();

			Container.Bind<IGameStaticModel>().To<RingsGameStaticModel>().FromResolve();
			Container.Bind<RingsGameStaticModel>().AsSingle().NonLazy();

			// The local player's model is one object under the Rings type and the interface; an
			// unnamed request gets a new, empty model.
			Container.Bind<RingsGameDynamicModel>().WithId("localplayer").AsCached().NonLazy();
			Container.Bind<RingsGameDynamicModel>();
			Container.Bind<IGameDynamicModel>().WithId("localplayer").To<RingsGameDynamicModel>().FromResolve("localplayer");
			Container.Bind<IGameDynamicModel>().To<RingsGameDynamicModel>().FromResolve();
		}
	}
}
