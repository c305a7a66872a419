using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
	/// <summary>
	/// The buttons of a button bar: given ones, or the home menu's default bar with one button per function.
	/// </summary>
	public class AllButtonsWidgetData : BaseWidgetData
	{
		public List<ButtonWidgetData> buttonsData;
		public IAssetProvider assetProvider;

		public AllButtonsWidgetData(List<ButtonWidgetData> _buttonsData, IAssetProvider _assetProvider)
		{
			buttonsData = _buttonsData;
			assetProvider = _assetProvider;
		}

		/// <summary>
		/// A button for each home menu function, with its icon and localised name; a click gives the function.
		/// </summary>
		public AllButtonsWidgetData(IAssetProvider _assetProvider, Action<ConfigUI.GAME_MENU_BUTTON_FUNCIONS> _onClickCallback)
		{
			assetProvider = _assetProvider;
			buttonsData = new List<ButtonWidgetData>();
			foreach (ConfigUI.GAME_MENU_BUTTON_FUNCIONS function in Enum.GetValues(typeof(ConfigUI.GAME_MENU_BUTTON_FUNCIONS)))
			{
				Sprite icon = assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconDefault(function.ToString()));
				string text = LanguageWrapper.Get(ConfigLanguage.GetButtonFunctionLocalization(function));
				buttonsData.Add(new ButtonWidgetData(null, icon, text, (int)function, f => _onClickCallback((ConfigUI.GAME_MENU_BUTTON_FUNCIONS)f)));
			}
		}
	}
}
