/*
 * Defines the create-building request. Setting StaticId adds the templateId parameter, and the
 * inject hook adds the session parameter and sets the command path. The completion overrides only
 * call the base versions, and instances come from the nested Factory bound by the building
 * installer.
 */
namespace zaltanix.coreserver.calls.buildingservice
{
    using Zaltanix.Messaging;
    using Zenject;
    using Newtonsoft.Json;
    using Zaltanix.Core.Game.AssetsProviders;
    using Event = Zaltanix.Messaging.MessageBus.MessageBusEvent;

    public class CallCreate : CallBuildingsBase
    {
        public string StaticId { set => this.AddParameter("templateId", value); }
        public string message = string.Empty;

        [Inject]
        public void OnInject()
        {
            this.AddParameter("session", this.serverSettings.session);
            this.command = "BuildingService/Create";
        }

        protected override void OnTerminatedOk()
        {
            base.OnTerminatedOk();
        }

        protected override void OnTerminatedFail()
        {
            base.OnTerminatedFail();
        }

        public class Factory : CallCreator<CallCreate>
        {
        }
    }
}
