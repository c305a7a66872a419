/*
 * Sends one echo call with a fixed voice string through a CallEcho resolved from the scene
 * container. It passes on the success callback and fails on the error callback. The code makes a
 * single call and sets no retry count, so it checks only that one echo round trip succeeds.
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
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestMaxTries : MonoBehaviour {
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
