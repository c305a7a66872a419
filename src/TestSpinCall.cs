/*
 * Integration test for a gacha spin: it registers an editor device, launches the "TEST_SPIN1" spin
 * and passes only if the call's first prize and a message-bus event both carry "gold". Start
 * subscribes to EventGachaCallSuccessful before any call, so the handler can set eventReceived
 * while the spin is in flight. TestSpin reads that flag in its success callback. Any error
 * callback or failed register check fails the test.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using UnityEngine;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestSpinCall : MonoBehaviour {
    public IWebCallEngine webEngine;
    [Inject] public CallUserRegister callRegister;

    private UserController userController;
    private UserView userView;

    private IMessageBusGlobalSubscriber _messageBus;

    private bool eventReceived;

    void Start ()
    {
        var contexto = FindObjectOfType<SceneContext>();
	    var Container = contexto.Container;

        webEngine = Container.Resolve<IWebCallEngine>();

        callRegister = Container.Resolve<CallUserRegister>();
        userController  = Container.Resolve<UserController >();
        userView = Container.Resolve<UserView>("localUserView");



        _messageBus = Container.Resolve<IMessageBusGlobalSubscriber>();
        // The subscription must exist before the spin completes; otherwise the event would be
        // missed and eventReceived would stay false.
        _messageBus.Subscribe<EventGachaCallSuccessful>(
	        (ev) =>
	        {
	            // The handler receives the base event type and casts it; only the first prize's
	            // json is compared.
	            if (((EventGachaCallSuccessful) ev).prizes[0].json == "gold")
	            {
	                eventReceived = true;
	            }
	        }
	    );

        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(
            delegate(CallBase callObject)
            {
                var callRegisterResult = (CallUserRegister) callObject;
                // Registration must yield a guest nick and a non-empty session before the spin is
                // launched.
                if (!userController.GetNick().StartsWith("guest") ||
                    string.IsNullOrEmpty(callRegisterResult.session))
                {
                    IntegrationTest.Fail();
                }
                else
                {
                    TestSpin(Container.Resolve<CallSpinLaunch>());
                }
            }
            , delegate { IntegrationTest.Fail(); }
        );
    }

    private void TestSpin(CallSpinLaunch spinCall)
    {
        spinCall.spin = "TEST_SPIN1";
        spinCall.Call(
            delegate(CallBase callObject)
            {
                var result = (CallSpinLaunch) callObject;
                // Both sources must agree: the prize on the call object and the flag set by the
                // bus handler, so the test passes only if that handler ran before this callback.
                if (result.prizes[0].json == "gold" && eventReceived)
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
