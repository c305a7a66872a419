/*
 * Title block for a character that shows its name, subtitle, role and element icons and a row of
 * stars. Initialize refreshes right away, so the labels are filled even before Enable is called.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Zaltanix.Rings.UI
{
  public class CharTitleWidget : BaseWidget
  {

    public Image iconRole;
    public Image iconElement;
    public TMP_Text nameLabel;
    public TMP_Text subtitleLabel;
    public List<Image> stars;


    private CharTitleWidgetData data { get { return (CharTitleWidgetData)baseData; } set { baseData = value; } } 
  

    public override void Initialize(BaseWidgetData _data)
    {
      base.Initialize(_data);
      Refresh();
    }

    public override void Refresh()
    {
      nameLabel.text = data.name;
      subtitleLabel.text = data.subTitle;
      iconRole.sprite = data.iconRole;
      iconElement.sprite = data.iconElement;
      FillStars();           
    }

   
    /// <summary>
    /// Shows the first nStars images with the star sprite and hides the rest. With five star images
    /// and nStars 3, indices 0 to 2 show and 3 and 4 hide; a count above five shows them all.
    /// </summary>
    private void FillStars()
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

    public override void FreeResources()
    {
      base.FreeResources();
    }

    protected override void BlockingWidget()
    {
      
    }

    protected override void UnBlockingWidget()
    {
     
    }
  }
}
