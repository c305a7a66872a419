/*
 * Exercises interface helpers that need no server. These are the language tables read through
 * LanguageWrapper, LocalizationSystem and Language, and RESOURCE_TYPE descriptions. They also
 * include TimeSpan.ToUnits, ResourcesAssetProvider's keep-and-unload cache, the CountDown
 * component under engine time, the AllButtonsWidget bar and ChatController. Tests that build
 * GameObjects reset the engine first, and language tests set the system language to English before
 * any lookup. Each chat controller gets its own DiContainer holding a static model that names its
 * local user, and is connected once injected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zaltanix.corebase;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.ExtensionMethods;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.Config;
using Zaltanix.Rings.UI;
using Zaltanix.Rings.Utils.Localization;
using Zenject;

/// <summary>
/// The interface's support: localised texts, resource names, time labels, assets by name, the
/// countdown, the home menu's button bar and the chat.
/// </summary>
public class UiSupportTests
{
	[Fact]
	public void EveryFrontEndReadsTheSameLanguageTables()
	{
		// Set before the lookups so the expected texts are the English ones.
		Application.systemLanguage = SystemLanguage.English;
		Assert.Equal("Arena", LanguageWrapper.Get("BU_BUTTON_FUNCTION_ARENA"));
		Assert.Equal("Chapter", LocalizationSystem.Localize("BU_MAPMENU_CHAPTER", LocalizationSystem.ECategory.BUILDER));
		Assert.Equal(Language.Get("BU_LEVEL", "BUILDER"), LanguageWrapper.Get("BU_LEVEL", LanguageSheetType.BUILDER));
		Assert.Equal("Update", Language.Get("UI_FORCE_UPDATE_BUTTON", "UI"));
		// A key missing from the table comes back as the key itself.
		Assert.Equal("NO_SUCH_KEY", LanguageWrapper.Get("NO_SUCH_KEY", LanguageSheetType.CHAPTERS));
	}

	[Fact]
	public void AResourceTypeIsNamedByItsDescription()
	{
		Assert.Equal("arena_tickets", RESOURCE_TYPE.ARENA_TICKETS.Description());
		// PRESTIGE's description is arena_points, so a resource is named by its Description, not
		// by its enum member's name.
		Assert.Equal("arena_points", ReflectionHelpers.Description(RESOURCE_TYPE.PRESTIGE));
	}

	[Fact]
	public void TimeSpansAreShownInUnits()
	{
		var span = new TimeSpan(1, 2, 0, 4);
		// 1 day 2 h 0 min 4 s: with true the zero minutes are dropped, and with false they are
		// kept.
		Assert.Equal("1d 2h 4s", span.ToUnits(-1, RingsMiscExtensions.TIME_UNIT.SECOND, RingsMiscExtensions.TIME_UNIT.DAY, true));
		Assert.Equal("1d 2h 0m 4s", span.ToUnits(-1, RingsMiscExtensions.TIME_UNIT.SECOND, RingsMiscExtensions.TIME_UNIT.DAY, false));
		// At most two units with hours as the largest, the day folds into 26h, and the zero
		// minutes count as the second unit.
		Assert.Equal("26h 0m", span.ToUnits(2, RingsMiscExtensions.TIME_UNIT.SECOND, RingsMiscExtensions.TIME_UNIT.HOUR, false));
		// A negative span is shown as 0s.
		Assert.Equal("0s", TimeSpan.FromSeconds(-5).ToUnits(-1, RingsMiscExtensions.TIME_UNIT.SECOND, RingsMiscExtensions.TIME_UNIT.DAY, true));
	}

	[Fact]
	public void KeptAssetsAreGivenAgainUntilUnloaded()
	{
		var provider = new ResourcesAssetProvider();
		Sprite icon = provider.ProvideResourceByName<Sprite>("icon_gold");
		Assert.Equal("icon_gold", icon.name);
		// A kept asset comes back as the same object until UnloadResource, after which it is
		// loaded anew.
		Assert.Same(icon, provider.ProvideResourceByName<Sprite>("icon_gold"));
		provider.UnloadResource("icon_gold");
		Assert.NotSame(icon, provider.ProvideResourceByName<Sprite>("icon_gold"));
		// With false the sprite is not kept, so the next request gives a different object.
		Sprite once = provider.ProvideResourceByName<Sprite>("icon_gems", false);
		Assert.NotSame(once, provider.ProvideResourceByName<Sprite>("icon_gems"));
	}

	[Fact]
	public void ACountDownTellsEachSecondLeftThenThatItEnded()
	{
		Engine.Reset();
		var countDown = new GameObject("CountDown").AddComponent<CountDown>();
		var left = new List<double>();
		bool ended = false;
		countDown.Init(TimeSpan.FromSeconds(3), time => left.Add(time.TotalSeconds), () => ended = true);
		countDown.StartCountDown();
		Engine.RunFor(2.5f);
		// Ticks report the time left; the starting 3 seconds are never reported. After 2.5 s only
		// 2 and 1 have come, and the 0 tick and the end action come within the next second.
		Assert.Equal(new List<double> { 2, 1 }, left);
		Assert.False(ended);
		Engine.RunFor(1f);
		Assert.Equal(new List<double> { 2, 1, 0 }, left);
		Assert.True(ended);

		// A null end action is accepted. Stop right after StartCountDown means no tick follows, so
		// the list keeps its three entries.
		countDown.Init(TimeSpan.FromSeconds(3), time => left.Add(time.TotalSeconds), null);
		countDown.StartCountDown();
		countDown.Stop();
		Engine.RunFor(2f);
		Assert.Equal(3, left.Count);
	}

	[Fact]
	public void TheHomeBarHasAButtonForEachFunctionThatGivesItsFunction()
	{
		Engine.Reset();
		Application.systemLanguage = SystemLanguage.English;
		var bar = new GameObject("Bar").AddComponent<AllButtonsWidget>();
		bar.buttons = new List<ButtonWidget>();
		// Ten buttons for nine functions: the tenth is left inactive.
		for (int i = 0; i < 10; i++)
		{
			var buttonObject = new GameObject("Button" + i);
			buttonObject.transform.SetParent(bar.transform);
			ButtonWidget button = buttonObject.AddComponent<ButtonWidget>();
			button.button = buttonObject.AddComponent<Button>();
			button.textLabel = buttonObject.AddComponent<TextMeshProUGUI>();
			bar.buttons.Add(button);
		}
		var clicked = new List<ConfigUI.GAME_MENU_BUTTON_FUNCIONS>();

		// clicked.Add receives the function of each clicked button.
		bar.Initialize(new AllButtonsWidgetData(new ResourcesAssetProvider(), clicked.Add));
		bar.Enable();

		Assert.Equal(new[] { "Build", "Heroes", "Inbox", "Play", "Arena", "Missions", "Sale", "Shop", "Chat" },
			bar.buttons.Take(9).Select(b => b.textLabel.text));
		Assert.True(bar.buttons.Take(9).All(b => b.gameObject.activeSelf));
		Assert.False(bar.buttons[9].gameObject.activeSelf);
		// Index 4 is the fifth label, Arena, so its click reports ARENA.
		bar.buttons[4].button.onClick.Invoke();
		Assert.Equal(new[] { ConfigUI.GAME_MENU_BUTTON_FUNCIONS.ARENA }, clicked);
	}

	/// <summary>
	/// The LocalUserId given here is the sender name that others see on this controller's messages.
	/// Inject runs before Connect so the controller has its model when connecting.
	/// </summary>
	private static ChatController Chat(string userId)
	{
		var container = new DiContainer();
		container.Bind<IGameStaticModel>().FromInstance(new RingsGameStaticModel { LocalUserId = userId });
		var chat = new ChatController();
		container.Inject(chat);
		chat.Connect();
		return chat;
	}

	[Fact]
	public void ChatMessagesReachTheChannelsSubscribersAndItsQueue()
	{
		ChatController ana = Chat("ana");
		ChatController bea = Chat("bea");
		var heard = new List<string>();
		bea.SubscribeToMessage((sender, message) => heard.Add(sender + ": " + message));
		var privately = new List<string>();
		bea.SubscribeToPrivateMessage((sender, message) => privately.Add(sender + ": " + message));
		// The channel is named by the enum member's string, DEFAULT, which SendMessageChat and
		// GetQueue then use.
		ana.SuscribeToChannel(ChatChannelsController.TYPE_CHANNEL.DEFAULT.ToString());
		bea.SuscribeToChannel(ChatChannelsController.TYPE_CHANNEL.DEFAULT.ToString());

		ana.SendMessageChat("DEFAULT", "hello");
		// Addressed by user id, the message reaches only bea's private subscribers and not the
		// channel ones.
		ana.SendPrivateMessage("bea", "psst");

		Assert.Equal(new[] { "ana: hello" }, heard);
		Assert.Equal(new[] { "ana: psst" }, privately);
		// Bea's queue for the channel keeps the message text, here one entry.
		Assert.True(bea.ExistQueue("DEFAULT"));
		Assert.Equal("hello", bea.GetQueue("DEFAULT").messages.Single().Value);
		Assert.True(ana.IsChatConnected());

		bool disconnected = false;
		ana.SubscribeToChatDisconnected(() => disconnected = true);
		// The disconnected subscriber is called before Disconnect returns.
		ana.Disconnect();
		Assert.True(disconnected);
		Assert.False(ana.IsChatConnected());
		bea.Disconnect();
	}
}
