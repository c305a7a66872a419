namespace Zaltanix.Rings.RPG.TurnManager
{
	/// <summary>
	/// One fighter in the turn order: its agility and how full its turn bar is.
	/// </summary>
	public class TurnCharacter
	{
		public string id;
		public float agility;
		public float progress;

		public TurnCharacter(string id, float agility, float progress)
		{
			this.id = id;
			this.agility = agility;
			this.progress = progress;
		}
	}
}
