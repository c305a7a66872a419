/*
 * Defines the inventory move request. Its three setters add the source slot, target inventory and
 * target slot parameters, while the source inventory and time come from InventoryCall. After
 * injection it adds the session parameter and sets the command path. Its completion overrides only
 * call the base versions.
 */
namespace zaltanix.coreserver.calls.inventoryService
{
    using Zaltanix.Messaging;
    using Zenject;
    using Newtonsoft.Json;
    using Zaltanix.Core.Game.AssetsProviders;
    using Event = Zaltanix.Messaging.MessageBus.MessageBusEvent;

    public class CallMove : InventoryCall
    {
        public string SoruceSlotID { set => this.AddParameter("sourceSlotId", value); }
        public string TargetInventoryId { set => this.AddParameter("targetInventoryId", value); }
        public string TargetSlotID { set => this.AddParameter("targetSlotId", value); }

        [Inject]
        public void OnInject()
        {
            this.AddParameter("session", this.serverSettings.session);
            this.command = "/InventoryService/Move";
        }

        protected override void OnTerminatedOk()
        {
            base.OnTerminatedOk();
        }

        protected override void OnTerminatedFail()
        {
            base.OnTerminatedFail();
        }
    }
};
