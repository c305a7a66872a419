/*
 * Button widget that adds an optional background sprite on top of BaseButtonWidget's refresh;
 * blocking and unblocking do nothing extra here.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
  public class ButtonWidget : BaseButtonWidget
  {

    public Image background;

    private ButtonWidgetData data { get { return (ButtonWidgetData)baseData; } set { baseData = value; } } 


    public override void Refresh()
    {
      base.Refresh();

      // A null sprite leaves the image's current sprite in place.
      if (background != null && data.spriteBackground != null)
      {
        background.sprite = data.spriteBackground;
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
