/*
 * Integration test that registers a device and then buys 5000 gold with gems through a server
 * call, checking the local player's balances afterwards. DoTest resolves the services from the
 * scene container and moves on to DoFill from the registration callback. DoFill gets the expected
 * gem cost from the building system and takes a snapshot of both balances before the call. Its
 * success callback then compares the new balances with that snapshot.
 */
using System.IO;
using zaltanix;
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using zaltanix.kernel;
using zaltanix.ui;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestBuyResourceWithPremium : MonoBehaviour {
    public IWebCallEngine webEngine;
    CallUserRegister callRegister;
    CallInApp callInApp;
    CallTestTid callTestTid;

    UserModel player;
    UserController userController;
    UserView userView;
    BuildingSystem buildingSystem;
    CallUserConvertResource.Factory callConvertFactory;
    CallUserConvertResource callConvert;

    void Start() {
        gameObject.AddComponent<ZenjectBinding>();
        DoTest();
    }

    public void DoTest() {
        SceneContext sceneContext = FindObjectOfType<SceneContext>();
        var Container = sceneContext.Container;
        webEngine = Container.Resolve<IWebCallEngine>();
        callRegister = Container.Resolve<CallUserRegister>();
        callConvertFactory = Container.Resolve<CallUserConvertResource.Factory>();
        player = Container.Resolve<UserModel>("localplayer");
        userController = Container.Resolve<UserController>();
        userView = Container.Resolve<UserView>("localUserView");
        buildingSystem = Container.Resolve<BuildingSystem>();

        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(callObject =>
        {
            CallUserRegister callReg = callObject as CallUserRegister;
            if (!userController.GetNick().StartsWith("guest") && !string.IsNullOrEmpty(callReg.session)) {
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
        // Init is called before GetPremiumForResource, which supplies the expected gem cost.
        buildingSystem.Init();
        int conversion = buildingSystem.GetPremiumForResource("gold", 5000);
        // Both balances are read before the call, so the check measures only this conversion.
        int gems = player.resources["gems"].Value;
        int gold = player.resources["gold"].Value;

        // The factory gives the call object on which the resource and amount are set.
        callConvert = callConvertFactory.Create();
        callConvert.resource = "gold";
        callConvert.amount = 5000;
        callConvert.Call(callObject => {
            // Gems must fall by exactly the quoted cost, while gold only has to rise. For example,
            // with 100 gems and a cost of 30, only a balance of 70 gems together with any gold
            // above the old amount passes.
            if (player.resources["gems"].Value == gems - conversion &&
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
