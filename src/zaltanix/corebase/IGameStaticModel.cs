/*
 * Contract for the game's configuration data. It holds id-keyed tables of crcs, in-app and in-game
 * purchases, resources, characters, levelings, items, buildings, inventories, gacha spins and
 * bundles, plus a single configuration. Most tables have an id sequence, a getter, a setter and a
 * serialized string. Save and Clear act on the whole model.
 */
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.json;
using zaltanix.resources;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.corebase
{
	public interface IGameStaticModel
	{
		/// <summary>
		/// The only property here with a setter.
		/// </summary>
		string LocalUserId { get; set; }

		IEnumerable<string> Crcs { get; }
		IEnumerable<string> InApps { get; }
		IEnumerable<string> InGames { get; }
		IEnumerable<string> Resources { get; }
		IEnumerable<string> Characters { get; }
		IEnumerable<string> Levelings { get; }
		IEnumerable<string> Items { get; }
		IEnumerable<string> Buildings { get; }
		IEnumerable<string> Inventories { get; }
		IEnumerable<string> Configurations { get; }
		IEnumerable<string> GachaSpins { get; }
		IEnumerable<string> Bundles { get; }

		string GetCrc(string id);
		InAppStaticModel GetInApp(string id);
		InGameStaticModel GetInGame(string id);
		ResourceStaticModel GetResource(string id);
		CharacterStaticModel GetCharacter(string id);
		/// <summary>
		/// Returns the whole leveling table keyed by id instead of one entry.
		/// </summary>
		Dictionary<string, LevelingStaticModel> GetLeveling();
		ItemStaticModel GetItem(string id);
		BuildingStaticModel GetBuilding(string id);
		InventoryStaticModel GetInventory(string id);
		/// <summary>
		/// Takes no id, so one configuration is exposed even though Configurations lists ids, and
		/// there is no setter for it.
		/// </summary>
		ConfigurationStaticModel GetConfiguration();
		GachaSpinStaticModel GetGachaSpin(string id);
		/// <summary>
		/// Bundles have a getter but no setter or serialized-data method.
		/// </summary>
		BundleModel GetBundleModel(string id);

		ResourceStaticModel[] GetResourcesArray();
		/// <summary>
		/// Returns the id of the single resource marked as premium.
		/// </summary>
		string GetPremiumResourceId();

		void SetCrc(string id, string value);
		void SetInApp(string id, InAppStaticModel inApp);
		void SetInGame(string id, InGameStaticModel inGame);
		void SetResource(string id, ResourceStaticModel resource);
		void SetCharacter(string id, CharacterStaticModel character);
		void SetLeveling(string id, LevelingStaticModel leveling);
		void SetItem(string id, ItemStaticModel item);
		void SetBuilding(string id, BuildingStaticModel building);
		void SetInventory(string id, InventoryStaticModel inventory);
		void SetGachaSpin(string id, GachaSpinStaticModel gachaSpin);

		string GetSerializedCrcData();
		string GetSerializedInAppData();
		string GetSerializedInGameData();
		string GetSerializedResourceData();
		string GetSerializedCharacterData();
		string GetSerializedLevelingData();
		string GetSerializedItemData();
		string GetSerializedBuildingData();
		string GetSerializedInventoryData();
		string GetSerializedConfigurationData();
		string GetSerializedGachaSpinData();

		void Save();
		void Clear();
	}
}
