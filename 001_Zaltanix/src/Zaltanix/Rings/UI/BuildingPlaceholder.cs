using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// A spot of the city where a building of that template stands.
	/// </summary>
	public class BuildingPlaceholder : MonoBehaviour
	{
		public string buildingTemplateId;

		public string GetBuildingTemplateId()
		{
			return buildingTemplateId;
		}
	}
}
