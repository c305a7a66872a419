/*
 * Defines the building request that cancels a level-up. Its inject hook adds the session parameter
 * and sets the command path. Both completion hooks only defer to CallBuildingsBase, and the
 * building installer binds its nested Factory.
 */
namespace zaltanix.coreserver.calls.buildingservice
{
    using Zaltanix.Messaging;
    using Zenject;
    using Newtonsoft.Json;
    using Zaltanix.Core.Game.AssetsProviders;
    using Event = Zaltanix.Messaging.MessageBus.MessageBusEvent;

    public class CallCancelLevelUp : CallBuildingsBase
    {
        public string message = string.Empty;

        /// <summary>
        /// Zenject runs [Inject] methods after field injection, so serverSettings is already set
        /// when the session string is read here.
        /// </summary>
        [Inject]
        public void OnInject()
        {
            this.AddParameter("session", this.serverSettings.session);
            this.command = "/BuildingService/CancelLevelUp";
        }

        protected override void OnTerminatedOk()
        {
            base.OnTerminatedOk();
        }

        protected override void OnTerminatedFail()
        {
            base.OnTerminatedFail();
        }

        public class Factory : CallCreator<CallCancelLevelUp>
        {
        }
    }
}
