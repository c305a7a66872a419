/*
 * Builds CityBuildingMenu by hand from bare GameObjects and drives it through its button handlers.
 * After each step the tests read back the result, resource, stats and timer labels and the cells
 * the scroller holds. Each test registers a fresh player, so every test starts from the same gold.
 */
using System.Linq;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using Xunit;
using zaltanix.game.ui;

/// <summary>
/// The debug city-building panel in the test scene, for a new player of the server stand-in (gold 1000; a
/// gold_mine costs 500 and takes a second to build).
/// </summary>
public class CityBuildingMenuTests
{
	private static TMP_Text Label(string name)
	{
		return new GameObject(name).AddComponent<TextMeshProUGUI>();
	}

	/// <summary>
	/// Every label, the dropdown, the scroller and the cell prefab are assigned before Initialize
	/// runs, since Initialize is the call that works with them.
	/// </summary>
	private static CityBuildingMenu Open()
	{
		TestPlayer.Register("TestWebEngine", "CITY MENU TEST DEVICE");
		var menu = new GameObject("CityBuildingMenu").AddComponent<CityBuildingMenu>();
		menu.buildingsScroller = new GameObject("Buildings").AddComponent<EnhancedScroller>();
		var cell = new GameObject("BuildingCell");
		menu.buildingsCellViewPrefab = cell.AddComponent<BuildingCellView>();
		menu.buildingsCellViewPrefab.text = cell.AddComponent<TextMeshProUGUI>();
		cell.SetActive(false);
		menu.templateIdDropdown = new GameObject("Templates").AddComponent<TMP_Dropdown>();
		menu.timeLeftLabel = Label("TimeLeft");
		menu.statsLabel = Label("Stats");
		menu.resultLabel = Label("Result");
		menu.resourcesLabel = Label("Resources");
		menu.Initialize();
		return menu;
	}

	/// <summary>
	/// GetComponentsInChildren without includeInactive, so only active cell views under the
	/// scroller are counted, not the inactive prefab.
	/// </summary>
	private static BuildingCellView[] Cells(CityBuildingMenu menu)
	{
		return menu.buildingsScroller.GetComponentsInChildren<BuildingCellView>();
	}

	[Fact]
	public void ACreatedBuildingGetsACellThatSelectsItAndBuildsInTime()
	{
		CityBuildingMenu menu = Open();
		Assert.Equal("NO BUILDING SELECTED", menu.statsLabel.text);
		Assert.Contains("gold: 1000", menu.resourcesLabel.text);
		int cells = Cells(menu).Length;

		menu.templateIdDropdown.value = menu.templateIdDropdown.options.FindIndex(o => o.text == "gold_mine");
		menu.OnCreateButtonClick();
		Assert.Equal("SUCCESS", menu.resultLabel.text);
		Assert.Contains("gold: 500", menu.resourcesLabel.text);
		// The new building's cell is found by its text prefix; Single fails if none or several
		// cells match.
		BuildingCellView created = Cells(menu).Single(c => c.text.text.StartsWith("gold_mine_1 "));
		Assert.Equal(cells + 1, Cells(menu).Length);

		created.OnButtonClick();
		// The new building reports level -1 until its one-second build is done, well inside the
		// 3-second wait below, and then reports level 0 with both timers at 0s.
		Assert.Equal("gold_mine_1, template: gold_mine, level: -1", menu.statsLabel.text);
		Engine.Frame();
		Assert.StartsWith("BUILD TIME LEFT: 1s", menu.timeLeftLabel.text);
		Assert.True(Engine.RunUntil(() => !menu.statsLabel.text.EndsWith("-1"), 3f));
		Assert.Equal("gold_mine_1, template: gold_mine, level: 0", menu.statsLabel.text);
		Assert.Equal("BUILD TIME LEFT: 0s, BOOST TIME LEFT: 0s", menu.timeLeftLabel.text);
	}

	[Fact]
	public void AnActionItRefusesShowsItsCode()
	{
		CityBuildingMenu menu = Open();
		menu.templateIdDropdown.value = menu.templateIdDropdown.options.FindIndex(o => o.text == "gold_mine");
		menu.OnCreateButtonClick();
		Cells(menu).Single(c => c.text.text.StartsWith("gold_mine_1 ")).OnButtonClick();
		// Building the selected building while its construction is still running is refused, and
		// the result label shows the code.
		menu.OnBuildButtonClick();
		Assert.Equal("ERROR: 206", menu.resultLabel.text);
		menu.OnCreateButtonClick();
		Assert.Equal("SUCCESS", menu.resultLabel.text);
		// Two creates spend 500 + 500 of the 1000 gold, so this third one is refused with gold at
		// 0.
		menu.OnCreateButtonClick();
		Assert.Equal("ERROR: 209", menu.resultLabel.text);
		Assert.Contains("gold: 0", menu.resourcesLabel.text);
	}
}
