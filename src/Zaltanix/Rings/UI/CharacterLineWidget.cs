/*
 * One scroller row of character cards for EnhancedScroller. SetData stores the row's position and
 * character data and passes that data to Initialize. The first time, Initialize builds six
 * CharacterWidget children from the prefab; on every call it hides them all and then fills one
 * card per character. A card click is forwarded as the character id to the row's callback. Refresh
 * and RefreshCellView do nothing, so a row changes only when it is initialised again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using EnhancedUI.EnhancedScroller;
using Zaltanix.Rings.RingsCharacter;


namespace Zaltanix.Rings.UI
{
  public class CharacterLineWidget : BaseWidget, IEnhancedScrollerCellView
  {
   
    /// <summary>
    /// Fixed number of cards per row; characters past this count are not shown.
    /// </summary>
    private const int CHARACTER_NUMBER = 6;

    public GameObject characterWidgetPrefab;
    bool widgetsCreated;
    int position;
    CharData charData;
    List<CharacterWidget> characterWidgets = new List<CharacterWidget>();


    public string cellIdentifier { get; set; }
    public int cellIndex { get; set; }
    public int dataIndex { get; set; }
    public bool active { get; set; }


    CharacterLineWidgetData data { get { return (CharacterLineWidgetData)baseData; } set { baseData = value; } } 

    public override void FreeResources()
    {
      base.FreeResources();
    }

    public override void Initialize(BaseWidgetData _data)
    {
      base.Initialize(_data);

      // Cards are kept between calls, so a recycled row reuses them instead of instantiating more.
      if (!widgetsCreated)
      {
        CreateWidgets();
      }

      ResetWidgets();
      FillCharacterWidgets();
    }


    private void CreateWidgets()
    {
      widgetsCreated = true;

      for (int i = 0; i < CHARACTER_NUMBER; i++)
      {
        GameObject go = GameObject.Instantiate(characterWidgetPrefab);
        go.transform.SetParent(gameObject.transform);
        characterWidgets.Add(go.GetComponent<CharacterWidget>());
      }
    }




    public void SetData(CharData _charData, int _pos)
    {
      position = _pos;
      charData = _charData;
      Initialize(charData.data);

     
    }


    private void ResetWidgets()
    {
      for (int i = 0; i < characterWidgets.Count; i++)
      {
        characterWidgets[i].Disable();
      }
    }

    private void OnClickWidget(string _id)
    {
      if (data.onCharacterClickCallback != null)
      {
        data.onCharacterClickCallback(_id);
      }
    }

	private void FillCharacterWidgets()
	{
		// emptyIndex ends one past the last filled card. With four characters it is 3 after the
		// loop and 4 after the increment, so cards 4 and 5 are disabled. With no characters it
		// becomes 1, and card 0 stays hidden from ResetWidgets.
		int emptyIndex = 0; //Index to the first emtpy cell      

		for (int i = 0; i < data.characters.Count; i++)
		{
			if (i < characterWidgets.Count)
			{
				string id = data.characters[i].staticModel.id;
				CharacterWidgetData characterData = WidgetHelpers.CharacterWidgetHelper.GetData(data.assetProvider, data.inventoryWarehouse, data.characters[i].charModel, data.characters[i].staticModel, OnClickWidget);
				characterWidgets[i].Initialize(characterData);
				characterWidgets[i].Enable();
				emptyIndex = i;
			}
		}

		emptyIndex++;

		for (int i = emptyIndex; i < characterWidgets.Count; i++)
		{
			characterWidgets[i].Disable();
		}
	}

    public override void Refresh()
    {
      
    }

    public void RefreshCellView()
    {
    }

    protected override void BlockingWidget()
    {
      
    }

    protected override void UnBlockingWidget()
    {
    
    }
  }
}
