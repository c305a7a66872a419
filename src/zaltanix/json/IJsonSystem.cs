/*
 * JSON contract: generic or Type-based deserializing, populating an existing object, a
 * dictionary-to-dictionary populate step, and serializing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace zaltanix.json
{
  public interface IJsonSystem
  {
		T DeserializeObject<T>(string rawData);
		object DeserializeObject(System.Type type, string rawData);
		void PopulateObject(string rawData, object target);
		void PopulateDictionary<K, V>(Dictionary<K, V> _data, Dictionary<K, V> _deserialized);
		string SerializeObject(object data);
  }
}
