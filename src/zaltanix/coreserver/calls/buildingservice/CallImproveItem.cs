/*
 * Builds the item improvement request. Time and DynamicItemId are setter-only properties that each
 * add one request parameter, and the inject hook adds the session and sets the command path. Like
 * the craft request, it extends CallBase and injects its own server settings, user model and local
 * player data.
 */
using Zaltanix.Core.Game;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls.buildingservice
{
    public class CallImproveItem : CallBase
    {
        [Inject] public UserModel model;
        [Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;
        [Inject] public CoreServerSettings serverSettings;
        
        public string message = string.Empty;
        
        [JsonIgnore]
        public int Time { set => AddParameter("Time", value.ToString()); }
        
        /// <summary>
        /// The dynamic item id is sent under the parameter name Id.
        /// </summary>
        [JsonIgnore]
        public string DynamicItemId { set => AddParameter("Id", value); }

        
        [Inject]
        public void OnInject()
        {
            this.AddParameter("session", this.serverSettings.session);
            this.command = "/ItemService/ImproveItem";
        }

        public class Factory : CallCreator<CallImproveItem>
        {
        }
    }
}
