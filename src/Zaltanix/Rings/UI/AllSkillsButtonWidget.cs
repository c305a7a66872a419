/*
 * Shows a character's skills as buttons, with at most one button selected at a time.
 * AllSkillsButtonWidgetData builds the skill list from the static model's Skills when it is
 * constructed. Refresh hides every button, then fills buttons in order with data from
 * ActiveButtonWidgetHelper, giving each button its position and OnClickSkillWidget as its click
 * handler. Clicking a new position deselects the old one and reports the skill id through
 * onClickCallback. Clicking the selected button again clears the selection and calls
 * onDesactiveCallback.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.Gameplay.Skill;
using Zaltanix.Rings.RingsCharacter;
using static Zaltanix.Rings.UI.WidgetHelpers;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
	public class AllSkillsButtonWidget : BaseWidget
	{
		private AllSkillsButtonWidgetData data { get { return (AllSkillsButtonWidgetData)baseData;} set { baseData = value; } }

		/// <summary>
		/// Maps a button position to the skill id shown there, so a click position can be turned
		/// back into an id.
		/// </summary>
		private Dictionary<int, string> allButtonsIds;
		/// <summary>
		/// -1 means no button is selected.
		/// </summary>
		private int activeItemPosition = -1;
		public List<SkillButtonWidget> skillButtons;
		public TMPro.TMP_Text titleLabel;

		public override void Initialize(BaseWidgetData _data)
		{
			base.Initialize(_data);
			Refresh();
		}

		private void ResetWidgets()
		{
			for (int i = 0; i < skillButtons.Count; i++)
			{
				skillButtons[i].Disable();
			}
		}

		public override void Refresh()
		{
			// Every button is hidden first, so buttons left over when there are fewer skills than
			// buttons stay hidden.
			ResetWidgets();
			titleLabel.text = LanguageWrapper.Get("BU_ONECHAR_MENU_TITLE_SKILLS", LanguageSheetType.BUILDER);
			// The buttons are rebuilt unselected, so no earlier selection is kept.
			activeItemPosition = -1;
			int widgetPosition = 0;
			allButtonsIds = new Dictionary<int,string>();
			// Skills beyond skillButtons.Count are skipped; with 6 skills and 4 buttons, only the
			// first 4 the dictionary yields are shown.
			foreach (var skillId in data.skillList)
			{
				if (widgetPosition < skillButtons.Count)
				{
					SkillButtonWidgetData itemData = 
						ActiveButtonWidgetHelper.GetData(data.assetProvider ,data.currentCharModel, data.currentCharStaticModel, data.factory, skillId.Key,widgetPosition,OnClickSkillWidget);
				
					                      
					skillButtons[widgetPosition].gameObject.name = skillId.Key;
					skillButtons[widgetPosition].Initialize(itemData);
					skillButtons[widgetPosition].Enable();
					if (!allButtonsIds.ContainsKey(widgetPosition))
					{
						allButtonsIds.Add(widgetPosition, skillId.Key);
					}
					widgetPosition++;
				}
			}
		}
		
		/// <summary>
		/// Replays a click on the selected position: a selected button is toggled off and
		/// onDesactiveCallback fires, while -1 is ignored by OnClickSkillWidget; nothing happens
		/// before Initialize.
		/// </summary>
		public void ResetButtons()
		{
			if (data == null)
				return;
				
			OnClickSkillWidget(activeItemPosition);
		}

		private void OnClickSkillWidget(int _position)
		{
			// Out-of-range positions, including -1, do nothing.
			if (_position >= 0 && _position < skillButtons.Count)
			{
				//si el item clickeado es distinto del último seleccionado
				if (activeItemPosition != _position)
				{

					//desactiva el item anterior
					if (activeItemPosition >= 0 && activeItemPosition < skillButtons.Count)
					{
						skillButtons[activeItemPosition].UpdateData(false);
					}
					activeItemPosition = _position;
	
					skillButtons[_position].UpdateData(true);
					// The id callback only fires for positions that Refresh filled.
					if (allButtonsIds.ContainsKey(_position))
					{
						OnClickSkillButton(allButtonsIds[_position]);
					}

				}
				else
				{
					//deselecciona el último item
					
					activeItemPosition = -1;
					skillButtons[_position].UpdateData(false);
					// The deselect callback is optional.
					if (data.onDesactiveCallback != null)
					{
						data.onDesactiveCallback();
					}
				}


			}
		}

		private void OnClickSkillButton(string _idSkill)
		{
			if (data.onClickCallback != null)
			{
				data.onClickCallback(_idSkill);
			}

		}

		public override void FreeResources()
		{
			base.FreeResources();
		}

		protected override void BlockingWidget()
		{
		}

		protected override void UnBlockingWidget()
		{
		}
	}

	public class AllSkillsButtonWidgetData : BaseWidgetData
	{
		public IAssetProvider assetProvider;
		public Dictionary<string, RingsSkillModel> skillList;
		public zaltanix.core.model.character.CharacterDynamicModel mainPlayer;
		public RingsCharacterStaticModel currentCharStaticModel;
		public ModelFactory factory;
		public Action<string> onClickCallback;
		public Action onDesactiveCallback;
		public RingsCharacterModel currentCharModel;
		
		public AllSkillsButtonWidgetData(RingsCharacterStaticModel _currentCharStaticModel, RingsCharacterModel _currentCharModel, zaltanix.core.model.character.CharacterDynamicModel _mainPlayer, ModelFactory _factory, IAssetProvider _assetProvider, Action<string> _onClickCallback, Action _onDesactiveCallback)
		{
			onDesactiveCallback = _onDesactiveCallback;

			onClickCallback = _onClickCallback;
			currentCharStaticModel = _currentCharStaticModel;
			currentCharModel = _currentCharModel;
			mainPlayer = _mainPlayer;
			assetProvider = _assetProvider;
			factory = _factory;
            GetSkillList();
        }

        /// <summary>
        /// Runs last in the constructor because it needs currentCharStaticModel and factory; a
        /// template id repeated in Skills makes Add throw ArgumentException.
        /// </summary>
        private void GetSkillList()
        {
            skillList = new Dictionary<string, RingsSkillModel>();
            List<string> skillsTemplateIds = new List<string>(currentCharStaticModel.Skills);
            foreach (var templateId in skillsTemplateIds)
            {
                skillList.Add(templateId, factory.GetSkillModel(templateId));
            }
        }
	}
}
