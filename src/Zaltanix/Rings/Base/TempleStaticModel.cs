namespace Zaltanix.Rings.Base
{
	/// <summary>
	/// A temple of the map; its id is the zone key of its levels.
	/// </summary>
	public class TempleStaticModel
	{
		public string id;
	}
}
