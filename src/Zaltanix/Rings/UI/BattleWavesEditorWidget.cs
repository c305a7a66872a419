/*
 * Feeds an EnhancedScroller one cell per wave of the set battle level. The scroller asks for the
 * count, then for each cell, which gets its wave and the selection callback. SetBattleLevel comes
 * before the scroller asks.
 */
using EnhancedUI.EnhancedScroller;
using Zaltanix.Rings.Battle;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Lists a level's waves in the battle editor; clicking one hands it to the callback.
	/// </summary>
	public class BattleWavesEditorWidget : EditorScrollerWidget
	{
		public BattleWaveEditorWidget cellViewPrefab;

		private BattleLevelStaticModel battleLevel;
		private BattleWaveEditorWidget.OnSelectedBattleWave callback;

		public void SetBattleLevel(BattleLevelStaticModel _battleLevel)
		{
			battleLevel = _battleLevel;
		}

		public void SetCallback(BattleWaveEditorWidget.OnSelectedBattleWave _callback)
		{
			callback = _callback;
		}

		public override int GetNumberOfCells(EnhancedScroller _scroller)
		{
			// The count is read from the level's wave list each time the scroller asks.
			return battleLevel.battleWaves.Count;
		}

		public override IEnhancedScrollerCellView GetCellView(EnhancedScroller _scroller, int _dataIndex, int _cellIndex)
		{
			// The scroller may hand back a recycled cell of the prefab, so each field is set again
			// for this index.
			BattleWaveEditorWidget cell = (BattleWaveEditorWidget)_scroller.GetCellView(cellViewPrefab);
			cell.dataIndex = _dataIndex;
			cell.SetBattleWave(battleLevel.battleWaves[_dataIndex]);
			// The callback is copied into the cell here, so a later SetCallback reaches only cells
			// built after it.
			cell.SetCallback(callback);
			return cell;
		}
	}
}
