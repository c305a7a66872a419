/*
 * Integration test of an in-game purchase that trades gems for gold on the server. After
 * registration, DoInGame takes a snapshot of both balances and subscribes a logging listener to
 * gem changes. It then buys "test_ingame" and expects exactly 5 fewer gems and exactly 10000 more
 * gold.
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
public class TestInGameCall : MonoBehaviour {
    public IWebCallEngine webEngine;
    CallUserRegister callRegister;
    CallInGame callInGame;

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
        callInGame = Container.Resolve<CallInGame>();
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
                DoInGame();
            }
        }, callObject =>
        {
            IntegrationTest.Fail();
        });
    }

    public void DoInGame() {
        int startGems = userController.GetResourceAmount("gems");
        int startGold = userController.GetResourceAmount("gold");

        // The subscriber only logs each new gem value and plays no part in the pass or fail
        // decision.
        userController.SubscribeLocal("gems", newValue => { 
            Debug.Log("GEMAS CAMBIADAS A " + newValue); 
        });

        callInGame.inGame = "test_ingame";
        callInGame.Call(callBase => {
            // Both changes must be exact: starting from 20 gems and 300 gold, only 15 gems and
            // 10300 gold pass.
            if (userController.GetResourceAmount("gems") == startGems - 5 && userController.GetResourceAmount("gold") == startGold + 10000) {
                IntegrationTest.Pass();
            } else {
                IntegrationTest.Fail("No se han actualizado las gemas y el oro");
            }
        }, callBase =>
        {
            // The failed call's error code is included in the failure message.
            IntegrationTest.Fail("Error en la llamada de InGame. ErrorCode=" + callBase.errorCode);
        });
    }
}
