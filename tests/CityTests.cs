/*
 * Starts the full game and waits for the Game scene and its home menu. The tests then tap through
 * the city's building selection, shop and construction bar, checking placement against the
 * player's gold and owned buildings. They also drive the camera path controller by swipe, pinch
 * and building taps. The constructor resolves the shared state from the scene container: the
 * user's resources, the local player's dynamic model and the scene's camera controller. An assert
 * that Commands.Tap returns false is how these tests check that a step is not offered.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Rings.Camera;
using Zaltanix.Rings.UI;
using Zenject;

/// <summary>
/// The city in scene 1, as the host builds it, for a new player of the server stand-in (gold 1000; barracks cost
/// 500 gold, a forge 5000; the player owns a gold mine and the summon building, among others).
/// </summary>
public class CityTests
{
	private readonly GameMenuUI _home;
	private readonly UserController _user;
	private readonly IGameDynamicModel _player;
	private readonly CameraPathController _camera;

	public CityTests()
	{
		Game.Start();
		// Both the scene switch and the home menu must be in place, within 5 seconds, before the
		// home menu and the scene container are read below.
		Assert.True(Engine.RunUntil(() => SceneManager.GetActiveScene().name == "Game" && MenuProvider.currentMenu is GameMenuUI, 5f));
		_home = (GameMenuUI)MenuProvider.currentMenu;
		DiContainer scene = Object.FindObjectOfType<SceneContext>().Container;
		_user = scene.Resolve<UserController>();
		_player = scene.Resolve<IGameDynamicModel>("localplayer");
		_camera = Object.FindObjectOfType<CameraPathController>();
	}

	private static GameObject Building(string templateId)
	{
		// Finds the one placeholder for the template (Single fails on none or several); the
		// building object's active flag shows whether it stands in the city.
		return Object.FindObjectOfType<BuildingConstructorManager>().placeholders.Single(p => p.GetBuildingTemplateId() == templateId).building;
	}

	private static bool BarShown
	{
		get { return MenuProvider.GetMenu<BuildingConstruictionMenuUI>(TYPE_MENU.BuildingConstructionMenuUI).gameObject.activeSelf; }
	}

	[Fact]
	public void ABuildingPickedAndAcceptedOnItsSpotIsPaidForAndStandsThere()
	{
		Assert.True(Building("gold_mine").activeSelf);
		Assert.True(GameObject.Find("Summon_Build") != null);
		Assert.False(Building("barracks").activeSelf);

		Assert.True(Commands.Open("BuildingSelectionMenuUI"));
		Assert.True(Commands.Tap("Barracks"));
		Assert.Same(_home, MenuProvider.currentMenu);
		Assert.True(BarShown);
		// Accept is not offered until a spot is picked, and the forge's spot does not take
		// barracks, so accept stays unavailable after tapping it.
		Assert.False(Commands.Tap("AcceptButton"));
		Assert.True(Commands.Tap("Spot_forge"));
		Assert.False(Commands.Tap("AcceptButton"));
		Assert.True(Commands.Tap("Spot_barracks"));
		Assert.True(Commands.Tap("AcceptButton"));

		Assert.True(Building("barracks").activeSelf);
		Assert.False(BarShown);
		// Placing barracks takes 500 of the 1000 gold at once; the home widget's GOLD label is
		// read only after a second has run.
		Assert.Equal(500, _user.GetResourceAmount("gold"));
		Engine.RunFor(1f);
		Assert.Equal("500", _home.allResourcesWidget.transform.Find("GOLD").GetComponentInChildren<TMPro.TMP_Text>().text);
		Assert.Equal("barracks", _player.GetBuilding("barracks_1").templateId);
	}

	[Fact]
	public void ACancelledPlacementFromTheShopLeavesTheCityAndThePlayerAsTheyWere()
	{
		Assert.True(Commands.Tap("Shop"));
		ShopItemWidget barracks = ((ShopMenuUI)MenuProvider.currentMenu).shopSections[0].itemWidgets[0];
		barracks.button.onClick.Invoke();
		Assert.Same(_home, MenuProvider.currentMenu);
		Assert.True(Commands.Tap("Spot_barracks"));
		Assert.True(Commands.Tap("CancelButton"));

		// After cancel the bar is gone and tapping the spot again no longer offers accept, so
		// nothing was placed or paid and gold stays 1000.
		Assert.False(BarShown);
		Assert.True(Commands.Tap("Spot_barracks"));
		Assert.False(Commands.Tap("AcceptButton"));
		Assert.False(Building("barracks").activeSelf);
		Engine.RunFor(1f);
		Assert.Equal(1000, _user.GetResourceAmount("gold"));
		Assert.Null(_player.GetBuilding("barracks_1"));
	}

	[Fact]
	public void ABuildingThePlayerCantPayForOrAlreadyOwnsIsNotPlaced()
	{
		Assert.True(Commands.Open("BuildingSelectionMenuUI"));
		// The forge costs 5000, more than the 1000 gold, so picking it leaves the selection menu
		// open with no bar; the owned gold mine cannot be tapped at all, and in the shop it leaves
		// the shop open.
		Assert.True(Commands.Tap("Forge"));
		Assert.IsType<BuildingSelectionMenu>(MenuProvider.currentMenu);
		Assert.False(BarShown);
		Assert.False(Commands.Tap("Gold mine"));
		Assert.True(Commands.Tap("closeButton"));

		Assert.True(Commands.Tap("Shop"));
		ShopMenuUI shop = (ShopMenuUI)MenuProvider.currentMenu;
		shop.shopSections[0].itemWidgets.Single(w => w.titleLabel.text.EndsWith("Gold mine")).button.onClick.Invoke();
		Assert.Same(shop, MenuProvider.currentMenu);
		Assert.False(BarShown);
		Assert.True(Commands.Tap("closeButton"));

		Assert.True(Commands.Open("BuildingSelectionMenuUI"));
		Assert.True(Commands.Tap("Barracks"));
		// Dropping gold to 400 after the pick, below the barracks' 500, makes accept close the bar
		// without placing the building or charging.
		_user.AddResourceAmount("gold", -600);
		Assert.True(Commands.Tap("Spot_barracks"));
		Assert.True(Commands.Tap("AcceptButton"));
		Assert.False(Building("barracks").activeSelf);
		Assert.False(BarShown);
		Assert.Equal(400, _user.GetResourceAmount("gold"));
		Assert.Null(_player.GetBuilding("barracks_1"));
	}

	[Fact]
	public void ASwipeMovesTheCameraAlongItsPathAndAPinchZoomsWithinItsLimitsUnlessAMenuIsOverTheCity()
	{
		Engine.RunFor(3f);
		// A swipe of -200 moves the path time into 0.1–0.5; a pinch of 200 gives zoom 0.8, larger
		// pinches clamp it to 1 and 0, and even a swipe of 20000 keeps time within 0–1.
		Assert.True(Commands.Execute("swipe -200"));
		float time = _camera.currentTime;
		Assert.InRange(time, 0.1f, 0.5f);
		Assert.True(Commands.Execute("pinch 200"));
		Assert.Equal(0.8f, _camera.currentZoom, 3);
		Assert.True(Commands.Execute("pinch 1000"));
		Assert.Equal(1f, _camera.currentZoom);
		Assert.True(Commands.Execute("pinch -3000"));
		Assert.Equal(0f, _camera.currentZoom);
		Assert.True(Commands.Execute("swipe 20000"));
		Engine.RunFor(3f);
		Assert.InRange(_camera.currentTime, 0f, 1f);

		// With the shop open over the city, swipes and pinches leave time and zoom where they
		// were.
		Assert.True(Commands.Tap("Shop"));
		time = _camera.currentTime;
		Assert.True(Commands.Execute("swipe -200"));
		Assert.True(Commands.Execute("pinch 200"));
		Assert.Equal(time, _camera.currentTime);
		Assert.Equal(0f, _camera.currentZoom);
	}

	[Fact]
	public void TappingAnOwnedBuildingFliesTheCameraToItAndBackBlockingTheHomeButtonsMeanwhile()
	{
		Engine.RunFor(3f);
		Vector3 origin = _camera.transform.position;
		ButtonWidget heroes = _home.allButtonWithPosition[0].allButtons.buttons[1];
		// Tapping an empty spot leaves the camera where it is.
		Assert.True(Commands.Tap("Spot_forge"));
		Assert.Equal(origin, _camera.transform.position);

		Transform mine = Building("gold_mine").transform;
		Assert.True(Commands.Tap("gold_mine_Build"));
		Engine.RunFor(1.5f);
		// After 1.5 s the camera sits 12 units along the mine's forward and 2 along its up, with
		// the path controller disabled and the home buttons blocked; 3 s later it is back and both
		// are restored.
		Assert.Equal(mine.position + mine.forward * 12 + mine.up * 2, _camera.transform.position);
		Assert.False(_camera.enabled);
		Assert.True(heroes.IsBlocked());

		Engine.RunFor(3f);
		Assert.Equal(origin, _camera.transform.position);
		Assert.True(_camera.enabled);
		Assert.False(heroes.IsBlocked());

		Assert.True(Commands.Tap("gold_mine_Build"));
		Engine.RunFor(0.2f);
		// Hiding the portrait camera 0.2 s into the flight also sends the camera back and unblocks
		// the buttons.
		_camera.GetComponent<BuildingPortraitCamera>().HidePortraitCamera();
		Engine.RunFor(1.5f);
		Assert.Equal(origin, _camera.transform.position);
		Assert.True(_camera.enabled);
		Assert.False(heroes.IsBlocked());
	}
}
