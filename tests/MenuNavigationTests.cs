/*
 * Tests moving between menus and opening popups, using bare menus instead of a loaded scene. Menu
 * builds each one as an inactive GameObject with a DoozyUI UIElement named after the menu and the
 * menu component wired to it. The test puts a home menu with a city object, two quest menus and a
 * minimal popup in place, makes the first quest menu current, then goes forward, opens an alert
 * and closes back.
 */
using DoozyUI;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zaltanix.Rings.UI;

/// <summary>
/// Going from menu to menu and back, and popups opened over a menu, as MenuProvider and BaseMenuUI do
/// them through DoozyUI's elements.
/// </summary>
public class MenuNavigationTests
{
	/// <summary>
	/// The UIElement is added before the menu component so uiElement can be set at once; every menu
	/// starts inactive.
	/// </summary>
	private static T Menu<T>(string elementName) where T : BaseMenuUI
	{
		var go = new GameObject(elementName);
		UIElement element = go.AddComponent<UIElement>();
		element.elementName = elementName;
		T menu = go.AddComponent<T>();
		menu.uiElement = element;
		go.SetActive(false);
		return menu;
	}

	[Fact]
	public void MenusGoForwardAndBackAndAnAlertOpensOverTheCurrentOne()
	{
		Engine.Reset();
		// Element names come from TYPE_MENU names; "First" matches none and is only made current
		// by hand.
		GameMenuUI home = Menu<GameMenuUI>(TYPE_MENU.GameMenuUI.ToString());
		home.city = new GameObject("City");
		QuestMenuUI first = Menu<QuestMenuUI>("First");
		QuestMenuUI second = Menu<QuestMenuUI>(TYPE_MENU.QuestMenuUI.ToString());
		// hideCity makes going to this menu hide home's city, and leaving it shows the city again.
		second.hideCity = true;
		second.closeButton = Game.CreateChild<Button>(second, "Close");
		MultiPopupUI popup = Menu<MultiPopupUI>(TYPE_MENU.MultiPopupUI.ToString());
		popup.titleLabel = Game.CreateChild<TextMeshProUGUI>(popup, "Title");
		popup.messageLabel = Game.CreateChild<TextMeshProUGUI>(popup, "Message");
		popup.acceptAlertButton = Game.CreateChild<Button>(popup, "Accept");
		// The accept button's own object serves as the alert button group.
		popup.buttonsAlert = popup.acceptAlertButton.gameObject;
		popup.buttonsConfirmation = new GameObject("Confirmation");
		popup.buttonsResources = new GameObject("Resources");
		first.gameObject.SetActive(true);
		MenuProvider.SetCurrentMenu(first);

		MenuProvider.GoNextMenu(second);
		Assert.False(first.gameObject.activeSelf);
		Assert.True(second.gameObject.activeSelf);
		Assert.False(home.city.activeSelf);
		Assert.Same(second, MenuProvider.currentMenu);

		bool accepted = false;
		MenuProvider.EnablePopup("Title", "Message", () => accepted = true);
		Assert.True(popup.gameObject.activeSelf);
		Assert.True(second.gameObject.activeSelf);
		Assert.Equal("Message", popup.messageLabel.text);
		// The popup is tracked as currentPopup while currentMenu stays on the second menu.
		Assert.Same(popup, MenuProvider.currentPopup);
		popup.acceptAlertButton.onClick.Invoke();
		Assert.True(accepted);
		Assert.False(popup.gameObject.activeSelf);
		Assert.True(second.gameObject.activeSelf);

		// Closing goes back to the first menu and shows the city again.
		second.closeButton.onClick.Invoke();
		Assert.False(second.gameObject.activeSelf);
		Assert.True(first.gameObject.activeSelf);
		Assert.True(home.city.activeSelf);
		Assert.Same(first, MenuProvider.currentMenu);
	}
}
