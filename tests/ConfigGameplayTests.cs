using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using Host;
using UnityEngine;
using Xunit;
using zaltanix.corebase;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings.RPG;
using Zaltanix.RPG.Stats;

/// <summary>
/// The hit and damage rules on fighters made from a template (HP 500, CRIT_DMG 50) outside a battle.
/// </summary>
public class ConfigGameplayTests
{
	public ConfigGameplayTests()
	{
		Engine.Reset();
		Game.CreateProjectContext();
	}

	private static RingsBattleCharacterController Fighter(ELEMENT_TYPE element, float atk, float def, float crit)
	{
		var template = new RingsCharacterStaticModel { id = "T", Element = element, Stats = new[] { "HP", "ATK", "DEF", "CRIT", "CRIT_DMG" },
			StatsBase = new[] { 500f, atk, def, crit, 50f }, StatsPerLevel = new float[5] };
		var character = new RingsCharacterModel(template, new RingsCharacterDynamicModel { id = element.ToString() },
			new Dictionary<string, LevelingStaticModel>(), new Dictionary<string, Inventory>());
		var view = Game.Create<RingsBattleCharacterView>(element.ToString());
		view.behaviorTree = view.gameObject.AddComponent<BehaviorTree>();
		return new RingsBattleCharacterController(null, null, new RingsBattleCharacterModel(character, new List<RingsSkillModel>(), false, 0), null, null, view, null);
	}

	private static float Hit(RingsBattleCharacterController attacker, RingsBattleCharacterController target, ConfigGameplay.STATVALUETYPE value, bool critical)
	{
		ConfigGameplay.HitPower hit = ConfigGameplay.CalculateHitPower(attacker, target, RingsStatType.ATK, 2, value);
		Assert.Equal(critical, hit.critical);
		return hit.power;
	}

	[Fact]
	public void TheHitGrowsWithTheStrongerElementTheCriticalAndTheCurrentAttack()
	{
		var fire = Fighter(ELEMENT_TYPE.FIRE, 100, 0, 0);
		Assert.Equal(200, Hit(fire, Fighter(ELEMENT_TYPE.WATER, 0, 0, 0), ConfigGameplay.STATVALUETYPE.CURRENT, false));
		Assert.Equal(250, Hit(fire, Fighter(ELEMENT_TYPE.NATURE, 0, 0, 0), ConfigGameplay.STATVALUETYPE.CURRENT, false));
		Assert.Equal(300, Hit(Fighter(ELEMENT_TYPE.LIGHT, 100, 0, 100), fire, ConfigGameplay.STATVALUETYPE.CURRENT, true));

		fire.ApplyStatModifier(new StatModifierFactory().CreateMultModifier(RingsStatType.ATK, "", 0.3f, false));
		var water = Fighter(ELEMENT_TYPE.WATER, 0, 0, 0);
		Assert.Equal(260, Hit(fire, water, ConfigGameplay.STATVALUETYPE.CURRENT, false), 3);
		Assert.Equal(200, Hit(fire, water, ConfigGameplay.STATVALUETYPE.BASE, false));

		water.ApplyStatModifier(new StatModifierFactory().CreateAddModifier(RingsStatType.INVULNERABLE, "", 1));
		Assert.Equal(0, Hit(fire, water, ConfigGameplay.STATVALUETYPE.CURRENT, false));
	}

	[Fact]
	public void DefenceCutsTheDamageAndGrowsWhenTheTargetsElementBeatsTheAttack()
	{
		var nature = Fighter(ELEMENT_TYPE.NATURE, 0, 80, 0);
		Assert.Equal(450f * 1000 / 1240, ConfigGameplay.CalculateFinalDamage(450, 0, ELEMENT_TYPE.NATURE, nature), 3);
		Assert.Equal(450f * 1000 / 1300, ConfigGameplay.CalculateFinalDamage(450, 0, ELEMENT_TYPE.WATER, nature), 3);
		Assert.Equal(450f * 1000 / 1120, ConfigGameplay.CalculateFinalDamage(450, 50, ELEMENT_TYPE.NATURE, nature), 3);
		Assert.True(ConfigGameplay.AttackKillsEnemy(700, 0, ELEMENT_TYPE.NATURE, nature));
		Assert.False(ConfigGameplay.AttackKillsEnemy(600, 0, ELEMENT_TYPE.NATURE, nature));
	}
}
