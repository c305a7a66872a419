/*
 * Registers one shared GachaSpinSystem, so every injection point in this container receives the
 * same instance.
 */
using Zenject;

namespace zaltanix.game
{
    public class DIGachaInstaller : MonoInstaller<DIGachaInstaller>
    {
        public override void InstallBindings()
        {
            Container.Bind<zaltanix.gacha.GachaSpinSystem>().AsSingle();
        }
    }
}
