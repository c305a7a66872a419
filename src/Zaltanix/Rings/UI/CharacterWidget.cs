/*
 * One character card. Initialize stores the data, sets the button's object name, rebinds its click
 * handler and redraws. Refresh uses the blocked flag to switch between the locked view and the
 * normal view, then fills in the icon, colour, level, name, fragment count, role and stars. A
 * click plays the shared click sound when the audio instance exists, then reports the character id
 * to the data's callback.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
  public class CharacterWidget : BaseWidget
  {

    public GameObject lockedRoot;

    public Image iconCharacter;
    public Image backGround;
    public TMP_Text levelLabel;
    public TMP_Text nameLabel;
    public TMP_Text fragmentsLabel;
    public Image iconRole;
    public GameObject starsParent;
    public List<Image> stars;
    public Button button;
    public GameObject gridRightIcons;

    CharacterWidgetData data { get { return (CharacterWidgetData)baseData; } set { baseData = value; } } 
    private string _buttonName;


    public override void FreeResources()
    {
      base.FreeResources();
    }

    public override void Initialize(BaseWidgetData _data)
    {
      // idCharacter must be non-null, because Equals is called on it below.
      base.Initialize(_data);

	  // Renames the button for this one character so other code can find it by the name
	  // GOLEM_TUTORIAL; a recycled widget gets its own name back for any other character.
	  if (_buttonName == null)
	  {
		  _buttonName = button.gameObject.name;
	  }
	  if (data.idCharacter.Equals("GOLEM_W"))
	  {
		  button.gameObject.name = "GOLEM_TUTORIAL";
	  }
	  else
	  {
		  button.gameObject.name = _buttonName;
	  }


      // Clearing first keeps a reused card from firing one handler for every past Initialize call.
      button.onClick.RemoveAllListeners();
      button.onClick.AddListener(OnClickWidget);
      Refresh();
    }
    void OnClickWidget()
    {
      if (AudioCollection._instance != null)
      {
        AudioCollection._instance.Play(ConfigAudio.click);
      }
      
     
      if (data.onClickCallback != null)
      {
        data.onClickCallback(data.idCharacter);
      }
    }

    public override void Refresh()
    {
      
      gridRightIcons.gameObject.SetActive(!data.blocked);     
      lockedRoot.SetActive(data.blocked);    
      starsParent.SetActive(!data.blocked);

      iconCharacter.sprite = data.iconChar;
      backGround.color = data.backgroundColor;
      levelLabel.text = data.levelLabel;
      nameLabel.text = data.name;
      // Shows owned over required fragments; for example, 3 and 10 give "3 / 10".
      fragmentsLabel.text = data.fragments + " / " + data.maxFragments;
      iconRole.sprite = data.iconRole;
      FillStars();
    }

    /// <summary>
    /// Uses the same rule as the title widget: the first nStars images show and the rest hide.
    /// </summary>
    void FillStars()
    {
      for (int i = 0; i < stars.Count; i++)
      {
        if (i < data.nStars)
        {
          stars[i].sprite = data.iconStar;
          stars[i].gameObject.SetActive(true);
        }
        else
        {
          stars[i].gameObject.SetActive(false);
        }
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
