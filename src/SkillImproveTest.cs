/*
 * Runs an integration test of the skill-improve server call as a chain of asynchronous steps,
 * where each success or error callback starts the next step. Start takes the container from the
 * scene's SceneContext and registers a user with an editor device string; if registration passes
 * its check, the chain moves to one successful upgrade and then four requests that must fail with
 * specific error codes. Every step resolves a SkillImproveCall, sets character, skill and server
 * time, and calls it. Any unexpected branch calls IntegrationTest.Fail, and only the last step can
 * call Pass.
 */
using UnityEngine;

using Zenject;

using zaltanix.coreserver.engine;
using zaltanix.coreserver.calls.user;
using zaltanix.coreserver.controllers;
using zaltanix.coreserver.calls;
using zaltanix.corebase.user;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.Gameplay.Skill;

/// <summary>
/// Listed as a dynamic test under "TestWebEngineRings"; the whole chain of server round trips must
/// finish within the Timeout(30) limit.
/// </summary>
[IntegrationTest.DynamicTest("TestWebEngineRings")]
[IntegrationTest.Timeout(30)]
public class SkillImproveTest : MonoBehaviour {
	[Inject]
	public IWebCallEngine webEngine;
	[Inject]
	public SkillImproveCall callImprove;
    [Inject]
    public ServerTimeController timeController;
    
    /// <summary>
    /// Set in Start from the container rather than injected.
    /// </summary>
    CallUserRegister callRegister;

    UserController player;

	/// <summary>
	/// Set once in Start and read by every later step to resolve its call objects, so no step can
	/// run before Start.
	/// </summary>
	SceneContext Context;
    DiContainer Container;

void Start ()
    {
        
        // our container lives in our scene context
		Context = FindObjectOfType <SceneContext>();
		Container = Context.Container;

        callRegister = Container.Resolve<CallUserRegister>();
        player = Container.Resolve<UserController>();
        // Replaces the injected time controller with one resolved from the scene container.
        timeController = Container.Resolve<ServerTimeController>();

        // This is for testing on Unity editor:
        callRegister.device = "EDITOR TEST DEVICE";
        
        // The first lambda handles a successful response and the second handles failure; failure
        // ends the test at once.
        callRegister.Call((CallBase callObject) => {

            CallUserRegister callRegisterResult = (CallUserRegister)callObject;
            // Fails only when the nick does not start with "guest" and the session is non-empty;
            // in every other case the chain continues.
            if (!player.GetNick().StartsWith("guest") && !string.IsNullOrEmpty(callRegisterResult.session))
            {
                IntegrationTest.Fail();
            }
            else
            {
                CallImproveTest();
}
                 },
            (CallBase callObject) =>
            {
                IntegrationTest.Fail();
    }
        );
}

    /// <summary>
    /// First step: the upgrade must succeed and leave the skill at tier "TIER-1" and level 2.
    /// </summary>
    void CallImproveTest()
    {
        callImprove = Container.Resolve<SkillImproveCall>();
        callImprove.CharacterId = "VALKYRIA_N";
        callImprove.SkillID = "VALKYRIA_SWORD_ATTACK";
        callImprove.Time = timeController.GetServerTimestamp();

        callImprove.Call((CallBase callObject) =>
        {
            // Reads the result from the call's dynamicData by character id rather than from
            // callObject.
            RingsCharacterDynamicModel character = (RingsCharacterDynamicModel)callImprove.dynamicData.GetCharacter("VALKYRIA_N");
            SkillDynamicModel skill = character.GetSkillByID("VALKYRIA_SWORD_ATTACK");

            if (skill.tier == "TIER-1" && skill.level == 2)
                             TestSkillsNotUpgradable();
            else
                IntegrationTest.Fail();
        },
        (CallBase callObject) =>
        {
            IntegrationTest.Fail();
        });
    }
    /// <summary>
    /// Second step: success fails the test, and only the SkillsNotUpgradable error code leads on.
    /// </summary>
    public void TestSkillsNotUpgradable()
    {
        callImprove = Container.Resolve<SkillImproveCall>();
        callImprove.CharacterId = "VALKYRIA_test";
        callImprove.SkillID = "VALKYRIA_CLEAN_TEST";
        callImprove.Time = timeController.GetServerTimestamp();

        callImprove.Call((CallBase callObject) =>
        {
            IntegrationTest.Fail();
        },
        (CallBase callObject) =>
        {
            // Reads errorCode from the field, which still refers to this step's call because the
            // next step reassigns it only after this check.
            if (callImprove.errorCode == zaltanix.ErrorCodes.SkillsNotUpgradable)
                TestSkillResourceNoQuantity();
            else
                IntegrationTest.Fail();
        });
    }
    /// <summary>
    /// Third step: asks for the VALKYRIA_HEAL skill and expects SkillResourceNoQuantity.
    /// </summary>
    public void TestSkillResourceNoQuantity()
    {
        callImprove = Container.Resolve<SkillImproveCall>();
        callImprove.CharacterId = "VALKYRIA_N";
        callImprove.SkillID = "VALKYRIA_HEAL";
        callImprove.Time = timeController.GetServerTimestamp();

        callImprove.Call((CallBase callObject) =>
        {
            IntegrationTest.Fail();
        },
        (CallBase callObject) =>
        {
            if (callImprove.errorCode == zaltanix.ErrorCodes.SkillResourceNoQuantity)
                TestSkillsSourceItemNotFound();
            else
                IntegrationTest.Fail();
        });
    }
    /// <summary>
    /// Sends the same character and skill that succeeded in the first step but now expects
    /// SkillsSourceItemNotFound, so it depends on the state the earlier steps left on the server.
    /// </summary>
    public void TestSkillsSourceItemNotFound()
    {
        callImprove = Container.Resolve<SkillImproveCall>();
        callImprove.CharacterId = "VALKYRIA_N";
        callImprove.SkillID = "VALKYRIA_SWORD_ATTACK";
        callImprove.Time = timeController.GetServerTimestamp();

        callImprove.Call((CallBase callObject) =>
        {
            IntegrationTest.Fail();
        },
        (CallBase callObject) =>
        {
            if (callImprove.errorCode == zaltanix.ErrorCodes.SkillsSourceItemNotFound)
                TestCharacterInvalidInstanceId();
            else
                IntegrationTest.Fail();
        });
    }

    /// <summary>
    /// Last step: only the CharacterInvalidInstanceId error code makes the whole test pass.
    /// </summary>
    public void TestCharacterInvalidInstanceId()
    {
        callImprove = Container.Resolve<SkillImproveCall>();
        callImprove.CharacterId = "VALKYRIA_L";
        callImprove.SkillID = "VALKYRIA_SWORD_ATTACK";
        callImprove.Time = timeController.GetServerTimestamp();

        callImprove.Call((CallBase callObject) =>
        {
            IntegrationTest.Fail();
        },
            (CallBase callObject) =>
            {
                if (callImprove.errorCode == zaltanix.ErrorCodes.CharacterInvalidInstanceId)
                    IntegrationTest.Pass();
                else
                    IntegrationTest.Fail();
            });
    }

}
