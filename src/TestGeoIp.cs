using zaltanix;
using zaltanix.corebase;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestGeoIp : MonoBehaviour {
    public ICallGeoIp webEngine;

    void Start() {
        gameObject.AddComponent<ZenjectBinding>();
        DoTest();
    }

    public void DoTest() {
        SceneContext sceneContext = FindObjectOfType<SceneContext>();
        DiContainer Container = sceneContext.Container;
        webEngine = Container.Resolve<ICallGeoIp>();
        // The error callback takes no arguments, unlike the success one, which receives the
        // location data.
        webEngine.Localize(geoData =>
        {
            //Si es localhost nos devolvera un ND así que si falla en localhost es por que realmente no ha funcionado
            if (geoData.geoplugin_countryCode != "ND") {
                IntegrationTest.Pass();
            } else {
                IntegrationTest.Fail();
            }
        }, () =>
        {
            IntegrationTest.Fail();
        });
    }

}
