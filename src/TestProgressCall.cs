/*
 * Integration test that registers an editor device and then stores chapter progress on the server.
 * It passes only if the dynamic model afterwards reports level 5 for that chapter. Start adds a
 * ZenjectBinding and runs DoTest, which resolves every dependency from the scene's SceneContext
 * container before issuing the register call. DoSetProgress runs from the register success
 * callback, so it relies on player, dynamicModel and callFactory being set by then. Any error
 * callback fails the test.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.progress;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using UnityEngine;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestProgressCall : MonoBehaviour {
    public IWebCallEngine webEngine;
    private IGameDynamicModel dynamicModel;
    private CallUserRegister callRegister;
    private zaltanix.coreserver.calls.inapp.CallInApp callInApp;
    private zaltanix.coreserver.calls.inapp.CallTestTid callTestTid;
    private UserModel player;
    private UserController userController;
    private UserView userView;
    private CallFactory callFactory;


    private CallProgressSet callProgressSet;

    // Use this for initialization
    private void Start()
    {
        gameObject.AddComponent<ZenjectBinding>();
        DoTest();
    }


    public void DoTest()
    {
        

        var context = FindObjectOfType<SceneContext>();
        var Container = context.Container;

        webEngine = Container.Resolve<IWebCallEngine>();

        // The register call is resolved straight from the container, while the progress call is
        // built by the CallFactory.
        callRegister = Container.Resolve<CallUserRegister>();
        callFactory = Container.Resolve<CallFactory>();
        player = Container.Resolve<UserModel>("localplayer");
        dynamicModel = Container.Resolve<IGameDynamicModel>("localplayer");
        userController = Container.Resolve<UserController>();
        userView = Container.Resolve<UserView>("localUserView");


        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(
            delegate(CallBase callObject)
            {
                // The callback receives the finished call object, and casting it back exposes the
                // session it returned.
                var callRegisterResult = (CallUserRegister) callObject;
                // Fails only when the nick lacks the "guest" prefix and a session is present at
                // the same time; every other result goes on to set progress.
                if (!userController.GetNick().StartsWith("guest") &&
                    !string.IsNullOrEmpty(callRegisterResult.session))
                {
                    IntegrationTest.Fail();
                }
                else
                {
                    DoSetProgress();
                }
            }
            , delegate { IntegrationTest.Fail(); }
        );
    }

    public void DoSetProgress()
    {
        var gems = player.resources["gems"].Value;
        var gold = player.resources["gold"].Value;

        callProgressSet = callFactory.Create<CallProgressSet>();
        callProgressSet.chapter = "NEW_ONE";
        callProgressSet.currentLevel = 5;

        callProgressSet.Call(
            delegate
            {
                // Progress is looked up in the local dynamic model by the same id sent as chapter,
                // so the check reads the model rather than the call object.
                var result = dynamicModel.GetProgressByTemplateId("NEW_ONE") ;
                if (result.currentLevel == 5)
                {
                    IntegrationTest.Pass();
                }
                else
                {
                    IntegrationTest.Fail();
                }
            }
            , delegate { IntegrationTest.Fail(); }
        );
    }
}
