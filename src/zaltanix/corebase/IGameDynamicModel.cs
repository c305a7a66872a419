/*
 * Contract for the game's mutable state, kept as id-keyed collections of players, characters,
 * items, buildings, inventories and progress. Each collection has an id sequence, a setter, a
 * remover, a count and a serialized string. Save and Clear act on the whole model.
 */
using zaltanix.buildings;
using zaltanix.core.model.character;
using zaltanix.json;
using zaltanix.kernel;
using Zaltanix.Core.Game.Base.Model.Progress;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.corebase
{
	public interface IGameDynamicModel
	{
		IEnumerable<string> Players { get; }
		IEnumerable<string> Characters { get; }
		IEnumerable<string> Items { get; }
		IEnumerable<string> Buildings { get; }
		IEnumerable<string> Inventories { get; }
		IEnumerable<string> Progress { get; }

		PlayerDynamicModel GetPlayer(string id);
		CharacterDynamicModel GetCharacter(string id);
		ItemDynamicModel GetItem(string id);
		BuildingDynamicModel GetBuilding(string id);
		InventoryDynamicModel GetInventory(string id);
		/// <summary>
		/// Inventories can also be found by template id, not only by instance id.
		/// </summary>
		InventoryDynamicModel GetInventoryByTemplateId(string templateId);
		/// <summary>
		/// Progress is read only by template id; there is no getter by plain id, although
		/// SetProgress and RemoveProgress take an id.
		/// </summary>
		ProgressDynamicModel GetProgressByTemplateId(string templateId);

		/// <summary>
		/// Takes no id and returns one designated character.
		/// </summary>
		CharacterDynamicModel GetMainCharacter();

		/// <summary>
		/// Array form of the buildings, next to the Buildings id sequence.
		/// </summary>
		BuildingDynamicModel[] GetBuildingsArray();

		void SetPlayer(string id, PlayerDynamicModel player);
		void SetCharacter(string id, CharacterDynamicModel character);
		void SetItem(string id, ItemDynamicModel item);
		void SetBuilding(string id, BuildingDynamicModel building);
		void SetInventory(string id, InventoryDynamicModel inventory);
		void SetProgress(string id, ProgressDynamicModel progress);

		void RemovePlayer(string id);
		void RemoveCharacter(string id);
		void RemoveItem(string id);
		void RemoveBuilding(string id);
		void RemoveInventory(string id);
		void RemoveProgress(string id);

		int GetPlayerCount();
		int GetCharacterCount();
		int GetItemCount();
		int GetBuildingCount();
		int GetInventoryCount();
		int GetProgressCount();

		string GetSerializedPlayerData();
		string GetSerializedCharacterData();
		string GetSerializedItemsData();
		string GetSerializedBuildingsData();
		string GetSerializedInventoryData();
		string GetSerializedProgressData();

		void Save();
		void Clear();
	}
}
