/*
 * Self-contained test of a merge-on-populate pattern with Json.NET. Repeated PopulateObject calls
 * on one ResultTest must add new dictionary entries and update existing ones field by field
 * instead of replacing them. The data property's setter does the merge into the private _data.
 * Three payloads check creation, a partial update of an existing key and the addition of a second
 * key. A final assert checks that entries keep their object identity.
 */
using System.Collections.Generic;
using zaltanix;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestDeserializerJson : MonoBehaviour {
    class ComplexData {
        public string value;
        public string value2;
    }

    class ResultTest {
        Dictionary<string, ComplexData> _data = new Dictionary<string, ComplexData>();
        
        /// <summary>
        /// With Replace, Json.NET builds a new dictionary and assigns it through the setter instead
        /// of filling the one returned by the getter, and that is what makes the merge run.
        /// </summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public Dictionary<string, ComplexData> data {
            get {
                return _data;
            }
            set {
                // A new key keeps the incoming object itself, while an existing key has its object
                // updated in place.
                foreach (var indexComplexData in value) {
                    if (!_data.ContainsKey(indexComplexData.Key)) {
                        _data[indexComplexData.Key] = indexComplexData.Value;
                    } else {
                        // Serializing the incoming value with nulls dropped means only fields
                        // present in the payload overwrite anything. For json2 the incoming object
                        // has value null, so the text carries only value2, and "valor 1" survives.
                        JsonConvert.PopulateObject(JsonConvert.SerializeObject(indexComplexData.Value, new JsonSerializerSettings {
                            NullValueHandling = NullValueHandling.Ignore
                        }), _data[indexComplexData.Key]);
                    }
                }
            }
        }
    }

    void Start() {
        ResultTest result = new ResultTest();
        string json1 = @"{ 'data' : { 'uno' : { 'value' : 'valor 1', 'value2' : 'valor 2' } } }";
        JsonConvert.PopulateObject(json1, result);
        IntegrationTest.Assert(result.data.ContainsKey("uno"), "t1: uno no se ha creado");
        IntegrationTest.Assert(result.data["uno"].value == "valor 1", "t1: valor 1 incorrecto de uno");
        IntegrationTest.Assert(result.data["uno"].value2 == "valor 2", "t1: valor2 incorrecto de uno");
        // This reference is kept to prove at the end that later payloads change this same object
        // rather than swap in a new one.
        ComplexData uno_reference = result.data["uno"];

        string json2 = @"{ 'data' : { 'uno' : {  'value2' : 'valor nuevo' } } }";
        JsonConvert.PopulateObject(json2, result);
        IntegrationTest.Assert(result.data.ContainsKey("uno"), "t2: uno ya no existe");
        IntegrationTest.Assert(result.data["uno"].value == "valor 1", "t2: value de uno ya no tiene el valor correcto");
        IntegrationTest.Assert(result.data["uno"].value2 == "valor nuevo", "t2: value2 no tiene el valor nuevo");

        // json3 names only "dos", so "uno" must keep both of its earlier values.
        string json3 = @"{ 'data' : { 'dos' : { 'value2' : 'valor nuevo' } } }";
        JsonConvert.PopulateObject(json3, result);
        IntegrationTest.Assert(result.data.ContainsKey("uno"), "t3: uno ya no existe");
        IntegrationTest.Assert(result.data["uno"].value == "valor 1", "t3: value de uno ya no tiene el valor correcto");
        IntegrationTest.Assert(result.data["uno"].value2 == "valor nuevo", "t3: value2 de uno no conserva el valor");
        IntegrationTest.Assert(result.data["dos"].value2 == "valor nuevo", "t3: no se ha creado dos");

        IntegrationTest.Assert(uno_reference.value2 == "valor nuevo", "La referencia uno_reference a ComplexData no tiene el valor nuevo");
        IntegrationTest.Pass();
    }
}
