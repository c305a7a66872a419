// Stand-in for DoozyUI's UIManager: finds the UIElements of the loaded scenes by element name, shown or hidden.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DoozyUI
{
	public static class UIManager
	{
		private static IEnumerable<UIElement> AllElements()
		{
			return Engine.SceneObjects().SelectMany(go => go.GetComponents<UIElement>());
		}

		public static List<UIElement> GetUiElements(string elementName)
		{
			return AllElements().Where(e => e.elementName == elementName).ToList();
		}

		public static string[] GetElementNames()
		{
			return AllElements().Select(e => e.elementName).Distinct().ToArray();
		}

		public static void ShowUiElement(string elementName)
		{
			foreach (UIElement e in GetUiElements(elementName))
				e.Show(false);
		}

		public static void HideUiElement(string elementName)
		{
			foreach (UIElement e in GetUiElements(elementName))
				e.Hide(false);
		}
	}
}
