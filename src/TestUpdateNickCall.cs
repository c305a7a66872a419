/*
 * Integration test that registers an editor device and then changes the nick, passing if the
 * controller's nick starts with the new value. The fields, declared at the end of the class, are
 * filled in DoTest. DoChangeNick relies on them when it resolves the update call from the same
 * container.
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
public class TestUpdateNickCall : MonoBehaviour
{
    private void Start()
    {
        gameObject.AddComponent<ZenjectBinding>();
        DoTest();
    }

    public void DoTest()
    {
        var contexto = FindObjectOfType<SceneContext>();
        Container = contexto.Container;
        webEngine = Container.Resolve<IWebCallEngine>();
        callRegister = Container.Resolve<CallUserRegister>();
        userController = Container.Resolve<UserController>();
        userView = Container.Resolve<UserView>("localUserView");
        // Any register result moves on to the rename without being checked; only an error callback
        // fails here.
        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(
            delegate(CallBase callObject) { DoChangeNick(); },
            delegate(CallBase callObject) { IntegrationTest.Fail(); }
        );
    }

    public void DoChangeNick()
    {
        callUpdateNick = Container.Resolve<CallUpdateNick>();
        // Joins the frame delta time and the current local time into one string, so the nick
        // changes between runs.
        var nick = string.Concat(Time.deltaTime, DateTime.Now.ToString());
        callUpdateNick.nick = nick;
        callUpdateNick.Call(
            delegate
            {
                // IndexOf equal to 0 means the stored nick begins with the sent text; extra
                // characters after it still pass.
                if (userController.GetNick().IndexOf(nick) == 0)
                {
                    IntegrationTest.Pass();
                }
                else
                {
                    IntegrationTest.Fail();
                }
            }, delegate { IntegrationTest.Fail(); }
        );
    }

    private CallUpdateNick callUpdateNick;

    private CallUserRegister callRegister;

    private Zenject.DiContainer Container;

    private UserController userController;

    private UserView userView;

    public IWebCallEngine webEngine;
}
