/*
 * Checks that the injected JSON system turns a fixed JSON text into a TestJsonModel equal to the
 * one TestSerializeJson.CreateModel builds. IsSameJsonModel is public and static and is also used
 * by the populate test.
 */
using UnityEngine;
using Zenject;

using zaltanix.json;

/// <summary>
/// Belongs to the "TestJson" group together with the serialize and populate tests, with a
/// Timeout(2) limit.
/// </summary>
[IntegrationTest.DynamicTest("TestJson")]
[IntegrationTest.Timeout(2)]
public class TestDeserializeJson : MonoBehaviour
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

        // The same text as TestSerializeJson.SERIALIZED_JSON; the dictionary keys appear as
        // strings "0" to "2" and must come back as int keys.
        string json = "{\"value1\":1,\"value2\":\"hola que tal\",\"value3\":3.5,\"internalDictionary\":{\"0\":{\"otherValue1\":[0],\"otherValue2\":[\"adios0\"]},\"1\":{\"otherValue1\":[0,1],\"otherValue2\":[\"adios0\",\"adios1\"]},\"2\":{\"otherValue1\":[0,1,2],\"otherValue2\":[\"adios0\",\"adios1\",\"adios2\"]}}}";
        TestJsonModel model = jsonSystem.DeserializeObject<TestJsonModel>(json);

        bool testPassed = false;
        if (IsSameJsonModel(model))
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
    /// Builds a fresh reference model for every comparison and returns false at the first
    /// difference. For key 2 it requires otherValue1 = [0,1,2] and otherValue2 =
    /// ["adios0","adios1","adios2"].
    /// </summary>
    public static bool IsSameJsonModel(TestJsonModel model)
    {
        if (model.value1 != TestSerializeJson.CreateModel().value1)
            return false;
        if (model.value2 != TestSerializeJson.CreateModel().value2)
            return false;
        // Exact float comparison works here because 3.5 is exactly representable.
        if (model.value3 != TestSerializeJson.CreateModel().value3)
            return false;
        if (model.internalDictionary.Count != TestSerializeJson.CreateModel().internalDictionary.Count)
            return false;

        for (int i = 0; i < TestSerializeJson.CreateModel().internalDictionary.Count; i++)
        {
            // Requires keys 0 through Count-1, so a dictionary with the right size but other keys
            // fails.
            if (!model.internalDictionary.ContainsKey(i))
                return false;

            TestJsonModel.TestJsonModelInternal internalModel = model.internalDictionary[i];
            // An is-check on a value already of this type is false only for null, so a null entry
            // fails here.
            if (!(internalModel is TestJsonModel.TestJsonModelInternal))
                return false;

            int numOthers = i + 1;
            if (internalModel.otherValue1.Length != numOthers)
                return false;
            if (internalModel.otherValue2.Length != numOthers)
                return false;

            for (int j = 0; j < numOthers; j++)
            {
                if (internalModel.otherValue1[j] != j)
                    return false;
                if (internalModel.otherValue2[j] != "adios" + j)
                    return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Assigned in DoTest from the container.
    /// </summary>
    public IJsonSystem jsonSystem;
}
