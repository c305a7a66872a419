/*
 * Scroller cell that edits one enemy entry of a battle wave. SetBattleWaveModel must run first. It
 * stores the wave and index, picks the enemy, and on first use resolves the static and
 * local-player dynamic models from the ProjectContext container and fills both dropdowns, skipping
 * MAIN_PLAYER. An enemy with a non-empty id is edited in account mode by picking an existing
 * character; otherwise it is edited in battle-only mode by template and level. UI handlers write
 * directly into the shared wave and enemy models, and removal is handed out through a callback.
 */
using System.Collections.Generic;
using Zaltanix.Rings.Battle;
using Zenject;
using zaltanix.corebase;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.RingsCharacter;
using zaltanix.core.model.character;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	public class EnemyEditorWidget : MonoBehaviour, IEnhancedScrollerCellView
	{
		const string MAIN_PLAYER_ID = "MAIN_PLAYER";

		public TMP_Dropdown templateIdDropdown;
		public TMP_InputField levelInput;
		public Toggle bossToggle;
		public TMP_Dropdown idDropdown;
		public GameObject accountCharacterContainer;
		public GameObject battleOnlyCharacterContainer;

		public BattleWaveStaticModel battleWaveModel { get; private set; }

		public BattleEnemyStaticModel enemyModel { get; private set; }

		public int enemyIndex { get; private set; }

		public int cellIndex
		{
			get;
			set;
		}

		public int dataIndex
		{
			get;
			set;
		}

		public bool active
		{
			get;
			set;
		}

		public string cellIdentifier
		{
			get;
			set;
		}

		RingsGameStaticModel _gameStaticModel;
		IGameDynamicModel _gameDynamicModel;
		/// <summary>
		/// _onlyIdOptions and _idOptions are parallel: index i holds a character's id and its
		/// templateId. idDropdown shows template ids, while a selection maps back to an id through
		/// _onlyIdOptions.
		/// </summary>
		List<string> _onlyIdOptions;
		List<string> _idOptions;
		List<string> _templateIdOptions;

		public delegate void OnRemovedEnemy(BattleEnemyStaticModel enemy);
		OnRemovedEnemy _removedEnemyCallback;

		public void RefreshCellView()
		{

		}

		/// <summary>
		/// Clearing enemyModel makes OnBossToggleValueChanged ignore toggle events until the cell
		/// is set up again.
		/// </summary>
		void OnDisable()
		{
			enemyModel = null;
		}

		/// <summary>
		/// Sharing one ToggleGroup across cells keeps at most one boss toggle on at a time.
		/// </summary>
		public void SetBossToggleGroup(ToggleGroup bossToggleGroup)
		{
			bossToggle.group = bossToggleGroup;
		}

		public void ShowBossToggle()
		{
			bossToggle.gameObject.SetActive(true);
		}

		public void HideBossToggle()
		{
			bossToggle.gameObject.SetActive(false);
		}



		public void SetBattleWaveModel(BattleWaveStaticModel newBattleWaveModel, int newEnemyIndex)
		{
			battleWaveModel = newBattleWaveModel;
			enemyIndex = newEnemyIndex;

			SetEnemyModel();
		}

		void SetEnemyModel()
		{
			enemyModel = battleWaveModel.enemies[enemyIndex];

			// The null check makes the container lookups and dropdown filling happen once per
			// widget instance; later calls reuse the lists.
			if (_gameStaticModel == null)
			{
				_gameStaticModel = ProjectContext.Instance.Container.Resolve<IGameStaticModel>() as RingsGameStaticModel;
				_gameDynamicModel = ProjectContext.Instance.Container.Resolve<IGameDynamicModel>("localplayer");

				var ids = new List<string>(_gameDynamicModel.Characters);
				_onlyIdOptions = new List<string>();
				_idOptions = new List<string>();
				foreach (var id in ids)
				{
					if (id.Equals(MAIN_PLAYER_ID))
						continue;

					CharacterDynamicModel character = _gameDynamicModel.GetCharacter(id);
					_onlyIdOptions.Add(character.id);
					_idOptions.Add(character.templateId);
				}
				idDropdown.ClearOptions();
				idDropdown.AddOptions(_idOptions);

				_templateIdOptions = new List<string>(_gameStaticModel.characters.Count);
				foreach (var character in _gameStaticModel.characters)
				{
					if (character.Key.Equals(MAIN_PLAYER_ID))
						continue;
					
					_templateIdOptions.Add(character.Value.id);
				}
				templateIdDropdown.ClearOptions();
				templateIdDropdown.AddOptions(_templateIdOptions);
			}

			if (!string.IsNullOrEmpty(enemyModel.id))
			{
				SetAccountMode();
			}
			else
			{
				SetBattleOnlyMode();
			}

			// A wave whose bossIndex is -1 leaves every cell's toggle off.
			var isBoss = battleWaveModel.bossIndex == enemyIndex;
			bossToggle.isOn = isBoss;
		}

		void SetAccountMode()
		{
			accountCharacterContainer.SetActive(true);
			battleOnlyCharacterContainer.SetActive(false);

			// A "-" id is first replaced in the model by the first account character (this needs
			// at least one), so the IndexOf below finds it at 0.
			if(enemyModel.id == "-"){
				OnIdDropdownValueChanged(0);
			}

			// IndexOf yields -1 for an id that is not in the list, and that value is passed to the
			// dropdown as is.
			var index = _onlyIdOptions.IndexOf(enemyModel.id);
			idDropdown.value = index;
		}

		void SetBattleOnlyMode()
		{
			accountCharacterContainer.SetActive(false);
			battleOnlyCharacterContainer.SetActive(true);

			var index = _templateIdOptions.IndexOf(enemyModel.templateId);
			// An unknown or empty templateId is replaced in the model by the first template, so
			// the model and the dropdown agree.
			if (index < 0)
			{
				index = 0;
				enemyModel.templateId = _templateIdOptions[index];
			}
			templateIdDropdown.value = index;

			levelInput.text = enemyModel.level.ToString();
		}

		public void SetRemovedEnemyCallback(OnRemovedEnemy callback)
		{
			_removedEnemyCallback = callback;
		}

		/// <summary>
		/// newOption indexes _onlyIdOptions, which has the same order as the dropdown's template-id
		/// labels.
		/// </summary>
		public void OnIdDropdownValueChanged(int newOption)
		{
			enemyModel.id = _onlyIdOptions[newOption];
		}

		public void OnTemplateIdDropdownValueChanged(int newOption)
		{
			enemyModel.templateId = _templateIdOptions[newOption];
		}

		public void OnLevelInputEndEdit(string newLevelText)
		{
			int level;
			// Reads levelInput.text; text that is not an integer leaves the model's level
			// unchanged.
			if (int.TryParse(levelInput.text, out level))
				enemyModel.level = level;
		}

		public void OnRemoveButtonClick()
		{
			// Hands this enemy to the owner for removal; nothing happens if no callback is set.
			_removedEnemyCallback?.Invoke(enemyModel);
		}

		public void OnBossToggleValueChanged(bool isBoss)
		{
			if (enemyModel == null)
				return;

			// Turning the toggle on claims the boss slot for this index. Turning it off clears the
			// slot only if this enemy still holds it. For example, with bossIndex 2, toggling cell
			// 0 off leaves the index at 2.
			if (bossToggle.isOn)
			{
				battleWaveModel.bossIndex = enemyIndex;
			}
			else if (!bossToggle.isOn && battleWaveModel.bossIndex == enemyIndex)
			{
				battleWaveModel.bossIndex = -1;
			}
		}
	}
}
