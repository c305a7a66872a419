/*
 * Plain data for CharTitleWidget. The constructor takes the element icon before the role icon, and
 * nStars is the number of star images the widget turns on.
 */
using UnityEngine;
namespace Zaltanix.Rings.UI
{
  public class CharTitleWidgetData : BaseWidgetData
  {
   
    public string idCharacter;
    public Sprite iconElement;
    public Sprite iconRole;
    public Sprite iconStar;
    public string name; 
    public string subTitle; 
    public int nStars;

    public CharTitleWidgetData( string _idCharacter, Sprite _iconElement, Sprite _iconRole, Sprite _iconStar, string _name, string _sibtitle, int _nStars)
    {
      idCharacter = _idCharacter;
      iconRole = _iconRole;
      iconElement = _iconElement;
      iconStar = _iconStar;
      name = _name;
      subTitle = _sibtitle;
      nStars = _nStars;
    }
  }
}
