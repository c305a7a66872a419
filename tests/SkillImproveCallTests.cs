using Host;
using UnityEngine;
using Xunit;
using zaltanix.coreserver.calls;
using Zaltanix.Rings.Gameplay.Skill;
using Zenject;
using static zaltanix.ErrorCodes;

/// <summary>
/// The server stand-in's skill improving, through SkillImproveCall, in the steps of the first commit's SkillImproveTest (which
/// waits for the skill models): VALKYRIA_N's sword attack at level 1 costs 2 of its 3 MEMORY_NATURE, then wants a
/// MEMORY_NATURE_GREAT it lacks; its heal wants 10; VALKYRIA_CLEAN_TEST has no tiers; VALKYRIA_L is not the player's.
/// </summary>
public class SkillImproveCallTests
{
	private readonly DiContainer _scene = TestPlayer.Register("TestWebEngine", "SKILL TEST DEVICE");

	private int Improve(string characterId, string skillId)
	{
		var call = _scene.Instantiate<SkillImproveCall>();
		call.CharacterId = characterId;
		call.SkillID = skillId;
		call.Time = 0;
		bool done = false;
		call.Call(c => done = true, c => done = true);
		Assert.True(Engine.RunUntil(() => done, 3f));
		return call.result == CallBase.RESULT_OK ? None : call.errorCode;
	}

	[Fact]
	public void ASkillRisesForItsTiersCostAndIsRefusedAsTheTestExpects()
	{
		Assert.Equal(None, Improve("VALKYRIA_N", "VALKYRIA_SWORD_ATTACK"));
		Assert.Equal(1, _scene.Resolve<zaltanix.corebase.IGameDynamicModel>("localplayer").GetItem("m1").quantity);
		Assert.Equal(SkillsNotUpgradable, Improve("VALKYRIA_test", "VALKYRIA_CLEAN_TEST"));
		Assert.Equal(SkillResourceNoQuantity, Improve("VALKYRIA_N", "VALKYRIA_HEAL"));
		Assert.Equal(SkillsSourceItemNotFound, Improve("VALKYRIA_N", "VALKYRIA_SWORD_ATTACK"));
		Assert.Equal(CharacterInvalidInstanceId, Improve("VALKYRIA_L", "VALKYRIA_SWORD_ATTACK"));
	}
}
