using Host;
using UnityEngine;
using Xunit;
using Zaltanix.Rings.Gameplay.Effect;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.corebase;
using Zenject;

/// <summary>
/// SkillSystem as the Rings calls installer binds it, for a new player of the server stand-in: VALKYRIA_N's sword attack
/// at level 1 (tiers TIER-0, TIER-0, TIER-1) costs 2 of the 3 MEMORY_NATURE in MEMORIES, then wants a MEMORY_NATURE_GREAT.
/// </summary>
public class SkillSystemTests
{
	[Fact]
	public void ASkillRisesForItsTiersCostUntilAnItemIsMissing()
	{
		DiContainer scene = TestPlayer.Register("TestWebEngine", "SKILL TEST DEVICE");
		var factories = new DiContainer(scene);
		factories.Bind<ModelFactory>().AsSingle();
		factories.Bind<EffectControllerFactory>().AsSingle();
		var skills = scene.Resolve<Rings.System.SkillSystem.SkillSystem>();
		var dynamicModel = scene.Resolve<IGameDynamicModel>("localplayer");
		SkillDynamicModel sword = ((RingsCharacterDynamicModel)dynamicModel.GetCharacter("VALKYRIA_N")).GetSkillByID("VALKYRIA_SWORD_ATTACK");

		bool? improved = null;
		skills.ImproveSkill("VALKYRIA_SWORD_ATTACK", "VALKYRIA_N", factories.Resolve<ModelFactory>(), ok => improved = ok);
		Assert.Equal(2, sword.level);
		Assert.Equal("TIER-1", sword.tier);
		Assert.Equal(1, dynamicModel.GetItem("m1").quantity);
		Assert.True(Engine.RunUntil(() => improved != null, 3f));
		Assert.True(improved);
		sword = ((RingsCharacterDynamicModel)dynamicModel.GetCharacter("VALKYRIA_N")).GetSkillByID("VALKYRIA_SWORD_ATTACK");
		Assert.Equal(2, sword.level);
		Assert.Equal("TIER-1", sword.tier);

		improved = null;
		skills.ImproveSkill("VALKYRIA_SWORD_ATTACK", "VALKYRIA_N", factories.Resolve<ModelFactory>(), ok => improved = ok);
		Assert.False(improved);
		Assert.Equal(2, sword.level);
		Assert.Equal(1, dynamicModel.GetItem("m1").quantity);
	}
}
