/*
 * Integration test that checks login replaces client game data only where the stored CRC differs.
 * After registration it edits the first InApp entry without touching any CRC. It then sets the
 * "inGames" CRC to a bad value and edits an InGame entry. Finally it logs in and expects the InApp
 * edit to survive and the InGame edit to be gone. The kernel's gameData is the state that every
 * step reads and changes.
 */
using System;
using zaltanix;
using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.engine;
using zaltanix.kernel;
using UnityEngine;
using zaltanix.corebase.user;
using zaltanix.ui;
using Zenject;

[IntegrationTest.DynamicTest("TestWebEngine")]
[IntegrationTest.Timeout(30)]
public class TestGameDataUpdateOnlyChanged : MonoBehaviour {
    public IWebCallEngine webEngine;

    [Zenject.Inject]
    public CallUserRegister callRegister;

    DiContainer Container;
    UserController userController;
    UserView userView;

    void Start() {
        gameObject.AddComponent<ZenjectBinding>();
        DoTest();
    }

    public void DoTest() {
        SceneContext sceneContext = FindObjectOfType<SceneContext>();
        Container = sceneContext.Container;
        webEngine = Container.Resolve<IWebCallEngine>();
        callRegister = Container.Resolve<CallUserRegister>();
        userController = Container.Resolve<UserController>();
        userView = Container.Resolve<UserView>("localUserView");
        Kernel kernel = Container.Resolve<Kernel>();

        // Forzamos la limpieza de gameData aunque ya tendría que estar limpio
        // El objetivo es que no queden CRC guardados de anteriores ejecuciones
        kernel.gameData.Clear();

        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(callObject =>
        {
            CallUserRegister callReg = callObject as CallUserRegister;
            if (!userController.GetNick().StartsWith("guest") && !string.IsNullOrEmpty(callReg.session)) {
                IntegrationTest.Fail();
            } else {
                DoManipulateCrcAndUpdate();
            }
        }, callObject =>
        {
            IntegrationTest.Fail();  
        });
    }

    private void DoManipulateCrcAndUpdate() {
        Kernel kernel = Container.Resolve<Kernel>();
        //Editamos a mano dos datos y en un caso el CRC, para ver si la llamada actualiza aunque el CRC sea el mismo que en cliente
        string inAppSelected = string.Empty;
        // Only the first InApp code is taken, because the break stops after one edit; an empty
        // collection leaves inAppSelected empty.
        foreach(string inAppCode in kernel.gameData.InApps) {
            inAppSelected = inAppCode;
            InAppStaticModel inApp = kernel.gameData.GetInApp(inAppCode);
            // 55555 is a marker that must still be there after login, since no CRC was changed for
            // InApps.
            inApp.amount1 = 55555;
            break;
        }
        if (string.IsNullOrEmpty(inAppSelected)) {
            IntegrationTest.Fail("No se ha podido manipular una InApp");
        }

        string crcSelected = string.Empty;
        foreach(string inGameCode in kernel.gameData.InGames) {
            InGameStaticModel inGame = kernel.gameData.GetInGame(inGameCode);
            // An InGame code equal to the chosen InApp code is skipped, so the two markers sit on
            // different codes.
            if (inGameCode != inAppSelected) {
                crcSelected = inGameCode;
                // Ponemos el CRC incorrecto
                kernel.gameData.SetCrc("inGames", "xxxx");
                // 999999 is the marker that must disappear. SetCrc above is keyed by "inGames"
                // alone, not by this entry's code.
                inGame.amount = 999999;
                break;
            }
        }
        if (string.IsNullOrEmpty(crcSelected)) {
            IntegrationTest.Fail("No se ha podido manipular el crc de una InGame");
        }

        // Login runs only after both edits, because it is the call whose data refresh is under
        // test.
        CallUserLogin callLogin = Container.Resolve<CallUserLogin>();
        callLogin.Call(callObject =>
        {
            // Both checks run before Pass: the InApp marker must be intact and the InGame marker
            // must be gone.
            if (kernel.gameData.GetInApp(inAppSelected).amount1 != 55555) {
                IntegrationTest.Fail("La InApp se ha machacado pero el CRC no había cambiado");
            }
            if (kernel.gameData.GetInGame(crcSelected).amount == 999999) {
                IntegrationTest.Fail("La InGame no se ha machado y habiamos cambiado el CRC para forzarlo");
            }
            IntegrationTest.Pass();
        }, callObject =>
        {
            IntegrationTest.Fail("Fallo al hacer el login");
        });
    }

}
