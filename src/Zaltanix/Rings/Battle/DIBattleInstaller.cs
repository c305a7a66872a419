using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.UI;
using Zenject;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// A battle scene's bindings: its battle manager and HUD, the skill queue and its visuals, and
	/// the factories of fighters, skills and effects, one of each for the scene.
	/// </summary>
	public class DIBattleInstaller : MonoInstaller<DIBattleInstaller>
	{
		public BattleManager battleManager;
		public UIBattleController uiBattleController;

		public override void InstallBindings()
		{
			Container.Bind<BattleManager>().FromInstance(battleManager);
			Container.Bind<UIBattleController>().FromInstance(uiBattleController);
			Container.Bind<SkillManager>().AsSingle();
			Container.Bind<VisualSkillProcessor>().AsSingle();
			Container.Bind<ModelFactory>().AsSingle();
			Container.Bind<EffectControllerFactory>().AsSingle();
			Container.Bind<RingsBattleCharacterControllerFactory>().AsSingle();
			Container.Bind<RingsBattleCharacterModelFactory>().AsSingle();
			Container.Bind<IAssetProvider>().To<ResourcesAssetProvider>().AsSingle();
		}
	}
}
