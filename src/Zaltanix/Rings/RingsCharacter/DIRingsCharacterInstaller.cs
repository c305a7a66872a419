using zaltanix.core.model.character;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// The Rings form of the character bindings: characters are made as Rings characters and kept
	/// in one warehouse that answers for both kinds.
	/// </summary>
	public class DIRingsCharacterInstaller : MonoInstaller<DIRingsCharacterInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>>().To<RingsCharacterFactory>().AsSingle();
			Container.Bind<RingsCharacterWarehouse>().AsSingle().NonLazy();
			Container.Bind<IWarehouse<Character>>().To<RingsCharacterWarehouse>().FromResolve();
			Container.Bind<IWarehouse<RingsCharacterModel>>().To<RingsCharacterWarehouse>().FromResolve();
		}
	}
}
