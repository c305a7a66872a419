/*
 * Defines the building produce request. The inject hook adds the session parameter and sets the
 * command path. Both completion overrides only call the base versions, and instances come from the
 * nested Factory registered by the building installer.
 */
namespace zaltanix.coreserver.calls.buildingservice
{
    using Zaltanix.Messaging;
    using Zenject;
    using Newtonsoft.Json;
    using Zaltanix.Core.Game.AssetsProviders;
    using Event = Zaltanix.Messaging.MessageBus.MessageBusEvent;

    public class CallProduce : CallBuildingsBase
    {
        public string message = string.Empty;

        [Inject]
        public void OnInject()
        {
            this.AddParameter("session", this.serverSettings.session);
            this.command = "/BuildingService/Produce";
        }

        protected override void OnTerminatedOk()
        {
            base.OnTerminatedOk();
        }

        protected override void OnTerminatedFail()
        {
            base.OnTerminatedFail();
        }

        public class Factory : CallCreator<CallProduce>
        {
        }
    }
}
