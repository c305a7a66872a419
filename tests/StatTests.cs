/*
 * Checks how a StatCollection combines a base value with modifiers built by StatModifierFactory.
 * Held modifiers, with a last argument of false, apply only while present. Permanent ones, with
 * true, change the stat for good, so removing them changes nothing. Percentage modifiers take
 * their share of the base value, and a stat is created at zero when a modifier arrives for a type
 * it lacks.
 */
using System.Collections.Generic;
using UniRx;
using Xunit;
using Zaltanix.Rings.Gameplay.Buff;
using Zaltanix.Rings.RPG;
using Zaltanix.RPG.Stats;

public class StatTests
{
	private readonly StatModifierFactory _factory = new StatModifierFactory();

	[Fact]
	public void HeldAddsComeBeforeMultsAndLeaveWhenRemoved()
	{
		var stats = new StatCollection();
		stats.AddStat(RingsStatType.ATK, 100);
		StatModifier add = _factory.CreateAddModifier(RingsStatType.ATK, "sword", 20);
		stats.AddModifierList(new List<StatModifier> { add, _factory.CreateMultModifier(RingsStatType.ATK, "", 0.3f, false) });
		stats.AddModifier(_factory.CreateSubMultModifier(RingsStatType.ATK, "", 0.1f, false));
		// Worked: (100 + 20) × (1 + 0.3 − 0.1) = 144. The percentages add together before
		// multiplying, rather than compounding to 140.4.
		Assert.Equal(144, stats.GetStat(RingsStatType.ATK).GetCurrentValue(), 3);

		stats.RemoveModifier(add);
		// Without the flat 20 the result is 100 × 1.2 = 120, while the base value stays 100.
		Assert.Equal(120, stats.GetStat(RingsStatType.ATK).GetCurrentValue(), 3);
		Assert.Equal(100, stats.GetStat(RingsStatType.ATK).GetBaseValue());
	}

	[Fact]
	public void PermanentChangesStayStopAtZeroAndAreSeenByObservers()
	{
		var stats = new StatCollection();
		stats.AddStat(StatType.HP, 500);
		var seen = new List<float>();
		// The filter passes only values at or below zero, so seen records each time HP reaches
		// zero.
		stats.GetStat(StatType.HP).Where(hp => hp <= 0).Subscribe(seen.Add);

		StatModifier blow = _factory.CreateSubModifier(StatType.HP, "hp", 800, true);
		stats.AddModifier(blow);
		stats.RemoveModifier(blow);
		// 500 − 800 stops at 0 rather than −300. Removing the permanent blow does not bring HP
		// back.
		Assert.Equal(new List<float> { 0 }, seen);

		StatModifier revive = _factory.CreateMultModifier(StatType.HP, "", 0.5f, true);
		stats.AddModifier(revive);
		stats.RemoveModifier(revive);
		stats.AddModifier(_factory.CreateSubMultModifier(StatType.HP, "", 0.1f, true));
		// From 0, the permanent +50% adds 250 of the base 500, and the −10% takes 50 of the base,
		// giving 200 rather than 225.
		Assert.Equal(200, stats.GetStat(StatType.HP).GetCurrentValue());
	}

	[Fact]
	public void ADamageBuffTakesItsShareOfTheBaseHp()
	{
		var stats = new StatCollection();
		stats.AddStat(StatType.HP, 500);
		// A DAMAGE buff of 0.2 takes 20% of the base 500, leaving 400.
		stats.AddModifier(BuffFactory.CreateBuff(_factory, null, EffectType.DAMAGE, 1, 0, 0, 0.2f, true).StatModifier);
		Assert.Equal(400, stats.GetStat(StatType.HP).GetCurrentValue());
	}

	[Fact]
	public void AStatusStatStartsAtZeroAndFollowsItsBuff()
	{
		var stats = new StatCollection();
		// The collection starts without this stat; adding the modifier creates it from zero.
		Assert.False(stats.HasStat(RingsStatType.INVULNERABLE));
		StatModifier buff = _factory.CreateAddModifier(RingsStatType.INVULNERABLE, "", 1, false);
		stats.AddModifier(buff);
		Assert.Equal(1, stats.GetStat(RingsStatType.INVULNERABLE).GetCurrentValue());
		stats.RemoveModifier(buff);
		Assert.Equal(0, stats.GetStat(RingsStatType.INVULNERABLE).GetCurrentValue());
	}

	/// <summary>
	/// Parse reads a comma list as one amount per level from level 0. A level past the end takes
	/// the last amount, and a single value applies at any level.
	/// </summary>
	[Theory]
	[InlineData("5,8,12", 0, 5)]
	[InlineData("5,8,12", 1, 8)]
	[InlineData("5,8,12", 7, 12)]
	[InlineData("2.5", 3, 2.5)]
	public void ParseTakesTheAmountOfTheLevel(string value, int level, float amount)
	{
		var stats = new StatCollection();
		stats.AddStat(RingsStatType.DEF, 10);
		stats.AddModifier(_factory.Parse(value, level, RingsStatType.DEF));
		Assert.Equal(10 + amount, stats.GetStat(RingsStatType.DEF).GetCurrentValue());
	}
}
