/*
 * Checks that the JSON system can fill an existing object: it serializes the reference model,
 * populates a new empty TestJsonModel from that text, and compares the result with
 * TestDeserializeJson.IsSameJsonModel.
 */
using UnityEngine;
using Zenject;

using zaltanix.json;

[IntegrationTest.DynamicTest("TestJson")]
[IntegrationTest.Timeout(2)]
public class TestPopulateJson : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        DoTest();
    }
   
    public void DoTest()
    {
        SceneContext context = FindObjectOfType<SceneContext>();
        DiContainer container = context.Container;

        jsonSystem = container.Resolve<IJsonSystem>();

        TestJsonModel sourceModel = TestSerializeJson.CreateModel();

        string json = jsonSystem.SerializeObject(sourceModel);

        // The new instance starts with internalDictionary null, so the test passes only if
        // populating creates and fills the dictionary.
        TestJsonModel populatedModel = new TestJsonModel();
        jsonSystem.PopulateObject(json, populatedModel);

        bool testPassed = false;
        if (TestDeserializeJson.IsSameJsonModel(populatedModel))
        {
            testPassed = true;
        }

        if (testPassed)
        {
            IntegrationTest.Pass();
        }
        else
        {
            IntegrationTest.Fail();
        }
    }

    public IJsonSystem jsonSystem;
}
