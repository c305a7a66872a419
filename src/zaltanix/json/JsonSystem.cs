/*
 * Wraps Json.NET to deserialize, populate and serialize objects, and merges a freshly deserialized
 * dictionary into an existing one. The merge sends each value back through JSON with the two
 * shared settings, so objects already stored are updated in place.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.json
{
    /// <summary>
    /// IJsonSystem on Json.NET.
    /// </summary>
    public class JsonSystem : IJsonSystem
    {
        /// <summary>
        /// Null members are left out of the JSON, so populating never overwrites an existing value
        /// with null.
        /// </summary>
        private static readonly JsonSerializerSettings _ignoreNulls = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
        /// <summary>
        /// Json.NET otherwise reuses existing collections and appends to them; Replace swaps in the
        /// incoming ones.
        /// </summary>
        private static readonly JsonSerializerSettings _replaceLists = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

        public T DeserializeObject<T>(string rawData)
        {
            return JsonConvert.DeserializeObject<T>(rawData);
        }

        public object DeserializeObject(System.Type type, string rawData)
        {
            return JsonConvert.DeserializeObject(rawData, type);
        }

        public void PopulateObject(string rawData, object target)
        {
            JsonConvert.PopulateObject(rawData, target);
        }

        /// <summary>
        /// Merges the deserialized entries into the dictionary: a new key is added, and an existing
        /// object gets the values that were sent, so references to it stay valid.
        /// </summary>
        public void PopulateDictionary<K, V>(Dictionary<K, V> _data, Dictionary<K, V> _deserialized)
        {
            // A null result leaves the dictionary unchanged.
            if (_deserialized == null)
                return;
            foreach (KeyValuePair<K, V> entry in _deserialized)
            {
                V existing;
                // Value types, strings and nulls on either side are assigned outright. Otherwise
                // an incoming list field [3] replaces an old [1,2], and its null fields keep their
                // old values.
                if (_data.TryGetValue(entry.Key, out existing) && existing != null && entry.Value != null && !(existing is string) && !typeof(V).IsValueType)
                    JsonConvert.PopulateObject(JsonConvert.SerializeObject(entry.Value, _ignoreNulls), existing, _replaceLists);
                else
                    _data[entry.Key] = entry.Value;
            }
        }

        public string SerializeObject(object data)
        {
            return JsonConvert.SerializeObject(data);
        }
    }
}
