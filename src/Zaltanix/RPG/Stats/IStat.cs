namespace Zaltanix.RPG.Stats
{
	/// <summary>
	/// A stat as readers see it: its base value, its current value with the modifiers applied, and
	/// the current value as it changes.
	/// </summary>
	public interface IStat : UniRx.IObservable<float>
	{
		StatType Type { get; }
		float GetBaseValue();
		float GetCurrentValue();
	}
}
