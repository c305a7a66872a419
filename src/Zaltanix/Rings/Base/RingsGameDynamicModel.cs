using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using zaltanix.buildings;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Rings.Base.Merchant;
using Zaltanix.Rings.Calls.Arena;
using Zaltanix.Rings.Items;
using Zaltanix.Rings.Ranking;
using Zaltanix.Rings.RingsCharacter;
using Zenject;

namespace Zaltanix.Rings.Base
{
	/// <summary>
	/// The player's game data, with the Rings characters and items, the merchants' shops, the arena
	/// and the ranking.
	/// </summary>
	public class RingsGameDynamicModel : GameDynamicModel<
		PlayerDynamicModel,
		RingsCharacterDynamicModel,
		RingsItemDynamicModel,
		BuildingDynamicModel,
		InventoryDynamicModel,
		ProgressDynamicModel>
	{
		public ArenaDynamicModel arena = new ArenaDynamicModel();
		public RingsRankingModel global_ranking = new RingsRankingModel();

		/// <summary>
		/// Whether the player has a building of that template.
		/// </summary>
		public bool HasBuilding(string templateId)
		{
			return buildings.Values.Any(building => building.templateId == templateId);
		}

		/// <summary>
		/// The player's characters, rarest first and, within a rarity, highest level first.
		/// </summary>
		public List<RingsCharacterModel> GetSortedCharacters()
		{
			return characterWarehouse.OrderByDescending(character => character.rarity).ThenByDescending(character => character.Level).ToList();
		}

		[JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
		public Dictionary<string, MerchantShopDynamicModel> merchant_shops
		{
			get { return _merchantShops; }
			set { _jsonSystem.PopulateDictionary(_merchantShops, value); }
		}

		/// <summary>
		/// The player's shops with their merchants; a shop the server has sent since the last look is
		/// added here when asked for.
		/// </summary>
		[JsonIgnore]
		public IWarehouse<MerchantShopModel> merchantWarehouse
		{
			get
			{
				foreach (KeyValuePair<string, MerchantShopDynamicModel> shop in _merchantShops)
				{
					if (_merchantWarehouse.Find(shop.Key) == null)
						_merchantWarehouse.Register(shop.Key, new MerchantShopModel(((RingsGameStaticModel)_gameStaticModel).GetMerchant(shop.Key), shop.Value));
				}
				return _merchantWarehouse;
			}
		}

		/// <summary>
		/// The characters of this model as Rings characters (without inventories); one the model has
		/// got since the last look is added here when asked for.
		/// </summary>
		[JsonIgnore]
		public IWarehouse<RingsCharacterModel> characterWarehouse
		{
			get
			{
				foreach (KeyValuePair<string, RingsCharacterDynamicModel> character in _characters)
				{
					if (_characterWarehouse.Find(character.Key) == null)
						_characterWarehouse.Register(character.Key, new RingsCharacterModel((RingsCharacterStaticModel)_gameStaticModel.GetCharacter(character.Value.templateId), character.Value, _gameStaticModel.GetLeveling(), new Dictionary<string, Inventory>()));
				}
				return _characterWarehouse;
			}
		}

		/// <summary>
		/// The stack of items of that template in the inventory; null when it holds none.
		/// </summary>
		public ItemDynamicModel GetInventoryItemByTemplate(string inventoryId, string templateId)
		{
			InventoryDynamicModel inventory = GetInventory(inventoryId);
			if (inventory == null)
				return null;
			foreach (Slot slot in inventory.slots)
			{
				ItemDynamicModel item = GetItem(slot.itemId);
				if (item != null && item.templateId == templateId)
					return item;
			}
			return null;
		}

		protected Dictionary<string, MerchantShopDynamicModel> _merchantShops = new Dictionary<string, MerchantShopDynamicModel>();

		[Inject]
		private IGameStaticModel _gameStaticModel;

		private readonly MerchantShopWarehouse _merchantWarehouse = new MerchantShopWarehouse();
		private readonly RingsCharacterWarehouse _characterWarehouse = new RingsCharacterWarehouse();
	}
}
