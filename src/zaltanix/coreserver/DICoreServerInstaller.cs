/*
 * Binds the inspector-assigned engine and settings as shared instances and the services as
 * singletons, so one engine, scheduler and settings object serve every consumer. Login writes the
 * session into that settings object, and session calls read it back. Call types are bound without
 * a scope, and one of them is built through its own factory.
 */
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.engine;
using zaltanix.inapp;
using zaltanix.security;
using Zaltanix.Core.Analytics;
using Zenject;

namespace zaltanix.coreserver
{
    /// <summary>
    /// Project-wide bindings of the server layer: the engine that sends the calls, the calls the
    /// game resolves by type, the local user's controller and view, and the store purchases.
    /// </summary>
    public class DICoreServerInstaller : MonoInstaller
    {
        public WebCallJsonEngine engine;
        public CoreServerSettings settings;

        public override void InstallBindings()
        {
            Container.Bind<CoreServerSettings>().FromInstance(settings);
            Container.Bind<WebCallJsonEngine>().FromInstance(engine);
            // The same engine object answers both the concrete type and the interface, so calls
            // injecting IWebCallEngine reach the instance set in the inspector.
            Container.Bind<IWebCallEngine>().FromInstance(engine);
            Container.Bind<IWebCallScheduler>().To<WebCallScheduler>().AsSingle();
            // The signer is built once, taking signKey as it is at install time.
            Container.Bind<ISecuritySigner>().FromInstance(new SecuritySigner(settings.signKey));
            Container.Bind<IAnalyticsProvider>().To<LogAnalyticsProvider>().AsSingle();
            Container.Bind<ServerTimeController>().AsSingle();
            Container.Bind<ICallGeoIp>().To<CallGeoIp>().AsSingle();
            Container.Bind<ICallUserController>().To<CallUserController>().AsSingle();
            Container.Bind<CallFactory>().AsSingle();
            Container.Bind<UserController>().AsSingle();
            // Only an injection asking for the id "localUserView" matches this binding.
            Container.Bind<UserView>().WithId("localUserView").AsSingle();
            Container.Bind<INativeInAppSystem>().To<NativeInAppSystem>().AsSingle();
            Container.Bind<IInAppSystem>().To<InAppSystem>().AsSingle();
            Container.Bind<IInGameSystem>().To<InGameSystem>().AsSingle();

            // Each resolve gives a new call, since a call keeps its parameters and reply.
            Container.Bind<CallEcho>();
            Container.Bind<CallUserRegister>();
            Container.Bind<CallUserLogin>();
            Container.Bind<CallUpdateNick>();
            Container.Bind<CallUserUpdateToken>();
            Container.Bind<CallInApp>();
            Container.Bind<CallTestTid>();
            Container.Bind<CallInGame>();
            Container.Bind<CallSpinLaunch>();
            // Unlike the calls above, this one is made through its Factory, and each Create gives
            // a new instance.
            Container.BindFactory<CallUserConvertResource, CallUserConvertResource.Factory>();
        }
    }
}
