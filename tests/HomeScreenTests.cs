/*
 * Tests drive scene 1 through the host as a player would. The constructor starts the game, runs
 * the engine until MenuProvider reports a GameMenuUI as the current menu, and keeps that home
 * menu, the scene's DI container and its UserController. Each test then taps controls by name
 * through Commands, advances the engine with RunFor or RunUntil, and checks labels, active flags
 * and resource amounts. The expected figures are the login's starting values: gems 100, gold 1000,
 * energy 50 of 100.
 */
using System.Linq;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using zaltanix.corebase.user;
using Zaltanix.Rings.UI;
using Zenject;

/// <summary>
/// Scene 1's screens, as the host builds them: the home screen after the loading steps, going to
/// each menu and back, the popups, the nick change and the chat.
/// </summary>
public class HomeScreenTests
{
	/// <summary>
	/// The home menu found after loading; later checks use Assert.Same against this exact instance
	/// to prove the player is back home.
	/// </summary>
	private readonly GameMenuUI _home;
	private readonly UserController _user;
	private readonly DiContainer _scene;

	public HomeScreenTests()
	{
		Game.Start();
		// RunUntil must see the condition within 5 seconds, or the assert fails and construction
		// throws before any test body runs.
		Assert.True(Engine.RunUntil(() => MenuProvider.currentMenu != null && MenuProvider.currentMenu is GameMenuUI, 5f));
		_home = (GameMenuUI)MenuProvider.currentMenu;
		// Resolving from the scene's container, not the project's, gives the objects the scene
		// installers bind.
		_scene = Object.FindObjectOfType<SceneContext>().Container;
		_user = _scene.Resolve<UserController>();
	}

	/// <summary>
	/// Searches inactive children too, because of the true argument; First throws if no TMP_Text
	/// has that name, so a renamed label surfaces as an exception rather than a failed assertion.
	/// </summary>
	private static string Text(Component parent, string name)
	{
		return parent.GetComponentsInChildren<TMP_Text>(true).First(t => t.name == name).text;
	}

	/// <summary>
	/// Looks up the child named after the resource key under the resources widget; a missing key
	/// makes Find return null and the call throws.
	/// </summary>
	private string Amount(string resource)
	{
		return _home.allResourcesWidget.transform.Find(resource).GetComponentInChildren<TMP_Text>().text;
	}

	[Fact]
	public void TheHomeScreenShowsTheLoginsResourcesThePortraitAndTheDefaultButtons()
	{
		Assert.True(_home.gameObject.activeSelf);
		Assert.Equal("100", Amount("GEMS"));
		// Gold 1000 is expected as "1.000" with a dot separator, while the smaller amounts have
		// none.
		Assert.Equal("1.000", Amount("GOLD"));
		// Energy and arena tickets are shown as current/maximum.
		Assert.Equal("50/100", Amount("ENERGY"));
		Assert.Equal("200", Amount("TECH"));
		Assert.Equal("5/10", Amount("ARENA_TICKETS"));
		Assert.Equal(_user.GetUINick(), Text(_home.portrait, "nameLabel"));
		Assert.StartsWith("guest", Text(_home.portrait, "nameLabel"));
		Assert.Equal("1", Text(_home.portrait, "levelLabel"));
		Assert.Equal("1000", Text(_home.portrait, "elo"));
		// The sequence comparison is element by element, so reordering the first button group's
		// buttons fails this even with the same labels.
		Assert.Equal(new[] { "Build", "Heroes", "Inbox", "Play", "Arena", "Missions", "Sale", "Shop", "Chat" },
			_home.allButtonWithPosition[0].allButtons.buttons.Select(b => b.textLabel.text));
		Assert.True(Object.FindObjectOfType<Zaltanix.Rings.Camera.CameraPathController>().enabled);
	}

	[Fact]
	public void SpinsTappedBeforeTheSummonBuildingStandsLaunchOnce()
	{
		// The building is hidden while both spins are tapped 0.6 seconds apart, then shown again.
		GameObject building = GameObject.Find("Summon_Build");
		building.SetActive(false);
		Assert.True(Commands.Tap("MISSIONS"));
		Assert.True(Commands.Tap("Summon1"));
		Engine.RunFor(0.6f);
		Assert.True(Commands.Tap("Summon1"));
		building.SetActive(true);
		Engine.RunFor(5f);
		// 1000 gold minus 900 leaves 100, the cost of a single spin, so the two taps must have
		// charged only once.
		Assert.Equal(900, _user.GetResourceAmount("gold"));
	}

