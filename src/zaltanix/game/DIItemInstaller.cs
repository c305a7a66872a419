/*
 * Binds the item types: item dynamic models, items and inventories with no scope, and ItemSystem
 * as one shared instance.
 */
using zaltanix.corebase;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
    public class DIItemInstaller : MonoInstaller<DIItemInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<ItemDynamicModel>();
            Container.Bind<Item>();
            Container.Bind<ItemSystem>().AsSingle();
            Container.Bind<Inventory>();
        }
    }
}
