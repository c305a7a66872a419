using zaltanix.corebase;
using Zenject;

namespace Zaltanix.Rings.Items
{
	/// <summary>
	/// The Rings form of the item bindings: the player's items are made as Rings items, which give
	/// their stat modifiers.
	/// </summary>
	public class DIRingsItemInstaller : MonoInstaller<DIRingsItemInstaller>
	{
		public override void InstallBindings()
		{
			Container.Bind<ItemDynamicModel>();
			Container.Bind<Item>().To<RingsItem>();
			Container.Bind<ItemSystem>().AsSingle();
			Container.Bind<Inventory>();
		}
	}
}
