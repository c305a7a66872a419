using DoozyUI;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;
using zaltanix.buildings;
using zaltanix.corebase.user;
using Zaltanix.Rings.UI;
using Zenject;

/// <summary>
/// Building from the city: a building readied for construction is built by a tap on its own spot,
/// for a new player of the server stand-in (gold 1000; a gold_mine costs 500).
/// </summary>
public class BuildingConstructorManagerTests
{
	private static BuildingPlaceholder Spot(Component city, string templateId)
	{
		BuildingPlaceholder spot = UiWidgetTests.Child<BuildingPlaceholder>(city, templateId + " spot");
		spot.buildingTemplateId = templateId;
		return spot;
	}

	private static void Tap(Component target)
	{
		EasyTouch.RaiseSimpleTap(new Gesture { touchedObject = target.gameObject });
	}

	[Fact]
	public void AReadiedBuildingIsBuiltByATapOnItsSpotWhileTouchIsOn()
	{
		DiContainer scene = TestPlayer.Register("TestWebEngine", "CONSTRUCTOR TEST DEVICE");
		var bar = new GameObject("BuildingConstructionMenuUI");
		bar.AddComponent<UIElement>().elementName = "BuildingConstructionMenuUI";
		bar.SetActive(false);
		BuildingConstructorManager city = new GameObject("City").AddComponent<BuildingConstructorManager>();
		BuildingPlaceholder mine = Spot(city, "gold_mine");
		BuildingPlaceholder main = Spot(city, "main");
		scene.Inject(city);
		city.Setup();
		BuildingSystem buildings = scene.Resolve<BuildingSystem>();
		buildings.Init();
		UserController user = scene.Resolve<UserController>();

		city.PrepareBuildingAction("gold_mine");
		Assert.True(bar.activeSelf);
		Tap(mine);
		Assert.Equal(1000, user.GetResourceAmount("gold"));

		city.SubscribeTouch(true);
		Tap(main);
		Assert.Equal(1000, user.GetResourceAmount("gold"));
		Tap(mine);
		Assert.Equal(500, user.GetResourceAmount("gold"));
		Assert.Contains(buildings.buildings, b => b.Id == "gold_mine_1");
		Assert.False(bar.activeSelf);
		Tap(mine);
		Assert.Equal(500, user.GetResourceAmount("gold"));
		city.SubscribeTouch(false);
		Engine.RunFor(1f);
	}
}
