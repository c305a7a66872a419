/*
 * Shared base for inventory requests. It injects the server settings and local player data, and it
 * offers setters for the source inventory and time parameters. The inventoryId and message fields
 * are plain data.
 */
namespace zaltanix.coreserver.calls.inventoryService
{
    using Zaltanix.Messaging;
    using Zenject;
    using Newtonsoft.Json;
    using Zaltanix.Core.Game.AssetsProviders;
    using Event = Zaltanix.Messaging.MessageBus.MessageBusEvent;
    using zaltanix.corebase;

    public class InventoryCall : CallBase
    {
        [Inject] public CoreServerSettings serverSettings;

        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;

        /// <summary>
        /// Setting inventoryId adds no request parameter. Only SourceInventoryId sends the source
        /// inventory, under the name dynamicInventoryId.
        /// </summary>
        public string inventoryId;
        public string message = string.Empty;
        public string SourceInventoryId { set => this.AddParameter("dynamicInventoryId", value); }

        [JsonIgnore]
        public int Time { set => this.AddParameter("time", value.ToString()); }
    }
};
