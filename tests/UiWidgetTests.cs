/*
 * Builds menu widgets by hand on new GameObjects after Engine.Reset. Their serialized private
 * fields are wired through Set, as the scene would wire them, and the widgets are then driven
 * through their public entry points. The pause test restores Time.timeScale to 1 at its end, and
 * the countdown and animation tests advance engine time to see what changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DoozyUI;
using EnhancedUI.EnhancedScroller;
using Host;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zaltanix.coreserver.controllers;
using Zaltanix.Rings.Battle;
using Zaltanix.Rings.UI;
using Zenject;

/// <summary>
/// The widgets written for the menus: the pause button, the rivals' refresh countdown, a level's node
/// on the chapter map and the battle editor's wave list.
/// </summary>
public class UiWidgetTests
{
	/// <summary>Sets a serialized private field, as the scene would.</summary>
	private static void Set(object target, string field, object value)
	{
		// GetField looks only at instance non-public fields of the object's own type. A misspelled
		// name gives null, so SetValue then throws.
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(target, value);
	}

	[Fact]
	public void ThePauseButtonStopsGameTimeWithItsMenuAndResumesIt()
	{
		Engine.Reset();
		// A scale of 2 shows that resuming restores the previous scale rather than 1.
		Time.timeScale = 2f;
		var pauseMenu = new GameObject("PauseMenu");
		UIElement element = pauseMenu.AddComponent<UIElement>();
		PauseBattleMenu menu = pauseMenu.AddComponent<PauseBattleMenu>();
		Set(menu, "uiElement", element);
		// The menu starts hidden so the click's effect on it can be seen.
		pauseMenu.SetActive(false);
		PauseButton button = new GameObject("Pause").AddComponent<PauseButton>();
		Set(button, "pauseMenu", menu);
		// The button and the menu refer to each other; the click opens the menu, and continuing
		// goes back through it.
		Set(menu, "pauseButton", button);

		button.OnButtonClick();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pauseMenu.activeSelf);

		menu.OnContinueButtonClick();
		Assert.Equal(2f, Time.timeScale);
		Assert.False(pauseMenu.activeSelf);
		Time.timeScale = 1f;
	}

	[Fact]
	public void TheRivalsRefreshShowsTheTimeLeftCountingDown()
	{
		Engine.Reset();
		var container = new DiContainer();
		var serverTime = new ServerTimeController();
		container.Bind<ServerTimeController>().FromInstance(serverTime);
		var reload = new GameObject("Reload");
		reload.AddComponent<CountDown>();
		ReloadRivalsWidget widget = reload.AddComponent<ReloadRivalsWidget>();
		widget.timeLabel = Game.CreateChild<TextMeshProUGUI>(widget, "Time");
		container.Inject(widget);
		long now = serverTime.GetServerTimestamp();

		widget.Init(now - 59, 5);
		// The label is written during Init, before any frame runs.
		Assert.Equal("4m", widget.timeLabel.text);
		Engine.RunFor(1.05f);
		Assert.Equal("3m 59s", widget.timeLabel.text);
		// After Dispose the label stops changing, though engine time goes on.
		widget.Dispose();
		Engine.RunFor(2f);
		Assert.Equal("3m 59s", widget.timeLabel.text);
	}

	[Fact]
	public void ALevelNodeShowsItsNumberAndSelectsItUnlessLocked()
	{
		Engine.Reset();
		var node = new GameObject("Level");
		EnterLevelWidget level = node.AddComponent<EnterLevelWidget>();
		Button button = node.AddComponent<Button>();
		Image image = node.AddComponent<Image>();
		TextMeshProUGUI text = Game.CreateChild<TextMeshProUGUI>(level, "Number");
		Set(level, "button", button);
		Set(level, "image", image);
		Set(level, "levelText", text);
		var selected = new List<int>();

		// The node shows its zero-based index plus one, and the select action receives the index
		// itself.
		level.Setup(2, selected.Add, Color.red);
		Assert.Equal("3", text.text);
		Assert.Equal(Color.red, image.color);
		button.onClick.Invoke();
		Assert.Equal(new[] { 2 }, selected);

		// With no select action the node is set up as locked, and its button stops being
		// interactable.
		level.Setup(3, null, Color.grey);
		Assert.False(button.interactable);
		level.Hide();
		Assert.False(node.activeSelf);
	}

	/// <summary>
	/// Counts Refresh calls; blocking and unblocking do nothing, so only showing and refreshing are
	/// observed.
	/// </summary>
	public class PlainWidget : BaseWidget
	{
		public int refreshes;
		public override void Refresh() { refreshes++; }
		protected override void BlockingWidget() { }
		protected override void UnBlockingWidget() { }
	}

	public class PlainData : BaseWidgetData { }

	[Fact]
	public void AWidgetWithNoUiElementTakesNewDataWithAnimationAndShowsIt()
	{
		Engine.Reset();
		PlainWidget widget = new GameObject("Plain").AddComponent<PlainWidget>();
		// With no UIElement the animated initialisation still shows the widget and refreshes it
		// once within half a second, and ends out of animation.
		widget.InitializeWithAnimation(new PlainData());
		Engine.RunFor(0.5f);
		Assert.Equal(1, widget.refreshes);
		Assert.True(widget.gameObject.activeSelf);
		Assert.False(widget.inAnimation);
	}

	[Fact]
	public void TheWaveListHasACellPerWaveThatHandsItsWaveOn()
	{
		Engine.Reset();
		BattleWavesEditorWidget list = new GameObject("Waves").AddComponent<BattleWavesEditorWidget>();
		list.scroller = Game.CreateChild<EnhancedScroller>(list, "Scroller");
		var cell = new GameObject("WaveCell");
		list.cellViewPrefab = cell.AddComponent<BattleWaveEditorWidget>();
		list.cellViewPrefab.text = cell.AddComponent<TextMeshProUGUI>();
		// The cell template stays inactive and outside the scroller, so the cells found under the
		// scroller are only the ones the list made.
		cell.SetActive(false);
		var level = new BattleLevelStaticModel();
		level.battleWaves.Add(new BattleWaveStaticModel());
		level.battleWaves.Add(new BattleWaveStaticModel());
		var chosen = new List<BattleWaveStaticModel>();

		// The level and the callback are set before Enable builds the cells. Cell labels count
		// waves from 0, and each cell hands on its own wave object.
		list.SetBattleLevel(level);
		list.SetCallback(chosen.Add);
		list.Enable();

		BattleWaveEditorWidget[] cells = list.scroller.GetComponentsInChildren<BattleWaveEditorWidget>();
		Assert.Equal(new[] { "Wave 0", "Wave 1" }, cells.Select(c => c.text.text));
		cells[1].OnButtonClick();
		Assert.Same(level.battleWaves[1], chosen.Single());
	}
}
