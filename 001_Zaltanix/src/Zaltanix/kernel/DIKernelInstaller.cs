using zaltanix.coreserver;
using zaltanix.game;
using zaltanix.json;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Zenject;

namespace zaltanix.kernel
{
    /// <summary>
    /// Project-wide bindings: the kernel, the settings assets, JSON and the one message bus behind
    /// both bus interfaces.
    /// </summary>
    public class DIKernelInstaller : MonoInstaller
    {
        public Kernel kernel;
        public GameSettings gameSettings;
        public CoreServerSettings coreServerSettings;

        public override void InstallBindings()
        {
            Container.Bind<Kernel>().FromInstance(kernel);
            Container.Bind<GameSettings>().FromInstance(gameSettings);
            Container.Bind<CoreServerSettings>().FromInstance(coreServerSettings);
            Container.Bind<IJsonSystem>().To<JsonSystem>().AsSingle();
            Container.Bind<MessageBus>().AsSingle();
            Container.Bind<IMessageBus>().To<MessageBus>().FromResolve();
            Container.Bind<IMessageBusGlobalSubscriber>().To<MessageBus>().FromResolve();
        }
    }
}
