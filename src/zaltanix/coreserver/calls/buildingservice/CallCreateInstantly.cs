/*
 * Defines the instant variant of the create-building request. StaticId is sent as templateId, and
 * OnInject adds the session parameter and sets the command path once injection is done. The
 * completion overrides only defer to CallBuildingsBase, and the building installer binds the
 * nested Factory.
 */
namespace zaltanix.coreserver.calls.buildingservice
{
    using Zaltanix.Messaging;
    using Zenject;
    using Newtonsoft.Json;
    using Zaltanix.Core.Game.AssetsProviders;
    using Event = Zaltanix.Messaging.MessageBus.MessageBusEvent;

    public class CallCreateInstantly : CallBuildingsBase
    {
        public string StaticId { set => this.AddParameter("templateId", value); }
        public string message = string.Empty;

        [Inject]
        public void OnInject()
        {
            this.AddParameter("session", this.serverSettings.session);
            this.command = "/BuildingService/CreateInstantly";
        }

        protected override void OnTerminatedOk()
        {
            base.OnTerminatedOk();
        }

        protected override void OnTerminatedFail()
        {
            base.OnTerminatedFail();
        }

        public class Factory : CallCreator<CallCreateInstantly>
        {
        }
    }
}
