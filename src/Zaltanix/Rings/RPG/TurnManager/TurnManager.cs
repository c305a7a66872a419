using System.Collections.Generic;
using System.Linq;
using Zaltanix.Rings.Battle;

namespace Zaltanix.Rings.RPG.TurnManager
{
	/// <summary>
	/// Orders the fighters' turns: each bar fills at the fighter's agility, and whoever fills it
	/// first (MAX_PROGRESS) acts. Ties go to the fighter added first, or given max priority. With a
	/// battle manager set, the agility is read from its fighter each time, so agility buffs count.
	/// </summary>
	public class TurnManager
	{
		public const float MAX_PROGRESS = 1000f;

		private readonly List<TurnCharacter> _characters = new List<TurnCharacter>();
		private BattleManager _battleManager;

		/// <summary>
		/// The battle whose fighters this orders.
		/// </summary>
		public void SetBattleManager(BattleManager battleManager)
		{
			_battleManager = battleManager;
		}

		public void AddCharacter(string id, float agility, float progress)
		{
			_characters.Add(new TurnCharacter(id, agility, progress));
		}

		public void RemoveCharacter(string id)
		{
			_characters.RemoveAll(character => character.id == id);
		}

		/// <summary>
		/// With percentage set, the value is a fraction of the full bar added to the progress.
		/// </summary>
		public void SetCharacterProgress(string id, float progress, bool percentage)
		{
			TurnCharacter character = Find(id);
			character.progress = percentage ? character.progress + progress * MAX_PROGRESS : progress;
		}

		public void SetCharacterAgility(string id, float agility)
		{
			Find(id).agility = agility;
		}

		public float GetCharacterProgress(string id)
		{
			return Find(id).progress;
		}

		/// <summary>
		/// Fills the fighter's bar and puts it before any other full bar, so it acts next.
		/// </summary>
		public void SetMaxPriorityToCharacter(string id)
		{
			TurnCharacter character = Find(id);
			character.progress = MAX_PROGRESS;
			_characters.Remove(character);
			_characters.Insert(0, character);
		}

		/// <summary>
		/// Moves time on until a bar is full, and returns every fighter with its new progress, the
		/// one that acts first. Its bar stays full until its turn ends and sets it back.
		/// </summary>
		public List<TurnCharacter> NextTurn()
		{
			Advance(_characters);
			return Order(_characters);
		}

		/// <summary>
		/// The ids of the fighters that act in the coming turns, each bar emptied after its turn.
		/// </summary>
		public List<string> GetNextTurnsPrediction(int turns)
		{
			List<TurnCharacter> characters = _characters.Select(c => new TurnCharacter(c.id, c.agility, c.progress)).ToList();
			List<string> prediction = new List<string>();
			for (int i = 0; i < turns && characters.Count > 0; i++)
			{
				Advance(characters);
				TurnCharacter next = Order(characters)[0];
				prediction.Add(next.id);
				next.progress = 0;
			}
			return prediction;
		}

		private TurnCharacter Find(string id)
		{
			return _characters.Find(character => character.id == id);
		}

		private static List<TurnCharacter> Order(List<TurnCharacter> characters)
		{
			return characters.OrderByDescending(character => character.progress).ToList();
		}

		/// <summary>
		/// A fighter without agility never fills its bar; when no bar can fill, time stands still.
		/// </summary>
		private void Advance(List<TurnCharacter> characters)
		{
			float time = float.MaxValue;
			foreach (TurnCharacter character in characters)
			{
				time = System.Math.Min(time, TimeToFill(character));
			}
			if (time == float.MaxValue)
			{
				return;
			}
			foreach (TurnCharacter character in characters)
			{
				character.progress = TimeToFill(character) <= time ? MAX_PROGRESS : character.progress + Agility(character) * time;
			}
		}

		private float TimeToFill(TurnCharacter character)
		{
			float agility = Agility(character);
			return agility > 0 ? (MAX_PROGRESS - character.progress) / agility : float.MaxValue;
		}

		private float Agility(TurnCharacter character)
		{
			return _battleManager != null ? _battleManager.GetActiveCharacterById(character.id).GetAgility() : character.agility;
		}
	}
}
