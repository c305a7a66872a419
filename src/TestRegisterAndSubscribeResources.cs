/*
 * Integration test for local resource subscriptions on UserController, run after registering an
 * editor device. Adding gold fires the gold subscriber, which clears all subscriptions and moves
 * on to gems. There it subscribes, removes that handle, subscribes a second handler and adds 200
 * gems. The second handler passes the test. The first fails it only if it runs with a value other
 * than the gem amount read before the change.
 */
using System;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using UnityEngine;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestRegisterAndSubscribeResources : MonoBehaviour
{
    public IWebCallEngine webEngine;
    [Inject] public CallUserRegister callRegister;

    private UserController userController;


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

        webEngine = Container.Resolve<IWebCallEngine>();

        callRegister = Container.Resolve<CallUserRegister>();
        userController = Container.Resolve<UserController>();

        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(
            delegate(CallBase callObject)
            {
                var callRegisterResult = (CallUserRegister) callObject;
                // Fails only for a non-guest nick together with a non-empty session; every other
                // result moves on.
                if (!userController.GetNick().StartsWith("guest") &&
                    !string.IsNullOrEmpty(callRegisterResult.session))
                {
                    IntegrationTest.Fail();
                }
                else
                {
                    DoResourcesTest(userController, Container);
                }
            }
            , delegate { IntegrationTest.Fail(); }
        );
    }


    private void DoResourcesTest(UserController userController, DiContainer container)
    {
        // The gold handler is what moves the test on, so the chain depends on AddResourceAmount
        // notifying local subscribers.
        var secondSubscription = userController.SubscribeLocal("gold", x => { DoResourcesTestWithoutSubscribers(userController, container); });

        userController.AddResourceAmount("gold", 100);
    }

    private void DoResourcesTestWithoutSubscribers(UserController userController, DiContainer container)
    {
        // Clears the gold subscription first, so gold changes made later cannot start the gems
        // step again.
        userController.UnSubscribeLocalAll();

        // Read before subscribing: if the removed first handler still fired, it would see 200 more
        // than this value (for example 50 then 250) and fail.
        var actualGems = userController.GetResourceAmount("gems");
        var firstSubscription = userController.SubscribeLocal(
            "gems",
            x =>
            {
                if (x != actualGems)
                {
                    IntegrationTest.Fail("Invocada la primera subscripcion y no debería");
                }
            }
        );

        // Removing this handle before gems change is the point under test; the next subscription
        // should be the only one that reacts.
        userController.UnSubscribeLocal(firstSubscription);

        //Nos suscribimos de nuevo
        var secondSubscription = userController.SubscribeLocal(
            "gems",
            x => { IntegrationTest.Pass(); }
        );
        userController.AddResourceAmount("gems", 200);
    }
}
