/*
 * Lets the container create Player objects, with no scope given.
 */
using zaltanix.corebase;
using UnityEngine;
using Zenject;

namespace zaltanix.game
{
    public class DIPlayerInstaller : MonoInstaller<DIPlayerInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<Player>();
        }
    }
}
