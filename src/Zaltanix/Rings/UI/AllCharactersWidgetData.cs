namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// The hero list's menu, which holds the models, with the shown elements and the sort direction.
	/// </summary>
	public class AllCharactersWidgetData : BaseWidgetData
	{
		public CharactersMenuUI menu;
		public bool[] activeFilters;
		public bool reverseSort;

		public AllCharactersWidgetData(CharactersMenuUI _menu, bool[] _activeFilters, bool _reverseSort)
		{
			menu = _menu;
			activeFilters = _activeFilters;
			reverseSort = _reverseSort;
		}
	}
}
