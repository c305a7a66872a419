/*
 * Integration test that runs the arena flow against the server: it registers a device, sets a
 * one-character defense, refreshes the rival list and prepares a battle against the first rival.
 * Each step starts only from the callback or coroutine of the step before it. The chain runs
 * Start, TestSetDefense, WaitSetDefenseCall, DoRefreshTest, EndRefresh and then DoStartBattle. The
 * arena system and the shared dynamic model resolved in Start are reused by the later steps.
 */
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Calls.Arena;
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

[IntegrationTest.DynamicTest("TestWebEngineRings")]
[IntegrationTest.Timeout(30)]
public class TestArenaRefresh : MonoBehaviour {

    CallUserRegister callRegister;
    UserController userController;
    UserView userView;
    IWebCallEngine webEngine;
    ArenaSystem arenaSystem;
    DiContainer Container;

    RingsGameDynamicModel dynamicModel;

    void Start() {
        SceneContext sceneContext = FindObjectOfType<SceneContext>();
        Container = sceneContext.Container;
        webEngine = Container.Resolve<IWebCallEngine>();
        callRegister = Container.Resolve<CallUserRegister>();
        userController = Container.Resolve<UserController>();
        arenaSystem = Container.Resolve<ArenaSystem>();
        CoreServerSettings coreSettings = Container.Resolve<CoreServerSettings>();
        dynamicModel = Container.Resolve<RingsGameDynamicModel>("localplayer");
        // The rival list starts empty so that the later count checks reflect only this run's own
        // steps.
        dynamicModel.arena.rivals.Clear();
        callRegister.device = "EDITOR TEST DEVICE";
        callRegister.Call(callObject => {
            TestSetDefense();
        }, callObject =>
        {
            IntegrationTest.Fail();
        });
    }

    void TestSetDefense() {
        // One placeholder rival is added first, and WaitSetDefenseCall expects the count to still
        // be 1, so setting the defense must leave the rival list as it is.
        dynamicModel.arena.rivals.Add(new ArenaRival());
        arenaSystem.SetDefense(new List<string> { "GOLEM_W" });
        StartCoroutine(WaitSetDefenseCall());
    }

    IEnumerator WaitSetDefenseCall() {
        // This polls every 0.1 s while the defense request is in flight; any other status ends the
        // wait.
        while (arenaSystem.Status == ArenaSystem.ArenaSystemStatus.CALLING_SET_DEFENSE) {
            yield return new WaitForSeconds(0.1f);
        }
        if (arenaSystem.Status == ArenaSystem.ArenaSystemStatus.SET_DEFENSE_OK) {
            RingsUserModel player = (RingsUserModel)Container.Resolve<UserModel>("localplayer");
            // A first slot holding "GOLEM_W" means the one-character defense reached the local
            // user model.
            if (player.arena_defense.characters[0].dynamicId == "GOLEM_W"
                    && dynamicModel.arena.rivals.Count == 1) {
                DoRefreshTest();
            } else {
                IntegrationTest.Fail();
            }
        } else {
            IntegrationTest.Fail();
        }
    }

    void DoRefreshTest() {
        // Clearing first means that any rival found in EndRefresh came from RefreshRivals.
        dynamicModel.arena.rivals.Clear();
        arenaSystem.RefreshRivals(EndRefresh);
    }

    void EndRefresh(int errorCode) {
        if (errorCode != ErrorCodes.None) {
            IntegrationTest.Fail();
        }
         
        if (dynamicModel.arena.rivals.Count > 0) {
            DoStartBattle(dynamicModel.arena.rivals[0].id);
        } else {
            IntegrationTest.Fail();
        }
    }

    void DoStartBattle(string rivalId) {
        // Only a non-null battle model in the callback counts as success.
        arenaSystem.PrepareBattle(rivalId, (string id, RingsGameDynamicModel result) => {
            if (result != null) {
                IntegrationTest.Pass();
            } else {
                IntegrationTest.Fail();
            }
        });
    }
}
