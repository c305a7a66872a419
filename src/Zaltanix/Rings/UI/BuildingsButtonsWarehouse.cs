using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// The holder of the city's building buttons; called once the buildings stand, it has nothing
	/// of its own to set up.
	/// </summary>
	public class BuildingsButtonsWarehouse : MonoBehaviour
	{
		public void Initialize()
		{
		}
	}
}
