using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// The city's building buttons, its children, by name.
	/// </summary>
	public class BuildingsButtonsWarehouse : MonoBehaviour
	{
		private readonly Dictionary<string, Button> _buttons = new Dictionary<string, Button>();

		public void Initialize()
		{
			_buttons.Clear();
			foreach (Button button in GetComponentsInChildren<Button>(true))
				_buttons[button.name] = button;
		}
	}
}
