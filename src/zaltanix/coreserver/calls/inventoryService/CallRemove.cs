/*
 * Defines the inventory remove request. Quantity and ItemId add the quantity and dynamicItemId
 * parameters, and the source inventory comes from the base InventoryCall. OnInject adds the
 * session and sets the command path, and both completion hooks defer to the base.
 */
namespace zaltanix.coreserver.calls.inventoryService
{
    using Zaltanix.Messaging;
    using Zenject;
    using Newtonsoft.Json;
    using Zaltanix.Core.Game.AssetsProviders;
    using Event = Zaltanix.Messaging.MessageBus.MessageBusEvent;

    public class CallRemove : InventoryCall
    {
        /// <summary>
        /// Quantity is sent as its decimal string, so 3 becomes "3".
        /// </summary>
        public int Quantity { set => this.AddParameter("quantity", value.ToString()); }

        public string ItemId { set => AddParameter("dynamicItemId", value); }

        [Inject]
        public void OnInject()
        {
            this.AddParameter("session", this.serverSettings.session);
            this.command = "/InventoryService/Remove";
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
