/*
 * Integration test of an in-app purchase on the server, followed by a check of the transaction id
 * it returns. After registration, DoInApp buys "test_inapp" with the test field set and expects
 * exactly 10 more gems. It then passes the call's tid to DoTidTest, which asks the server to
 * validate it. Each step starts from the previous step's success callback, and each failure
 * callback ends the test with its own message.
 */
using zaltanix;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestInAppCall : MonoBehaviour {
    public IWebCallEngine webEngine;
    CallUserRegister callRegister;
    CallInApp callInApp;
    CallTestTid callTestTid;

    UserModel player;
    UserController userController;
    UserView userView;

    void Start() {
        gameObject.AddComponent<ZenjectBinding>();
        DoTest();
    }

    public void DoTest() {
        SceneContext sceneContext = FindObjectOfType<SceneContext>();
        var Container = sceneContext.Container;
        webEngine = Container.Resolve<IWebCallEngine>();
        callRegister = Container.Resolve<CallUserRegister>();
        callInApp = Container.Resolve<CallInApp>();
        callTestTid = Container.Resolve<CallTestTid>();
        player = Container.Resolve<UserModel>("localplayer");
        userController = Container.Resolve<UserController>();
        userView = Container.Resolve<UserView>("localUserView");

        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(callObject =>
        {
            CallUserRegister callReg = callObject as CallUserRegister;
            if (!userController.GetNick().StartsWith("guest") && !string.IsNullOrEmpty(callReg.session)) {
                IntegrationTest.Fail();
            } else {
                DoInApp();
            }
        }, callObject =>
        {
            IntegrationTest.Fail();
        });
    }

    public void DoInApp() {
        // This is the starting balance for the exact +10 check: 40 gems before must read 50
        // afterwards, and any other value fails.
        int startGems = userController.GetResourceAmount("gems");

        callInApp.test = "1";
        callInApp.inApp = "test_inapp";
        callInApp.Call(callBase => {
            if (userController.GetResourceAmount("gems") == startGems + 10) {
                // tid is read from the same call object after it completes, so it belongs to this
                // purchase.
                DoTidTest(callInApp.tid);
            } else {
                IntegrationTest.Fail("No se han actualizado las gemas");
            }
        }, callBase =>
        {
            IntegrationTest.Fail("Error en la llamada de InApp");
        });
    }

    public void DoTidTest(string tid) {
        callTestTid.tid = tid;
        callTestTid.Call(callBase => {
            // v is the validity flag the check call fills in; false fails the test even though the
            // call itself succeeded.
            if (callTestTid.v) {
                IntegrationTest.Pass();
            } else {
                IntegrationTest.Fail("TID not valid");
            }
        }, callBase =>
        {
            IntegrationTest.Fail("Error TID call");
        });
    }
}
