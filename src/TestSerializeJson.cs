/*
 * Checks that the JSON system turns the reference model into exactly the expected text.
 * CreateModel is the shared source of that model for the deserialize and populate tests, so
 * changing its values means updating both JSON literals.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

using zaltanix.json;

[IntegrationTest.DynamicTest("TestJson")]
[IntegrationTest.Timeout(2)]
public class TestSerializeJson : MonoBehaviour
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

        TestJsonModel model = CreateModel();
        string json = jsonSystem.SerializeObject(model);

        bool testPassed = false;
        // Plain string equality, so key order, number formatting such as 3.5 and the absence of
        // whitespace all have to match.
        if (json == SERIALIZED_JSON)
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

    /// <summary>
    /// Expected output of serializing CreateModel(); the deserialize test carries an identical
    /// literal of its own.
    /// </summary>
    public const string SERIALIZED_JSON = "{\"value1\":1,\"value2\":\"hola que tal\",\"value3\":3.5,\"internalDictionary\":{\"0\":{\"otherValue1\":[0],\"otherValue2\":[\"adios0\"]},\"1\":{\"otherValue1\":[0,1],\"otherValue2\":[\"adios0\",\"adios1\"]},\"2\":{\"otherValue1\":[0,1,2],\"otherValue2\":[\"adios0\",\"adios1\",\"adios2\"]}}}";

    /// <summary>
    /// Returns a new model on each call; for i = 0..2 entry i holds i + 1 elements, so entry 1 is
    /// otherValue1 [0,1] and otherValue2 ["adios0","adios1"].
    /// </summary>
    public static TestJsonModel CreateModel()
    {
        TestJsonModel model = new TestJsonModel();
        model.value1 = 1;
        model.value2 = "hola que tal";
        model.value3 = 3.5f;
        model.internalDictionary = new Dictionary<int, TestJsonModel.TestJsonModelInternal>();
        for (int i = 0; i < 3; i++)
        {
            TestJsonModel.TestJsonModelInternal internalModel = new TestJsonModel.TestJsonModelInternal();
            int numOthers = i + 1;
            internalModel.otherValue1 = new int[numOthers];
            internalModel.otherValue2 = new string[numOthers];
            for (int j = 0; j < numOthers; j++)
            {
                internalModel.otherValue1[j] = j;
                internalModel.otherValue2[j] = "adios" + j;
            }
            // Dictionary.Add throws on a duplicate key; keys 0, 1 and 2 are unique.
            model.internalDictionary.Add(i, internalModel);
        }

        return model;
    }

    public IJsonSystem jsonSystem;
}
