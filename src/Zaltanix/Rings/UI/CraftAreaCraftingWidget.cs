/*
 * Crafting panel for one resource. Initialize sets up the back button and a craft button that
 * reports the resource id through the data's craft callback; the craft button is blocked when the
 * resource cannot be crafted. Refresh, which runs on Enable, shows the resource as a display-only
 * item and its two required materials. Each material is blocked or unblocked by its own canCraft
 * flag, and material clicks go to craftMaterialCallback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
  public class CraftAreaCraftingWidget : BaseWidget
  {
    public ActiveColorButtonWidget doCraftButton;
    public TMP_Text titleLabel;
    public ButtonWidget backButton;
    public ItemWidget resource;
    public ItemWidget mat1;
    public ItemWidget mat2;


    CraftAreaCraftingWidgetData data { get { return (CraftAreaCraftingWidgetData)baseData; } set { baseData = value; } }
    /// <summary>
    /// Read from ConfigUI on each access, so a change there takes effect at the next Initialize.
    /// </summary>
    public Color activeColor { get { return ConfigUI.GetButtonActiveButton(); } }
    public Color desactiveColor { get { return ConfigUI.GetButtonDesactiveButton(); } }

    public override void Initialize(BaseWidgetData _data)
    {
      base.Initialize(_data);
      DoButtons();
    }



  
    void DoButtons()
    {
      // The back button carries no sprites and empty text, only the back callback.
      ButtonWidgetData b = new ButtonWidgetData(null, null, string.Empty, data.backCallback);
      backButton.Initialize(b);

      ActiveColorButtonWidgetData d = new ActiveColorButtonWidgetData(true, activeColor, desactiveColor, "CRAFT", data.resourceID, null, data.DoCraftResourceCallback);
      doCraftButton.Initialize(d);

      if (!data.canCraftResource)
      {
        doCraftButton.BlockWidget();
      }
      else
      {
        doCraftButton.UnBlockWidget();
      }
    }

    public override void FreeResources()
    {
      doCraftButton.BlockWidget();
      base.FreeResources();
    }

  

    public void OnClickResource(string _resourceID)
    {
    
    }


  

    
    public override void Refresh()
    {
      titleLabel.text = this.data.title;
      // This local name shadows the data property, which is why the panel's data is reached
      // through this.data below.
      ItemWidgetData data;
      data = new ItemWidgetData(this.data.resourceID,
        LanguageWrapper.Get(this.data.resourceID + "_NAME", LanguageSheetType.ITEMS),
        this.data.myResourceAmount.ToString(),
        false,
        true, Color.white, Color.white, this.data.resourceID,
        this.data.spriteIcon, this.data.spriteRareIcon, OnClickResource);
      resource.Initialize(data);
      // The resource entry always gets the empty OnClickResource handler and is blocked, while the
      // materials below follow their canCraft flags.
      resource.BlockWidget();

      //MAT 1
      data = new ItemWidgetData(this.data.matsAmount[0].materialID,
        LanguageWrapper.Get(this.data.matsAmount[0].materialID + "_NAME", LanguageSheetType.ITEMS),
        this.data.matsAmount[0].myAmount,
        this.data.matsAmount[0].totalAmount,
        this.data.matsAmount[0].canCraft,
        true,
        Color.white,
        Color.white,
        this.data.matsAmount[0].materialID,
        this.data.matsAmount[0].sprite,
        this.data.matsAmount[0].rareSprite,
        this.data.craftMaterialCallback);
      // matsAmount must hold at least two entries, because the first two are read directly; any
      // further entries are not shown.
      mat1.Initialize(data);

      if (this.data.matsAmount[0].canCraft)
      {
        mat1.UnBlockWidget();
      }
      else
      {
        mat1.BlockWidget();
      }
      /// MAT 2
      data = new ItemWidgetData(this.data.matsAmount[1].materialID,
        LanguageWrapper.Get(this.data.matsAmount[1].materialID + "_NAME", LanguageSheetType.ITEMS),
        this.data.matsAmount[1].myAmount,
        this.data.matsAmount[1].totalAmount,
        this.data.matsAmount[1].canCraft,
        true,
        Color.white,
        Color.white,
        this.data.matsAmount[1].materialID,
        this.data.matsAmount[1].sprite,
        this.data.matsAmount[1].rareSprite,
        this.data.craftMaterialCallback);
      mat2.Initialize(data);

      if (this.data.matsAmount[1].canCraft)
      {
        mat2.UnBlockWidget();
      }
      else
      {
        mat2.BlockWidget();
      }
    }



    protected override void BlockingWidget()
    {
      
    }

    protected override void UnBlockingWidget()
    {
      
    }

  
  }
}
