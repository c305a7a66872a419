using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Places buildings on the city's spots, which are its child placeholders.
	/// </summary>
	public class BuildingConstructorManager : MonoBehaviour
	{
		public List<BuildingPlaceholder> placeholders = new List<BuildingPlaceholder>();

		public void Setup()
		{
			placeholders = new List<BuildingPlaceholder>(GetComponentsInChildren<BuildingPlaceholder>(true));
		}
	}
}
