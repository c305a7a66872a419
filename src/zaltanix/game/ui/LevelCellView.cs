/*
 * Scroller cell whose text comes from a LevelData model through Show, overridden from View.
 * RefreshCellView is empty, so a refresh from the scroller leaves the text as it was.
 */
using EnhancedUI.EnhancedScroller;
using TMPro;
using Zaltanix.Frameworks.MVC;

namespace zaltanix.game.ui
{
    /// <summary>
    /// A pooled scroller cell showing one level's text.
    /// </summary>
    public class LevelCellView : View<LevelData>, IEnhancedScrollerCellView
    {
        public TMP_Text text;

        public string cellIdentifier { get; set; }
        public int cellIndex { get; set; }
        public int dataIndex { get; set; }
        public bool active { get; set; }

        public void RefreshCellView()
        {
        }

        protected override void Show(LevelData model)
        {
            text.text = model.text;
        }
    }
}
