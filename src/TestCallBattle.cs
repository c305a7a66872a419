/*
 * Integration test that chains three server calls resolved from the scene's Zenject container. It
 * registers a test user, starts a battle on LEVEL_TEST with SLIME_N and SLIME_W, then ends it with
 * six SLIME_N kills reported. Each step starts only from the previous step's success callback. Any
 * error callback fails the test.
 */
using UnityEngine;
using Zenject;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.calls;
using zaltanix.corebase.user;
using Zaltanix.Rings.Calls.Battle;
using zaltanix.corebase;

/// <summary>
/// The registration, battle start and battle end calls together must finish within this Timeout
/// limit.
/// </summary>
[IntegrationTest.DynamicTest("TestCallBattles")]
[IntegrationTest.Timeout(30)]
public class TestCallBattle : MonoBehaviour
{
	private CallUserRegister callRegister;
	private UserController player;
	private CallBattleStart callBattleStart;
	private CallBattleEnd callBattleEnd;
	private IGameDynamicModel dynamicData;

	void Start()
	{
		var sceneContext = FindObjectOfType<SceneContext>();
		var _container = sceneContext.Container;
		callRegister = _container.Resolve<CallUserRegister>();
		callBattleStart = _container.Resolve<CallBattleStart>();
		callBattleEnd = _container.Resolve<CallBattleEnd>();
		player = _container.Resolve<UserController>();
		// The model bound under the "localplayer" key is the one whose character levels are
		// checked after the battle ends.
		dynamicData = _container.Resolve<IGameDynamicModel>("localplayer");

		//Primero nos registramos para tener el usuario de test
		callRegister.device = "EDITOR TEST DEVICE";
		callRegister.Call(
			(CallBase callObject) =>
			{
				DoTestStartBattle();
			},
			(CallBase callObject) =>
			{
				IntegrationTest.Fail();
			}
		);
	}

	void DoTestStartBattle()
	{
		callBattleStart.level = "LEVEL_TEST";
		// Comma-separated character ids; these two are the characters whose levels are asserted at
		// the end.
		callBattleStart.characters = "SLIME_N,SLIME_W";
		callBattleStart.Call(
					(CallBase callObject) =>
					{
						DoTestEndBattle();
					},
					(CallBase callObject) =>
					{
						IntegrationTest.Fail();
					});
	}

	void DoTestEndBattle()
	{
		//Le mandamos que hemos matado 6 SLIME_N FAKE, debería haber subido 3 niveles su SLIME_N antiguo
		callBattleEnd.AddKilledEnemy("SLIME_N", 1);
		callBattleEnd.AddKilledEnemy("SLIME_N", 1);
		callBattleEnd.AddKilledEnemy("SLIME_N", 1);
		callBattleEnd.AddKilledEnemy("SLIME_N", 1);
		callBattleEnd.AddKilledEnemy("SLIME_N", 1);
		callBattleEnd.AddKilledEnemy("SLIME_N", 1);

		callBattleEnd.level = "LEVEL_TEST";

		callBattleEnd.Call(
					(CallBase callObject) =>
					{
						CallBattleEnd response = (CallBattleEnd)callObject;
						// Loot must be non-null and non-empty, and its first entry's json must
						// equal "gold"; otherwise the test fails.
						if (response.loot == null || response.loot.Length == 0 || response.loot[0].json != "gold")
						{
							IntegrationTest.Fail();
						}

						// Both characters are expected at level 3, including SLIME_W, which had no
						// kills reported.
						if (dynamicData.GetCharacter("SLIME_N").level != 3)
						{
							IntegrationTest.Fail();
						}

						if (dynamicData.GetCharacter("SLIME_W").level != 3)
						{
							IntegrationTest.Fail();
						}

						IntegrationTest.Pass();
					},
					(CallBase callObject) =>
					{
						IntegrationTest.Fail();
					});
	}
}
