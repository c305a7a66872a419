/*
 * Integration test that registers a device and then calls the server to fill the gold warehouse,
 * expecting gems to be spent and gold to grow. DoTest resolves the services from the scene
 * container and moves on to DoFill from the registration callback. DoFill takes a snapshot of both
 * balances before creating the call. The comparison in its success callback then measures the
 * effect of this one call.
 */
using zaltanix;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using zaltanix.corebase.user;
using zaltanix.ui;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestFillWarehouseCall : MonoBehaviour {
    public IWebCallEngine webEngine;
    CallUserRegister callRegister;
    CallInApp callInApp;
    CallTestTid callTestTid;

    UserModel player;
    UserController userController;
    UserView userView;
    CallFactory callFactory;
    CallUserFillWarehouse callFillWarehouse;

    void Start() {
        gameObject.AddComponent<ZenjectBinding>();
        DoTest();
    }

    public void DoTest() {
        SceneContext sceneContext = FindObjectOfType<SceneContext>();
        var Container = sceneContext.Container;
        webEngine = Container.Resolve<IWebCallEngine>();
        callRegister = Container.Resolve<CallUserRegister>();
        callFactory = Container.Resolve<CallFactory>();
        player = Container.Resolve<UserModel>("localplayer");
        userController = Container.Resolve<UserController>();
        userView = Container.Resolve<UserView>("localUserView");

        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(callObject =>
        {
            CallUserRegister callReg = callObject as CallUserRegister;
            // A non-guest nick or an empty session counts as a registration failure.
            if (!userController.GetNick().StartsWith("guest") || string.IsNullOrEmpty(callReg.session)) {
                IntegrationTest.Fail();
            } else {
                DoFill();
            }
        }, callObject =>
        {
            IntegrationTest.Fail();
        });
    }

    public void DoFill() {
        int gems = player.resources["gems"].Value;
        int gold = player.resources["gold"].Value;

        // The call object comes from the generic factory, and the resource and percentage are set
        // on it before Call.
        callFillWarehouse = callFactory.Create<CallUserFillWarehouse>();
        callFillWarehouse.resource = "gold";
        callFillWarehouse.percentage = 1.0f;
        callFillWarehouse.Call(callObject => {
            // The check only looks at direction: any drop in gems together with any rise in gold
            // passes. For example, going from 100 to 60 gems and from 500 to 2000 gold passes,
            // while unchanged gems fail even if gold rose.
            if (player.resources["gems"].Value < gems &&
                    player.resources["gold"].Value > gold) {
                IntegrationTest.Pass();
            } else {
                IntegrationTest.Fail();
            }
        }, callObject =>
        {
            IntegrationTest.Fail();
        });
    }
}
