/*
 * A scroller cell that shows one battle wave as a button labelled with the cell's data index and,
 * when clicked, hands that wave to a callback set by its owner. SetBattleWave reads dataIndex for
 * the label, so the scroller must assign the index before the wave is set. RefreshCellView does
 * nothing.
 */
using Zaltanix.Rings.Battle;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
    public class BattleWaveEditorWidget : MonoBehaviour, IEnhancedScrollerCellView
    {
        public delegate void OnSelectedBattleWave(BattleWaveStaticModel battleWave);
        
        public BattleWaveStaticModel battleWaveModel { get; private set; }
        public Button button;
        public TMP_Text text;
        
        private OnSelectedBattleWave _callback;
        
        #region implemented abstract members of EnhancedUI.EnhancedScroller.IEnhancedScrollerCellView
        public string cellIdentifier { get; set; }
        public int cellIndex { get; set; }
        public int dataIndex { get; set; } //ID of the wave, needed for baking the name of the cell
        public bool active { get; set; }

        public void RefreshCellView()
        {

        }
        #endregion
        public void SetBattleWave(BattleWaveStaticModel newBattleWaveModel)
        {
            battleWaveModel = newBattleWaveModel;
            // A cell with dataIndex 2 reads "Wave 2"; the label is not updated if dataIndex
            // changes later.
            text.text = $"Wave {dataIndex}";
        }

        public void SetCallback(OnSelectedBattleWave callback)
        {
            _callback = callback;
        }

        public void OnButtonClick()
        {
            // Without a callback the click is ignored.
            if (_callback != null)
                _callback.Invoke(battleWaveModel);
        }
        
    }
    
}