	[Fact]
	public void EnergyIsCollectedFromItsBuildingEachProductionIntervalAndShownOnTheBar()
	{
		// 130 seconds must cover at least one production interval; the check only needs energy
		// above the starting 50.
		Engine.RunFor(130f);
		int energy = _user.GetResourceAmount("energy");
		Assert.True(energy > 50);
		// The bar must show the same amount the UserController holds, over the maximum of 100.
		Assert.Equal(energy + "/100", Amount("ENERGY"));
	}

	/// <summary>
	/// BUILD and SHOP both open a ShopMenuUI.
	/// </summary>
	[Theory]
	[InlineData("BUILD", typeof(ShopMenuUI))]
	[InlineData("Heroes", typeof(CharactersMenuUI))]
	[InlineData("INBOX", typeof(QuestMenuUI))]
	[InlineData("PLAY", typeof(MapMenuUI))]
	[InlineData("MISSIONS", typeof(SummonMenuUI))]
	[InlineData("SHOP", typeof(ShopMenuUI))]
	[InlineData("CHAT", typeof(ChatMenuUI))]
	public void ADefaultButtonOpensItsMenuAndCloseComesBackHome(string button, System.Type menu)
	{
		Assert.True(Commands.Tap(button));
		Assert.IsType(menu, MenuProvider.currentMenu);
		Assert.True(MenuProvider.currentMenu.gameObject.activeSelf);
		Assert.False(_home.gameObject.activeSelf);
		Assert.True(Commands.Tap("closeButton"));
		Assert.Same(_home, MenuProvider.currentMenu);
		Assert.True(_home.gameObject.activeSelf);
		// Energy is still expected at its starting 50/100 after the round trip.
		Assert.Equal("50/100", Amount("ENERGY"));
	}

	[Fact]
	public void EachPopupKindShowsItsDataAndItsButtonsRunTheirCallbacksAndCloseIt()
	{
		// One MultiPopupUI is reused for every kind; the EnablePopup overload picks the button
		// group: one callback gives an alert, two a confirmation, and a resource key with an
		// amount the resources row.
		MultiPopupUI popup = MenuProvider.GetMenu<MultiPopupUI>(TYPE_MENU.MultiPopupUI);
		int accepted = 0, cancelled = 0;

		MenuProvider.EnablePopup("Alert", "Something happened", () => accepted++);
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("Alert", popup.titleLabel.text);
		Assert.Equal("Something happened", popup.messageLabel.text);
		Assert.True(popup.buttonsAlert.activeSelf);
		Assert.False(popup.buttonsConfirmation.activeSelf);
		popup.acceptAlertButton.onClick.Invoke();
		Assert.Equal(1, accepted);
		Assert.False(popup.gameObject.activeSelf);

		MenuProvider.EnablePopup("Sure?", "Really", () => accepted++, () => cancelled++);
		Assert.True(popup.buttonsConfirmation.activeSelf);
		popup.cancelConfirmationButton.onClick.Invoke();
		Assert.Equal(1, cancelled);
		Assert.False(popup.gameObject.activeSelf);

		MenuProvider.EnablePopup("Buy", "For gems", () => accepted++, () => cancelled++, "gems", 25);
		Assert.True(popup.buttonsResources.activeSelf);
		Assert.Equal("25", popup.resourceWidget.amountLabel.text);
		popup.acceptResourcesButton.onClick.Invoke();
		// The counters carry over between popups, so 2 means the resources popup's accept ran, and
		// cancelled stays 1 from the confirmation.
		Assert.Equal(2, accepted);
		Assert.Equal(1, cancelled);
		Assert.False(popup.gameObject.activeSelf);
		// A popup never replaces the current menu, so home is still current after all three.
		Assert.Same(_home, MenuProvider.currentMenu);
		Assert.True(_home.gameObject.activeSelf);
	}

