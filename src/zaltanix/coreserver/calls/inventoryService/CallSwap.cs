/*
 * Builds a request to swap two inventory slots: injection adds the session and sets the command
 * path, and the write-only slot setters add the slot parameters.
 */
namespace zaltanix.coreserver.calls.inventoryService
{
    using Zaltanix.Messaging;
    using Zenject;
    using Newtonsoft.Json;
    using Zaltanix.Core.Game.AssetsProviders;
    using Event = Zaltanix.Messaging.MessageBus.MessageBusEvent;

    /// <summary>
    /// Swaps two slots; the source inventory is given through SourceInventoryId in the base.
    /// </summary>
    public class CallSwap : InventoryCall
    {
        /// <summary>
        /// Neither slot id can be read back, so set both before the call is sent.
        /// </summary>
        public string SoruceSlotID { set => this.AddParameter("sourceSlotId", value); }
        public string TargetSlotID { set => this.AddParameter("targetSlotId", value); }

        [Inject]
        public void OnInject()
        {
            // The session is read once at injection, so it must already be set.
            this.AddParameter("session", this.serverSettings.session);
            this.command = "/InventoryService/Swap";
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
