/*
 * Pairs a stat's base value with its current value.
 */
namespace Zaltanix.Rings.UI
{
	public struct StatValue
	{
		public float baseValue;
		public float currentValue;
	}
}
