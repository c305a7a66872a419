/*
 * Groups a map page's level-entry widgets in list order, letting callers hide every one at once or
 * fetch one by its position.
 */
namespace Zaltanix.Rings.UI {
	using System.Collections.Generic;
	using UnityEngine;

	public class LevelMapWidget : MonoBehaviour {

		public bool active;

		public bool firstWidget = true;

		public List<EnterLevelWidget> enterLevelWidgets = new List<EnterLevelWidget>();

		/// <summary>
		/// Hides each listed widget in turn; an empty list does nothing.
		/// </summary>
		public void HideAll() {
			for (int i = 0; i < enterLevelWidgets.Count; i++) {
				enterLevelWidgets[i].Hide();

			}
		}
		public EnterLevelWidget GetEnterLevelWidget(int index) {
			// Throws for an index outside the list.
			return enterLevelWidgets[index];
		}

	}
}
