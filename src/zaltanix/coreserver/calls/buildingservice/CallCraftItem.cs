/*
 * Builds the craft-item request. Each setter-only property adds one named request parameter, and
 * the inject hook adds the session and sets the command path. The class extends CallBase directly
 * and injects its own user model, local player data and server settings instead of relying on a
 * building base.
 */
using Zaltanix.Core.Game;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallCraftItem : CallBase
    {
        [Inject] public UserModel model;
        [Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;
        [Inject] public CoreServerSettings serverSettings;
        
        public string message = string.Empty;
        
        /// <summary>
        /// JsonIgnore stops Json.NET from writing through these setters, so JSON handled by this
        /// object cannot add request parameters by accident.
        /// </summary>
        [JsonIgnore]
        public int Time { set => AddParameter("Time", value.ToString()); }
        
        [JsonIgnore]
        public string DynamicItemId { set => AddParameter("dynamic_id", value); }

        [JsonIgnore]
        public string StaticItemId { set => AddParameter("item", value); }

        [JsonIgnore]
        public string TargetInventory { set => AddParameter("craft_inventory", value); }
        
        [Inject]
        public void OnInject()
        {
            this.AddParameter("session", this.serverSettings.session);
            this.command = "Item/Craft";
        }

        public class Factory : CallCreator<CallCraftItem>
        {
        }
    }
}
