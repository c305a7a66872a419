/*
 * Checks TurnManager's speed-based turn order. Each character's progress grows with its speed from
 * a starting value, and the acting character's progress is set back to 0. Prediction must give the
 * same order as play without changing anyone's progress.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Zaltanix.Rings.RPG.TurnManager;

public class TurnManagerTests
{
	/// <summary>
	/// NextTurn's list starts with the character to act; zeroing its progress stands for taking the
	/// turn.
	/// </summary>
	private static string TakeTurn(TurnManager turns)
	{
		string id = turns.NextTurn()[0].id;
		turns.SetCharacterProgress(id, 0, false);
		return id;
	}

	[Fact]
	public void TheFastestBarFillsFirstAndThePredictionMatchesThePlay()
	{
		var turns = new TurnManager();
		turns.AddCharacter("fast", 100, 0);
		turns.AddCharacter("slow", 60, 0);
		turns.AddCharacter("late", 40, 500);

		List<string> prediction = turns.GetNextTurnsPrediction(5);
		Assert.Equal(0, turns.GetCharacterProgress("fast"));

		List<string> played = Enumerable.Range(0, 5).Select(i => TakeTurn(turns)).ToList();
		// Late's head start of 500 puts it before slow, and fast's speed of 100 lets it act twice
		// more before slow fills again.
		Assert.Equal(new[] { "fast", "late", "slow", "fast", "fast" }, played);
		Assert.Equal(prediction, played);
	}

	[Fact]
	public void MaxPriorityActsNextAndARemovedFighterNever()
	{
		var turns = new TurnManager();
		turns.AddCharacter("a", 100, 1000);
		turns.AddCharacter("b", 10, 0);
		turns.AddCharacter("c", 50, 0);

		turns.SetMaxPriorityToCharacter("b");
		List<TurnCharacter> order = turns.NextTurn();
		// Priority puts b first despite its speed of 10; the others follow, with a's progress of
		// 1000 kept.
		Assert.Equal(new[] { "b", "a", "c" }, order.Select(c => c.id));
		Assert.Equal(1000, order[1].progress);

		turns.SetCharacterProgress("b", 0, false);
		turns.RemoveCharacter("a");
		// With a removed and b just reset, c's speed of 50 against b's 10 gives c both turns.
		Assert.Equal(new[] { "c", "c" }, new[] { TakeTurn(turns), TakeTurn(turns) });
	}
}
