using System.Collections.Generic;
using Newtonsoft.Json;

namespace zaltanix.json
{
    /// <summary>
    /// IJsonSystem on Json.NET.
    /// </summary>
    public class JsonSystem : IJsonSystem
    {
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
        /// Copies the deserialized entries over the existing ones, keeping the dictionary instance.
        /// </summary>
        public void PopulateDictionary<K, V>(Dictionary<K, V> _data, Dictionary<K, V> _deserialized)
        {
            if (_deserialized == null)
                return;
            foreach (KeyValuePair<K, V> entry in _deserialized)
                _data[entry.Key] = entry.Value;
        }

        public string SerializeObject(object data)
        {
            return JsonConvert.SerializeObject(data);
        }
    }
}
