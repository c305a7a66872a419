/*
 * Integration test that registers an editor device and passes when the reply gives a guest account
 * with a session. Start adds a ZenjectBinding and calls DoTest, which resolves the web engine, the
 * register call, the user controller and the local user view from the scene's container.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using UnityEngine;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestRegisterCall : MonoBehaviour {
    public IWebCallEngine webEngine;
    [Inject]
    public CallUserRegister callRegister;

    private UserController userController;
    private UserView userView;


	// Use this for initialization
	void Start () {
	    gameObject.AddComponent<ZenjectBinding>();
	    DoTest();
    }


    public void DoTest()
    {
        var contexto = FindObjectOfType<SceneContext>();
        var Container = contexto.Container;

        webEngine = Container.Resolve<IWebCallEngine>();

        // The [Inject] value of callRegister is replaced here by a direct container lookup.
        callRegister = Container.Resolve<CallUserRegister>();
        userController = Container.Resolve<UserController>();
        userView = Container.Resolve<UserView>("localUserView");
        
        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(
            delegate (CallBase callObject)
            {
                // Casting the callback argument back to the register call exposes the session it
                // received.
                var callRegisterResult = (CallUserRegister)callObject;
                // A non-guest nick or an empty session counts as failure. Every other result
                // passes.
                if (!userController.GetNick().StartsWith("guest") || string.IsNullOrEmpty(callRegisterResult.session))
                {
                    IntegrationTest.Fail();
                }
                else
                {
                    IntegrationTest.Pass();
                }
            }
            , delegate { IntegrationTest.Fail(); }
        );
    }
}
