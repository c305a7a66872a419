/*
 * Static navigation helper. It holds the current menu and popup, set from outside through the
 * setters. It finds menus by name in the DoozyUI element registry and opens the shared
 * MultiPopupUI from a given or current menu. GoNextMenu routes navigation through the current
 * menu, falling back to showing GameMenuUI when none is set.
 */
namespace Zaltanix.Rings.UI {
	using System.Collections.Generic;
	using DoozyUI;
	using UnityEngine;
	using System;

	public class MenuProvider {

		public static BaseMenuUI currentMenu {
			get; private set;
		}

		public static void SetCurrentMenu(BaseMenuUI _currentMenu) {
			currentMenu = _currentMenu;
		}

		public static BasePopupUI currentPopup {
			get; private set;
		}

		public static void SetCurrentPopup(BasePopupUI _currentPopup) {
			currentPopup = _currentPopup;
		}

		public static T GetMenu<T>(TYPE_MENU _type) {
			// The enum name is used as the UI element name, so registered element names must match
			// TYPE_MENU names exactly.
			return GetMenu<T>(_type.ToString());
		}

		public static T GetMenu<T>(string _type) {
			List<UIElement> uis = DoozyUI.UIManager.GetUiElements(_type);
			// Only the first registered element is used; with none, default(T) is returned, which
			// is null for component types.
			if (uis.Count > 0) {
				return uis[0].GetComponent<T>();
			}
			return default(T);
		}

		public static MultiPopupUI EnablePopup(string _title, string _message, System.Action _callback = null, BaseMenuUI _fromMenu = null) {
			return EnablePopup(new MultiPopupData(_title, _message, _callback), _fromMenu);
		}
		public static MultiPopupUI EnablePopup(string _title, string _message, System.Action _acceptCallback, Action _cancelCallback, BaseMenuUI _fromMenu = null) {
			return EnablePopup(new MultiPopupData(_title, _message, _acceptCallback, _cancelCallback), _fromMenu);
		}
		public static MultiPopupUI EnablePopup(string _title, string _message, System.Action _acceptCallback, System.Action _cancelCallback, string _resourceID, int _amount, BaseMenuUI _fromMenu = null) {
			return EnablePopup(new MultiPopupData(_title, _message, _acceptCallback, _cancelCallback, _resourceID, _amount), _fromMenu);
		}

		private static MultiPopupUI EnablePopup(MultiPopupData _menuData, BaseMenuUI _fromMenu) {
			// An explicitly passed menu takes priority over the tracked current menu.
			BaseMenuUI fromMenu = _fromMenu != null ? _fromMenu : currentMenu;
			MultiPopupUI popup = GetMenu<MultiPopupUI>(TYPE_MENU.MultiPopupUI);
			// The popup's data is set even without a source menu, but it is only shown through
			// GoNextMenu when one exists; otherwise it is returned unshown.
			if (popup != null) {
				popup.SetData(_menuData);
				if (fromMenu != null) {
					// Copying hideCity keeps city visibility the same as in the menu underneath.
					popup.hideCity = fromMenu.hideCity;
					fromMenu.GoNextMenu(popup);
				}
			}
			return popup;
		}
		public static void DisablePopup() {
			if (currentPopup != null) {
				currentPopup.GoBackMenu();
			}
		}
		public static void GoNextMenu(BaseMenuUI _nextMenu, bool _forcePopup = false) {
			if (currentMenu != null) {
				currentMenu.GoNextMenu(_nextMenu, _forcePopup);
			} else {
				// With no current menu, the game menu is shown and registered as current before
				// navigating from it; if it is not found, nothing happens.
				GameMenuUI menu = GetMenu<GameMenuUI>(TYPE_MENU.GameMenuUI);
				if (menu != null) {
					DoozyUI.UIManager.ShowUiElement(menu.uiElement.elementName);
					SetCurrentMenu(menu);
					currentMenu.GoNextMenu(_nextMenu, _forcePopup);
				}
			}
		}
	}
}
