/*
 * Row data for CharacterLineWidget. The asset provider and inventory warehouse are handed to the
 * card helper for each entry in characters, whose charModel and staticModel describe one
 * character. onCharacterClickCallback receives the id of a clicked card.
 */
using System;
using System.Collections.Generic;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Warehouses;
using zaltanix.corebase;

namespace Zaltanix.Rings.UI
{

  public class CharacterLineWidgetData : BaseWidgetData 
  {
    public IAssetProvider assetProvider;
    public IWarehouse<Inventory> inventoryWarehouse;
    public InventoryDynamicModel itemWarehouse;
    public List<CharRarityElement> characters;
    public Action<string> onCharacterClickCallback;

    

    public CharacterLineWidgetData (IAssetProvider _assetProvider, IWarehouse<Inventory> _inventoryWarehouse,InventoryDynamicModel _itemWarehouse, List<CharRarityElement> _characters, Action<string> _onCharacterClickCallback)
		{
      inventoryWarehouse = _inventoryWarehouse;
      assetProvider = _assetProvider;
			characters = _characters;
      onCharacterClickCallback = _onCharacterClickCallback;
      itemWarehouse = _itemWarehouse;
    }
   
  }
}
