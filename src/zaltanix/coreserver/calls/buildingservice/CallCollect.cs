/*
 * Defines the building collect request. After injection, OnInject adds the session parameter and
 * sets the command path, and the completion overrides only call the base versions. productionValue
 * and message are plain public fields; neither one adds a request parameter.
 */
namespace zaltanix.coreserver.calls.buildingservice
{
    using Zaltanix.Messaging;
    using Zenject;
    using Newtonsoft.Json;
    using Zaltanix.Core.Game.AssetsProviders;
    using Event = Zaltanix.Messaging.MessageBus.MessageBusEvent;

    public class CallCollect : CallBuildingsBase
    {        
        public int productionValue;
        public string message = string.Empty;

        [Inject]
        public void OnInject()
        {
            this.AddParameter("session", this.serverSettings.session);
            this.command = "/BuildingService/Collect";
        }

        protected override void OnTerminatedOk()
        {
            base.OnTerminatedOk();
        }

        protected override void OnTerminatedFail()
        {
            base.OnTerminatedFail();
        }

        public class Factory : CallCreator<CallCollect>
        {
        }
    }
};
