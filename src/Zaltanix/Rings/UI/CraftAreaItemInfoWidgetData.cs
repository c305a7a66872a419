/*
 * Data for the item info panel: display texts, icons, stat modifiers, the owned and required
 * amounts of the resource, the flags that pick the button layout, and the find, craft, apply and
 * back callbacks. The apply callback needs the character, the item, the player inventory and the
 * stat texts. Those are kept privately and DoApplyCallback supplies them, so the apply button can
 * take a plain action.
 */
using Zaltanix.Rings.RingsCharacter;
using System;
using System.Collections.Generic;
using zaltanix.corebase;
using UnityEngine;
using Zaltanix.Core.Game.AssetsProviders;

namespace Zaltanix.Rings.UI
{
  public class CraftAreaItemInfoWidgetData : BaseWidgetData
  {
    public string resourceID;
    public IAssetProvider assetProvider;
    public string title;
    public string description;
    public string titleItem;
    public Sprite resourceIcon;
    public Sprite resourceRarityIcon;
    public Action findCallback;
    public Action<string> craftCallback;
    public Dictionary<string, StatValue> stats;

    int resourceTotalQuantity;
    int resourceMyQuantity;

    Action<RingsCharacterModel, Item, Inventory, List<string>> applyCallback;
    Inventory playerInventory;
    Item item;
    RingsCharacterModel charModel;
    public bool oneButton;
    public bool canCraft;
    public bool canApply;
    public bool canFind;
    public List<string> datasWidget;
    public Action backCallback;

    public CraftAreaItemInfoWidgetData(Item _item, RingsCharacterModel _charModel, string _resourceID, string _title, string _description, string _titleItem, Dictionary<string,StatValue> _stats, int _resourceTotalQuantity, int _resourceMyQuantity, Sprite _resourceIcon, Sprite _resourceRarityIcon, bool _oneButton, bool _canCraft, bool _canApply, bool _canFind, Inventory _playerInventory, Inventory _charInventory, Action _findCallback, Action<RingsCharacterModel, Item, Inventory, List<string>> _applyCallback, Action<string> _craftCallback, Action _backCallback, IAssetProvider _assetProvider)
    {
      canFind = _canFind;
      canApply = _canApply;
      stats = _stats;
      
      playerInventory = _playerInventory;
      item = _item;
      charModel = _charModel;
      this.oneButton = _oneButton;
      this.canCraft = _canCraft;
      resourceID = _resourceID;
      assetProvider = _assetProvider;
      title = _title;
      description = _description;
      titleItem = _titleItem;
      resourceIcon = _resourceIcon;
      resourceRarityIcon = _resourceRarityIcon;
      resourceTotalQuantity = _resourceTotalQuantity;
      resourceMyQuantity = _resourceMyQuantity;
      findCallback = _findCallback;
      applyCallback = _applyCallback;
      craftCallback = _craftCallback;
      backCallback = _backCallback;
    }

    /// <summary>
    /// Green once the owned amount meets the requirement: 5 of 5 and 6 of 5 are green, 4 of 5 is
    /// red, and 0 of 0 is green.
    /// </summary>
    public Color GetQuantityColor()
    {
      if (resourceMyQuantity >= resourceTotalQuantity)
      {
        return Color.green;
      }
      return Color.red;
    }


    /// <summary>
    /// Owned over required, for example "4 / 5".
    /// </summary>
    public string resourceString
    {
      get
      {
        return resourceMyQuantity.ToString() + " / " + resourceTotalQuantity.ToString();
      }
    }

    /// <summary>
    /// The panel's Refresh refills datasWidget, so the callback receives the stat texts last shown.
    /// It does nothing when no apply callback was given.
    /// </summary>
    public void DoApplyCallback()
    {
      if (applyCallback != null)
      {
        applyCallback.Invoke(charModel, item, playerInventory, datasWidget);
      }
    }

  
  }
}
