using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// A spot of the city where a building of that template stands.
	/// </summary>
	public class BuildingPlaceholder : MonoBehaviour
	{
		public string buildingTemplateId;

		/// <summary>
		/// The building standing on this spot, shown while the player has one of its template.
		/// </summary>
		public GameObject building;

		public string GetBuildingTemplateId()
		{
			return buildingTemplateId;
		}
	}
}
