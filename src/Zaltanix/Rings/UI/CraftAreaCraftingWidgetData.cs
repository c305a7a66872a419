/*
 * Data for the crafting panel: what it shows, which materials it needs, and the callbacks for
 * crafting, material clicks and going back. The craft callback takes the resource id and an
 * inventory, so the data keeps the player's inventory. DoCraftResourceCallback then adapts the
 * callback to the single-id form that a button needs.
 */
using System;
using System.Collections.Generic;
using zaltanix.corebase;
using UnityEngine;
using Zaltanix.Core.Game.AssetsProviders;

namespace Zaltanix.Rings.UI
{
  public class CraftAreaCraftingWidgetData : BaseWidgetData
  {
    public IAssetProvider assetProvider;
    public List<MaterialAmount> matsAmount;
    public string title;
    public string resourceID;
    public int myResourceAmount;
    public Action<string> craftMaterialCallback;
    public Action backCallback;
    public bool canCraftResource;
    public Sprite spriteIcon;
    public Sprite spriteRareIcon;
  

    Action<string, Inventory> doCraftResourceCallback;
    Inventory playerInventory;

    public CraftAreaCraftingWidgetData( string _title, string _resourceID, Sprite _spriteIcon, Sprite _spriteRareIcon, List<MaterialAmount> _matsAmount, bool _canCraftResource, int _myResourceAmount, Action<string, Inventory> _doCraftResourceCallback, Action<string> _craftMaterialCallback, Inventory _playerInventory, Action _backCallback, IAssetProvider _assetProvider)
    {
      title = _title;
      spriteRareIcon = _spriteRareIcon;
      spriteIcon = _spriteIcon;
      playerInventory = _playerInventory;
      assetProvider = _assetProvider;
      canCraftResource = _canCraftResource;
      craftMaterialCallback = _craftMaterialCallback;
      resourceID = _resourceID;
      matsAmount = _matsAmount;
      doCraftResourceCallback = _doCraftResourceCallback;
      backCallback = _backCallback;
      myResourceAmount = _myResourceAmount;
    }

    /// <summary>
    /// Passes the id together with the stored inventory, and does nothing when no craft callback
    /// was given.
    /// </summary>
    public void DoCraftResourceCallback(string _id)
    {
      if (doCraftResourceCallback != null)
      {
        doCraftResourceCallback(_id, playerInventory);
      }
    }

    
  }
}
