/*
 * Builds stand-alone battle fighters from a bare static template and checks several parts of the
 * hit and damage rules. The checks cover ConfigGameplay's hit power, final damage and kill test,
 * two effect controllers with zero chance, and the AI's stat-requirement operators. No scene is
 * loaded: the constructor only resets the engine and creates the project context. Each fighter's
 * controller gets a view with a behavior tree and a player with an empty team, and null for its
 * other collaborators.
 */
using System.Collections.Generic;
using System.Linq;
using BehaviorDesigner.Runtime;
using Host;
using UnityEngine;
using Xunit;
using zaltanix.corebase;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.Config.ConfigGame;
using Zaltanix.Rings.Gameplay.Effect;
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

	/// <summary>
	/// Stats and StatsBase pair by index: HP 500, ATK atk, DEF def, CRIT crit, CRIT_DMG 50.
	/// StatsPerLevel is all zero, so level adds nothing, and the element's name serves as both the
	/// dynamic id and the view's name.
	/// </summary>
	private static RingsBattleCharacterController Fighter(ELEMENT_TYPE element, float atk, float def, float crit)
	{
		var template = new RingsCharacterStaticModel { id = "T", Element = element, Stats = new[] { "HP", "ATK", "DEF", "CRIT", "CRIT_DMG" },
			StatsBase = new[] { 500f, atk, def, crit, 50f }, StatsPerLevel = new float[5] };
		var character = new RingsCharacterModel(template, new RingsCharacterDynamicModel { id = element.ToString() },
			new Dictionary<string, LevelingStaticModel>(), new Dictionary<string, Inventory>());
		var view = Game.Create<RingsBattleCharacterView>(element.ToString());
		view.behaviorTree = view.gameObject.AddComponent<BehaviorTree>();
		return new RingsBattleCharacterController(null, new BattlePlayer { team = new BattleCharactersTeam() }, new RingsBattleCharacterModel(character, new List<RingsSkillModel>(), false, 0), null, null, view, null);
	}

	/// <summary>
	/// Uses ATK with factor 2 and also asserts the critical flag; CRIT 0 never rolls critical and
	/// CRIT 100 always does, which keeps each result fixed.
	/// </summary>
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
		// Fire with ATK 100 hits water for 100 × 2 = 200 and nature for 250; a critical light
		// attacker adds CRIT_DMG 50%: 200 × 1.5 = 300.
		Assert.Equal(200, Hit(fire, Fighter(ELEMENT_TYPE.WATER, 0, 0, 0), ConfigGameplay.STATVALUETYPE.CURRENT, false));
		Assert.Equal(250, Hit(fire, Fighter(ELEMENT_TYPE.NATURE, 0, 0, 0), ConfigGameplay.STATVALUETYPE.CURRENT, false));
		Assert.Equal(300, Hit(Fighter(ELEMENT_TYPE.LIGHT, 100, 0, 100), fire, ConfigGameplay.STATVALUETYPE.CURRENT, true));

		// A 0.3 multiplier on ATK makes CURRENT use 130 ATK, so 130 × 2 = 260, while BASE ignores
		// modifiers and stays at 200.
		fire.ApplyStatModifier(new StatModifierFactory().CreateMultModifier(RingsStatType.ATK, "", 0.3f, false));
		var water = Fighter(ELEMENT_TYPE.WATER, 0, 0, 0);
		Assert.Equal(260, Hit(fire, water, ConfigGameplay.STATVALUETYPE.CURRENT, false), 3);
		Assert.Equal(200, Hit(fire, water, ConfigGameplay.STATVALUETYPE.BASE, false));

		// INVULNERABLE on the target brings the hit to 0.
		water.ApplyStatModifier(new StatModifierFactory().CreateAddModifier(RingsStatType.INVULNERABLE, "", 1));
		Assert.Equal(0, Hit(fire, water, ConfigGameplay.STATVALUETYPE.CURRENT, false));
	}

	[Fact]
	public void DefenceCutsTheDamageAndGrowsWhenTheTargetsElementBeatsTheAttack()
	{
		// For nature with DEF 80 and HP 500, a 450 same-element hit becomes 450 × 1000 / 1240 ≈
		// 362.9. A water attack, which nature beats, is cut harder (/1300), and a second argument
		// of 50 eases the cut (/1120). The kill test agrees: 700 × 1000 / 1240 ≈ 564.5 exceeds 500
		// HP, while 600 gives ≈ 483.9.
		var nature = Fighter(ELEMENT_TYPE.NATURE, 0, 80, 0);
		Assert.Equal(450f * 1000 / 1240, ConfigGameplay.CalculateFinalDamage(450, 0, ELEMENT_TYPE.NATURE, nature), 3);
		Assert.Equal(450f * 1000 / 1300, ConfigGameplay.CalculateFinalDamage(450, 0, ELEMENT_TYPE.WATER, nature), 3);
		Assert.Equal(450f * 1000 / 1120, ConfigGameplay.CalculateFinalDamage(450, 50, ELEMENT_TYPE.NATURE, nature), 3);
		Assert.True(ConfigGameplay.AttackKillsEnemy(700, 0, ELEMENT_TYPE.NATURE, nature));
		Assert.False(ConfigGameplay.AttackKillsEnemy(600, 0, ELEMENT_TYPE.NATURE, nature));
	}

	/// <summary>
	/// A DAMAGE effect aimed at enemies, with one level holding the given chance and parameter
	/// string and a duration of 0.
	/// </summary>
	private static EffectModel Effect(float probability, string parameter)
	{
		return new EffectModel(new EffectStaticModel { id = "E", effect_type = "DAMAGE", target_type = "ENEMY", probability = new[] { probability },
			duration = new[] { 0 }, parameters = new[] { parameter } }, null);
	}

	[Fact]
	public void HitsAndRevivesRollTheirChanceAndAFailedHitKillsNobody()
	{
		var fire = Fighter(ELEMENT_TYPE.FIRE, 100, 0, 0);
		var target = new EffectTarget(fire, new List<RingsBattleCharacterController> { Fighter(ELEMENT_TYPE.WATER, 0, 0, 0) });
		// With chance 0 both effects fail; the failed attack-and-die reports a single FAILED
		// result, so nobody is killed.
		var deadly = new EffectControllerAttackAndDieMultiple(Effect(0, "100#ATK%10%ON_KILL"), 0, new StatModifierFactory());
		Assert.Equal(SkillResultSuccess.FAILED, deadly.Execute(null, fire, target).Single().resultType);

		var revive = new EffectControllerRevive(Effect(0, "0.5"), 0, new StatModifierFactory());
		Assert.Equal(SkillResultSuccess.FAILED, revive.Execute(null, fire, target).Single().resultType);
	}

	[Fact]
	public void AStatRequirementOnItsBoundaryPassesOnlyTheInclusiveOperators()
	{
		// The fighter is at full HP, exactly 100 percent, so only the inclusive operators pass.
		RingsBattleAIController ai = Fighter(ELEMENT_TYPE.WATER, 0, 0, 0).AIController;
		bool Passes(TYPE_OPERATOR oper) => ai.AcomplishRequirements(new List<StatOperatorValue> { new StatOperatorValue { stat = STAT_TYPE.HP, oper = oper, percent = 100 } },
			ELEMENT_TYPE.NONE, null, ELEMENT_TYPE.NONE, null);
		Assert.False(Passes(TYPE_OPERATOR.LESS));
		Assert.False(Passes(TYPE_OPERATOR.MORE));
		Assert.True(Passes(TYPE_OPERATOR.LESS_OR_EQUAL));
		Assert.True(Passes(TYPE_OPERATOR.MORE_OR_EQUAL));
	}
}
