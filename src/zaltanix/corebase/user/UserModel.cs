/*
 * Keeps each resource amount as a reactive property, and gives Json.NET a private view of plain
 * numbers to read and write. Deserializing goes through its setter, which writes into the existing
 * properties through GetResource rather than swapping them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UniRx;

namespace zaltanix.corebase.user
{
    /// <summary>
    /// The player's account: id, nick, and the amount of each resource, which the server's replies
    /// update in place so that subscribers see the changes.
    /// </summary>
    public class UserModel
    {
        public string id_user;
        public string nick;
        public int elo;

        [JsonIgnore]
        public Dictionary<string, ReactiveProperty<int>> resources = new Dictionary<string, ReactiveProperty<int>>();

        /// <summary>
        /// With Replace, Json.NET passes a fresh dictionary to the setter. Otherwise it would fill
        /// the getter's throwaway copy, and resources would never change.
        /// </summary>
        [JsonProperty("resources", ObjectCreationHandling = ObjectCreationHandling.Replace)]
        private Dictionary<string, int> ResourceAmounts
        {
            get
            {
                var amounts = new Dictionary<string, int>();
                foreach (var resource in resources)
                    amounts[resource.Key] = resource.Value.Value;
                return amounts;
            }
            set
            {
                foreach (var amount in value)
                    GetResource(amount.Key).Value = amount.Value;
            }
        }

        /// <summary>
        /// An unknown resource gets a zero-valued property that is stored here, so later
        /// subscribers and updates share that one instance.
        /// </summary>
        public ReactiveProperty<int> GetResource(string resource)
        {
            ReactiveProperty<int> property;
            if (!resources.TryGetValue(resource, out property))
                resources[resource] = property = new ReactiveProperty<int>();
            return property;
        }
    }
}
