/*
 * Card for one building template: Initialize fills in the localised name and the first build cost
 * and stores the template id. ButtonClick hands that id to the optional callback and does nothing
 * when none was given.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using zaltanix.buildings;


namespace Zaltanix.Rings.UI
{
  public class BuildingCardWidget : MonoBehaviour
  {
    [SerializeField] private TextMeshProUGUI buildingName;
    [SerializeField] private TextMeshProUGUI goldCost;

    private Action<string> buttonCallback;
    private string templateId;
    
    public void Initialize(BuildingStaticModel staticBuilding, Action<string> buttonCallback = null)
    {
      buildingName.text = LanguageWrapper.Get(staticBuilding.name);
      // build_cost_1 needs at least one entry, because the first one is read directly.
      goldCost.text = staticBuilding.build_cost_1[0].ToString();
      this.buttonCallback = buttonCallback;
      this.templateId = staticBuilding.id;

    }

    public void ButtonClick()
    {
      buttonCallback?.Invoke(templateId);
    }
  }
}