	[Fact]
	public void TheLoadingPopupOpensOverTheHomeScreenForASecond()
	{
		BaseMenuUI loading = MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.LoadingPopupUI);
		_home.GOLOADING();
		Assert.True(loading.gameObject.activeSelf);
		Assert.True(_home.gameObject.activeSelf);
		// 1.1 seconds is just past the one second the loading popup stays open.
		Engine.RunFor(1.1f);
		Assert.False(loading.gameObject.activeSelf);
		Assert.Same(_home, MenuProvider.currentMenu);
	}

	[Fact]
	public void ANewNickIsSentAndShownAnEmptyOneIsRefusedAndATakenOneGetsError900()
	{
		Assert.True(Commands.Open("LoginPopupUI"));
		LoginPopupUI popup = MenuProvider.GetMenu<LoginPopupUI>(TYPE_MENU.LoginPopupUI);
		string nick = _user.GetUINick();

		// Accepting with an empty field shows the local error without changing the nick.
		Assert.True(Commands.Tap("AcceptButton"));
		Assert.Equal("Write a nick first.", Text(popup, "errorLabel"));
		Assert.True(Commands.Type("inputField", "Stonewall#2"));
		Assert.True(Commands.Tap("AcceptButton"));
		// Waits for the label to change from the empty-nick message, which marks the reply to the
		// taken nick.
		Assert.True(Engine.RunUntil(() => Text(popup, "errorLabel") != "Write a nick first.", 2f));
		Assert.Equal("That nick is taken. Try another one.", Text(popup, "errorLabel"));
		// A refused nick leaves the user's nick unchanged.
		Assert.Equal(nick, _user.GetUINick());

		Assert.True(Commands.Type("inputField", "Brave"));
		Assert.True(Commands.Tap("AcceptButton"));
		Assert.True(Engine.RunUntil(() => _user.GetUINick() == "Brave", 2f));
		// Going to HEROES and closing it brings the home screen back, so the portrait is read
		// after the nick change has taken effect.
		Assert.True(Commands.Tap("closeButton"));
		Assert.True(Commands.Tap("HEROES"));
		Assert.True(Commands.Tap("closeButton"));
		Assert.Equal("Brave", Text(_home.portrait, "nameLabel"));
	}

	[Fact]
	public void ASharedCharacterReachesTheChatScreen()
	{
		// Sharing needs a connected chat, so connection is checked first.
		Assert.True(_scene.Resolve<IChatController>().IsChatConnected());
		OneCharMenuUI hero = MenuProvider.GetMenu<OneCharMenuUI>(TYPE_MENU.OneCharMenuUI);
		hero.SetCharacterId("VALKYRIA_N");
		// The button's onClick is invoked directly because the character menu is not on screen to
		// be tapped.
		hero.transform.Find("ShareButton").GetComponent<Button>().onClick.Invoke();
		Assert.True(Commands.Tap("CHAT"));
		string messages = MenuProvider.GetMenu<ChatMenuUI>(TYPE_MENU.ChatMenuUI).messagesLabel.text;
		Assert.Contains("\"CharacterId\":\"VALKYRIA_N\"", messages);
		// Each chat line begins with the local user id and ": ", followed here by the shared
		// character's JSON.
		Assert.StartsWith(_scene.Resolve<zaltanix.corebase.IGameStaticModel>().LocalUserId + ": ", messages);
	}

	[Fact]
	public void GoingBackWithNoLastMenuShowsTheHomeScreen()
	{
		QuestMenuUI quest = MenuProvider.GetMenu<QuestMenuUI>(TYPE_MENU.QuestMenuUI);
		_home.GoNextMenu(quest);
		// Clearing lastMenu forces GoBackMenu into its fallback, which must land on the home
		// screen.
		quest.lastMenu = null;
		quest.GoBackMenu();
		Assert.True(_home.gameObject.activeSelf);
		Assert.Same(_home, MenuProvider.currentMenu);
	}

	[Fact]
	public void APopupLeavesTheMenuBeneathItShownAndItsResourcesKept()
	{
		// An alert accepts a null callback.
		MenuProvider.EnablePopup("Alert", "Over the home screen", null);
		Assert.True(_home.gameObject.activeSelf);
		Assert.Same(_home, MenuProvider.currentMenu);
		_user.AddResourceAmount("gems", 5);
		// 100 gems plus 5 must show as 105 while the popup is still open.
		Assert.Equal("105", Amount("GEMS"));
	}
}
