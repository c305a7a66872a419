/*
 * Integration test that registers an editor device and then sends a token update, passing if the
 * server call succeeds. DoTest resolves the update call into a field before registering. This lets
 * DoTestToken, run from the register success callback, fill in language and token. Only the
 * outcome of the call is checked, not any model state.
 */
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using UnityEngine;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestUpdateTokenCall : MonoBehaviour {
    public CallUserUpdateToken callUpdateToken;

    // Use this for initialization
    private void Start()
    {
        gameObject.AddComponent<ZenjectBinding>();
        DoTest();
    }

    public void DoTest()
    {
        var contexto = FindObjectOfType<SceneContext>();
        var Container = contexto.Container;

        callUpdateToken = Container.Resolve<CallUserUpdateToken>();

        var register = Container.Resolve<CallUserRegister>();
        register.device = "EDITOR TEST DEVICE";
        register.Call(
            delegate
            {
                DoTestToken();
            }
            , delegate { IntegrationTest.Fail(); }
        );
    }


    protected void DoTestToken()
    {
        // Both fields reuse the device label as their value.
        callUpdateToken.language = "EDITOR TEST DEVICE";
        callUpdateToken.token = "EDITOR TEST DEVICE";
        callUpdateToken.Call(
            delegate(CallBase callObject) { IntegrationTest.Pass(); }
            , delegate(CallBase callObject) { IntegrationTest.Fail(); }
        );
    }
}
