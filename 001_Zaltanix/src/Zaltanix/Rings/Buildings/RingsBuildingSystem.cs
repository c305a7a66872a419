using zaltanix.buildings;

namespace Zaltanix.Rings.Buildings
{
	/// <summary>
	/// The building system of Rings, which also tells the resources' storage limits.
	/// </summary>
	public class RingsBuildingSystem : BuildingSystem
	{
		/// <summary>
		/// How much of the resource the player can hold: what its buildings store, or else its
		/// capacity.
		/// </summary>
		public int GetMaxCapacity(string resource)
		{
			return GetCapacity(resource);
		}
	}
}
