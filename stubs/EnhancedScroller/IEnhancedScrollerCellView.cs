// Stand-in for EnhancedScroller's cell view contract, as the cells implement it.
namespace EnhancedUI.EnhancedScroller
{
	public interface IEnhancedScrollerCellView
	{
		string cellIdentifier { get; set; }

		int cellIndex { get; set; }

		int dataIndex { get; set; }

		bool active { get; set; }

		void RefreshCellView();
	}
}
