using System.Collections.Generic;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zaltanix.Core.Game.Base.Warehouses;
using Zenject;

namespace Zaltanix.Rings.RingsCharacter
{
	/// <summary>
	/// Makes the player's characters as Rings characters, with the leveling table and their
	/// inventories, which must be in their warehouse by then.
	/// </summary>
	public class RingsCharacterFactory : ICharacterFactory<Character, CharacterStaticModel, CharacterDynamicModel>
	{
		[Inject]
		private IGameStaticModel _gameStaticModel;
		[Inject]
		private IWarehouse<Inventory> _inventoryWarehouse;

		public Character Create(CharacterStaticModel template, CharacterDynamicModel data)
		{
			var dynamicModel = (RingsCharacterDynamicModel)data;
			var inventories = new Dictionary<string, Inventory>();
			foreach (string id in dynamicModel.inventories)
			{
				Inventory inventory = _inventoryWarehouse.Find(id);
				if (inventory != null)
					inventories[id] = inventory;
			}
			return new RingsCharacterModel((RingsCharacterStaticModel)template, dynamicModel, _gameStaticModel.GetLeveling(), inventories);
		}
	}
}
