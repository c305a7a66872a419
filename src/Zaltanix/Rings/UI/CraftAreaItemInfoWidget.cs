/*
 * Info panel for one craft item. Initialize wires up the back button. Refresh, which runs on
 * Enable, first lays out the action buttons from the data's flags, then fills up to one stat
 * widget per stat modifier. It then shows the title, description, item title, the owned over
 * required quantity coloured by whether it is met, and the resource icons. While filling the stats
 * it records each shown stat's text in the data, and that list goes to the apply callback.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
  public class CraftAreaItemInfoWidget : BaseWidget
  {
    public TMP_Text titleLabel;
    public TMP_Text descriptionLabel;
    public TMP_Text itemTitleLabel;
    public List<StatWidget> statModifiersWidgets;
    public TMP_Text resourceQuantityLabel;
    public Image resourceIcon;
    public Image resourceRarityIcon;
    public ButtonWidget backButton;
    public ButtonsAndGO twoButtonsGO;
    public ButtonsAndGO oneButtonGO;

    CraftAreaItemInfoWidgetData data { get { return (CraftAreaItemInfoWidgetData)baseData; } set { baseData = value; } }

    public override void Initialize(BaseWidgetData _data)
    {
      base.Initialize(_data);
      DoBackButton();
    }

    void DoBackButton()
    {
      ButtonWidgetData d = new ButtonWidgetData(null, null, string.Empty, data.backCallback);
      backButton.Initialize(d);
    }

    public override void FreeResources()
    {
      base.FreeResources();
    }

   


    void FillStatModifiers()
    {
      int emptyIndex = 0;//Index to the first emtpy cell
      // Rebuilt on each Refresh, so it holds only the stats currently on screen, in the
      // dictionary's enumeration order.
      data.datasWidget = new List<string>();
      foreach (KeyValuePair<string, StatValue> stat in data.stats)
      {
        StatWidgetData widget = WidgetHelpers.StatWidgetHelper.GetData(data.assetProvider, stat.Key, stat.Value, true);
        // Stats beyond the number of stat widgets are left out.
        if (emptyIndex < statModifiersWidgets.Count)
        {
          data.datasWidget.Add(widget.GetAllText());
          statModifiersWidgets[emptyIndex].Initialize(widget);
          emptyIndex++;
        }
      }

      for (int i = emptyIndex; i < statModifiersWidgets.Count; i++)
      {
        statModifiersWidgets[i].Disable();
      }
    }

    void DoButtons()
    {
      string findText = LanguageWrapper.Get("BU_CRAFT_BUTTON_FIND", LanguageSheetType.BUILDER);
      string craftText = LanguageWrapper.Get("BU_CRAFT_BUTTON_CRAFT", LanguageSheetType.BUILDER);
      string applyText = LanguageWrapper.Get("BU_CRAFT_BUTTON_APPLY", LanguageSheetType.BUILDER);

      // With canCraft, the two-button group (find, craft) shows unless oneButton is set, and the
      // find button shows only when canFind is set. The one-button group holds apply and shows
      // when oneButton is set. Without canCraft, only the single button shows: apply when canApply
      // is set, otherwise find.
      if (data.canCraft)
      {
        twoButtonsGO.gameObject.SetActive(!data.oneButton);

        ButtonWidgetData dat = new ButtonWidgetData(null, null, findText, data.findCallback);
        twoButtonsGO.buttons[0].Initialize(dat);
        twoButtonsGO.buttons[0].gameObject.SetActive(data.canFind);

        dat = new ButtonWidgetData(null, null, craftText, data.resourceID, data.craftCallback);
        twoButtonsGO.buttons[1].Initialize(dat);

        oneButtonGO.gameObject.SetActive(data.oneButton);
        dat = new ButtonWidgetData(null, null, applyText, data.DoApplyCallback);
        oneButtonGO.buttons[0].Initialize(dat);
      }
      else
      {
        twoButtonsGO.gameObject.SetActive(false);
        oneButtonGO.gameObject.SetActive(true);

        ButtonWidgetData d;

        if (!data.canApply)
        {
          d = new ButtonWidgetData(null, null, findText, data.findCallback);
        }
        else
        {
          d = new ButtonWidgetData(null, null, applyText, data.DoApplyCallback);
        }

        oneButtonGO.buttons[0].Initialize(d);
      }
    }

    public override void Refresh()
    {
      DoButtons();
      FillStatModifiers();
      titleLabel.text = data.title;
      descriptionLabel.text = data.description;
      itemTitleLabel.text = data.titleItem;
      resourceQuantityLabel.text = data.resourceString;
      resourceQuantityLabel.color = data.GetQuantityColor();
      resourceIcon.sprite = data.resourceIcon;
      if (resourceRarityIcon != null)
      {
        resourceRarityIcon.enabled = true;
        resourceRarityIcon.sprite = data.resourceRarityIcon;
        resourceRarityIcon.color = ConfigResources.GetRarityColor(data.resourceID);
        // A missing rarity sprite hides the image instead of leaving it blank.
        if (data.resourceRarityIcon == null)
        {
          resourceRarityIcon.enabled = false;
        }
      }
    }

    protected override void BlockingWidget()
    {
      
    }

    protected override void UnBlockingWidget()
    {
      
    }

    public bool CanApply()
    {
      return data.canApply;
    }

    /// <summary>
    /// Pairs a group's root object with its buttons so both can be set in the inspector. The
    /// two-button group needs two buttons and the single group needs one.
    /// </summary>
    [System.Serializable]
    public class ButtonsAndGO
    {
      public GameObject gameObject;
      public List<ButtonWidget> buttons;
    }
  }
}
