using zaltanix.game;
using zaltanix.json;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zenject;

namespace zaltanix.kernel
{
    /// <summary>
    /// Project-wide bindings: the kernel, the game settings, JSON and the one message bus behind
    /// both bus interfaces.
    /// </summary>
    public class DIKernelInstaller : MonoInstaller
    {
        public Kernel kernel;
        public GameSettings gameSettings;

        public override void InstallBindings()
        {
            Container.Bind<Kernel>().FromInstance(kernel);
            Container.Bind<GameSettings>().FromInstance(gameSettings);
            Container.Bind<IJsonSystem>().To<JsonSystem>().AsSingle();
            Container.Bind<MessageBus>().AsSingle();
            Container.Bind<IMessageBus>().To<MessageBus>().FromResolve();
            Container.Bind<IMessageBusGlobalSubscriber>().To<MessageBus>().FromResolve();
        }
    }
}
