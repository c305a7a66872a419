/*
 * Tests ItemSystem crafting and improving on a small scene. The constructor loads an "Items" scene
 * built from only the warehouse and item installers. It defines IRON, which has no real recipe,
 * and SWORD, which needs 3 IRON. It then sets up a four-slot backpack holding 7 IRON. Items are
 * made through AddItem, which registers each one in the warehouse before putting it in the
 * inventory.
 */
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using zaltanix.corebase;
using zaltanix.game;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

public class ItemSystemTests
{
	private DiContainer _scene;
	private Inventory _inventory;

	public ItemSystemTests()
	{
		// Engine.Reset comes before the contexts are built, so no objects from another test
		// remain.
		Engine.Reset();
		Game.CreateProjectContext();
		SceneManager.RegisterScene("Items", () => Game.CreateSceneContext(typeof(DIWarehousesInstaller), typeof(DIItemInstaller)));
		SceneManager.LoadScene("Items");
		// One frame lets the loaded scene create its SceneContext before FindObjectOfType looks
		// for it.
		Engine.Frame();
		_scene = Object.FindObjectOfType<SceneContext>().Container;

		var gameData = _scene.Resolve<IGameStaticModel>();
		// IRON's recipe names a "none" material with amount 0.
		gameData.SetItem("IRON", new ItemStaticModel { id = "IRON", Categories = new[] { "ALL" }, CraftingMaterials = new[] { "none" }, CraftingAmount = new[] { 0 } });
		gameData.SetItem("SWORD", new ItemStaticModel { id = "SWORD", Categories = new[] { "ALL" }, CraftingMaterials = new[] { "IRON" }, CraftingAmount = new[] { 3 } });
		_inventory = _scene.Resolve<Inventory>();
		// A size array of one entry is a single level of 4 slots; the ALL slot group matches both
		// templates' category.
		_inventory.Init(new InventoryStaticModel { id = "backpack", size = new[] { 4 }, upgrade_cost = new[] { 0 }, slot_groups = new[] { "ALL" } },
			new InventoryDynamicModel { id = "inv1", templateId = "backpack" }, _scene.Resolve<IWarehouse<Item>>(), _scene.Resolve<IGameDynamicModel>("localplayer"));
		AddItem("i1", "IRON", 7);
	}

	private Item AddItem(string id, string templateId, int quantity)
	{
		// A new Item is resolved for each call, then initialised from its template and dynamic
		// model.
		Item item = _scene.Resolve<Item>();
		item.Init(_scene.Resolve<IGameStaticModel>().GetItem(templateId), new ItemDynamicModel { id = id, templateId = templateId, quantity = quantity });
		_scene.Resolve<IWarehouse<Item>>().Register(id, item);
		_inventory.AddItem(item);
		return item;
	}

	[Fact]
	public void CraftingUsesTheRecipeAndStacksTheCraftedItems()
	{
		var items = _scene.Resolve<ItemSystem>();

		// 7 IRON becomes 4, then 1; the third craft needs 3 and fails, and IRON cannot be crafted
		// because its recipe material is not held.
		Assert.True(items.CraftItem("SWORD", _inventory));
		Assert.True(items.CraftItem("SWORD", _inventory));
		Assert.False(items.CraftItem("SWORD", _inventory));
		Assert.False(items.CraftItem("IRON", _inventory));

		Assert.Equal(1, _inventory.GetitemByTemplate("IRON").Quantity);
		Assert.Equal(2, _inventory.GetitemByTemplate("SWORD").Quantity);
		// Both swords stack into one entry, so the inventory holds two entries: IRON and SWORD.
		Assert.Equal(2, _inventory.GetItems().Count);
	}

	[Fact]
	public void CraftingIsRefusedWhenTheSlotsOfTheInventorysLevelAreFull()
	{
		// Re-initialised with two levels of 1 and 2 slots; at the first level the single slot is
		// taken by the IRON stack.
		_inventory.Init(new InventoryStaticModel { id = "backpack", size = new[] { 1, 2 }, upgrade_cost = new[] { 0, 50 }, slot_groups = new[] { "ALL" } },
			new InventoryDynamicModel { id = "inv2", templateId = "backpack" }, _scene.Resolve<IWarehouse<Item>>(), _scene.Resolve<IGameDynamicModel>("localplayer"));
		AddItem("i2", "IRON", 7);

		Assert.False(_scene.Resolve<ItemSystem>().CraftItem("SWORD", _inventory));
		// A refused craft consumes nothing, so all 7 IRON remain.
		Assert.Equal(7, _inventory.GetitemByTemplate("IRON").Quantity);
	}

	[Fact]
	public void ImprovingRaisesTheLevelForTheRecipeUntilAMaterialIsShort()
	{
		var items = _scene.Resolve<ItemSystem>();
		Item sword = AddItem("s1", "SWORD", 1);

		// Each improvement takes SWORD's recipe of 3 IRON: 7 becomes 4, then 1, and the third
		// attempt is short.
		Assert.True(items.ImproveItem("s1", _inventory));
		Assert.True(items.ImproveItem("s1", _inventory));
		Assert.False(items.ImproveItem("s1", _inventory));

		Assert.Equal(2, sword.Level);
		Assert.Equal(1, _inventory.GetitemByTemplate("IRON").Quantity);
	}
}
