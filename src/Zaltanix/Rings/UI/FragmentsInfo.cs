namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Fragments of a character held, out of those its next summon or evolution needs.
	/// </summary>
	public class FragmentsInfo
	{
		public int current;
		public int max;
	}
}
