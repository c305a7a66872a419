using EnhancedUI.EnhancedScroller;
using UnityEngine.UI;
using Zaltanix.Rings.Battle;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// Lists a wave's characters in the battle editor, one editable cell each; a removed one leaves
	/// the wave. With a boss toggle group the cells also choose the wave's boss.
	/// </summary>
	public class EnemiesEditorWidget : EditorScrollerWidget
	{
		public EnemyEditorWidget cellViewPrefab;

		private BattleWaveStaticModel battleWave;
		private ToggleGroup bossToggleGroup;

		public void SetBattleWave(BattleWaveStaticModel _battleWave)
		{
			battleWave = _battleWave;
		}

		public void SetBossToggleGroup(ToggleGroup _bossToggleGroup)
		{
			bossToggleGroup = _bossToggleGroup;
		}

		public override int GetNumberOfCells(EnhancedScroller _scroller)
		{
			return battleWave.enemies.Count;
		}

		public override IEnhancedScrollerCellView GetCellView(EnhancedScroller _scroller, int _dataIndex, int _cellIndex)
		{
			EnemyEditorWidget cell = (EnemyEditorWidget)_scroller.GetCellView(cellViewPrefab);
			if (bossToggleGroup != null)
			{
				cell.SetBossToggleGroup(bossToggleGroup);
				cell.ShowBossToggle();
			}
			else
			{
				cell.HideBossToggle();
			}
			cell.SetBattleWaveModel(battleWave, _dataIndex);
			cell.SetRemovedEnemyCallback(OnRemovedEnemy);
			return cell;
		}

		private void OnRemovedEnemy(BattleEnemyStaticModel _enemy)
		{
			battleWave.enemies.Remove(_enemy);
			scroller.ReloadData();
		}
	}
}
