namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// A change to one stat: a signed amount added, or a signed fraction of the value multiplied in
	/// (0.3 is +30%). A permanent modifier changes the value once and is not held, so it cannot be
	/// removed; the others are held by the stat until removed.
	/// </summary>
	public class StatModifier
	{
		public readonly StatType type;
		public readonly string source;
		internal readonly bool multiplies;
		internal readonly bool permanent;
		private readonly float _value;

		public StatModifier(StatType type, string source, float value, bool multiplies, bool permanent)
		{
			this.type = type;
			this.source = source;
			_value = value;
			this.multiplies = multiplies;
			this.permanent = permanent;
		}

		public float GetValue()
		{
			return _value;
		}
	}
}
