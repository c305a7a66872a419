using zaltanix.buildings;
using zaltanix.coreserver.calls;
using Zaltanix.Rings.Calls.Building;
using Zenject;

namespace Zaltanix.Rings.Buildings
{
	/// <summary>
	/// The building system of Rings, which also tells the resources' storage limits and creates
	/// buildings on the city's spots.
	/// </summary>
	public class RingsBuildingSystem : BuildingSystem
	{
		[Inject]
		private CallFactory _callFactory;

		/// <summary>
		/// How much of the resource the player can hold: what its buildings store, or else its
		/// capacity.
		/// </summary>
		public int GetMaxCapacity(string resource)
		{
			return GetCapacity(resource);
		}

		/// <summary>
		/// Creates a building as Create does, on the city's spot at that position, through the Rings
		/// building service.
		/// </summary>
		public int Create(string id, string templateId, int position)
		{
			CallRingsCreateBuilding call = _callFactory.Create<CallRingsCreateBuilding>();
			call.templateId = templateId;
			call.position = position;
			return Create(id, templateId, false, call);
		}
	}
}
