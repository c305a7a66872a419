/*
 * Smoke test of the web call engine: it resolves an echo call from the scene container, sends a
 * fixed voice string, and then passes on the success callback or fails on the error callback. The
 * content of the reply is never inspected.
 */
using zaltanix;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.inapp;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using zaltanix.ui;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestEchoCall : MonoBehaviour {
    [Inject]
    public IWebCallEngine webEngine;
    [Inject]
    public CallEcho callEcho;

    void Start() {
        DoTest();
    }

    public void DoTest() {
        DiContainer Container = FindObjectOfType<SceneContext>().Container;
        webEngine = Container.Resolve<IWebCallEngine>();
        callEcho = Container.Resolve<CallEcho>();
        callEcho.voice = "Echo test string";
        callEcho.Call(callData => {
            IntegrationTest.Pass();
        }, callData => {
            IntegrationTest.Fail(); 
        });
    }
}
