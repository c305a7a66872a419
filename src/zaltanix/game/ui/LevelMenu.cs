/*
 * Feeds an EnhancedScroller with generated level entries. Initialize runs its body only once,
 * guarded by _dataList: it registers itself as the delegate, builds the list, and takes the
 * "LevelCellView" pool from the scene container as the cell controller before reloading. The three
 * delegate methods then answer the scroller's count, size and view queries from _dataList.
 */
namespace zaltanix.game.ui
{
    using System.Collections.Generic;
    using EnhancedUI.EnhancedScroller;
    using UnityEngine;
    using Zenject;
	using Zaltanix.Frameworks.MVC;

    public class LevelMenu : MonoBehaviour, IEnhancedScrollerDelegate
    {
        public EnhancedScroller scroller;

        private List<LevelData> _dataList;

        public void Initialize()
        {
            if (_dataList == null)
            {
                // The delegate is set before ReloadData so the reload can query this object.
                scroller.Delegate = this;

                _dataList = new List<LevelData>();
                // Builds 1000 entries, "Level 0" to "Level 999".
                for (int i = 0; i < 1000; i++)
                {
                    LevelData data = new LevelData();
                    data.text = "Level " + i;
                    _dataList.Add(data);
                }

                DiContainer container = FindObjectOfType<SceneContext>().Container;
                PooledByTypeController poolController = container.Resolve<PooledByTypeController>();
                GenericPooledController controller = poolController.FindPool("LevelCellView");
                scroller.SetCellController(controller);
                // Reload comes last, once the delegate, the data and the cell controller are all
                // in place.
                scroller.ReloadData();
            }
        }

        public int GetNumberOfCells(EnhancedScroller scroller)
        {
            // _dataList is null until Initialize runs, so the scroller must not query before then.
            return _dataList.Count;
        }

        public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Every cell is a fixed 100 units tall, so the 1000 cells span 100000 units.
            return 100.0f;
        }

        public EnhancedUI.EnhancedScroller.IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
        {
            // The view is fetched by its data item and must be a LevelCellView, or the cast yields
            // null; renaming it to, e.g., "Cell 42" tags recycled views with their current index.
            var cellView = scroller.GetCellView(_dataList[dataIndex]) as LevelCellView;
            cellView.name = "Cell " + dataIndex;
            return cellView;
        }
    }
}
