using System.Collections.Generic;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// The fighters of one side; sides are told apart by teamId.
	/// </summary>
	public class BattleCharactersTeam
	{
		public string teamId;
		public List<RingsBattleCharacterController> battleCharacters = new List<RingsBattleCharacterController>();
	}
}
