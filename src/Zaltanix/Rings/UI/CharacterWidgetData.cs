/*
 * Plain data for one CharacterWidget card. blocked selects the locked view, and onClickCallback
 * receives idCharacter when the card is clicked.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zaltanix.Rings.RingsCharacter;

namespace Zaltanix.Rings.UI
{
  public class CharacterWidgetData : BaseWidgetData
  {

   
    public string idCharacter;
    public Sprite iconChar;
    public Sprite iconRole;
    public Sprite iconStar;
    public Color backgroundColor;
    public string name;
    public int level;
    public int nStars;
    public int fragments;
    public int maxFragments;
    public bool blocked;
    public Action<string> onClickCallback;



    public CharacterWidgetData(  string _idCharacter, Sprite _iconChar, Sprite _iconRole , Sprite _iconStar , Color _backgroundColor , string _name, int _level, int _nStars, int _fragments, int _maxFragments, bool _blocked, Action<string> _onClickCallback)
    {
      idCharacter = _idCharacter;
      iconRole = _iconRole;
      iconChar = _iconChar;
      iconStar = _iconStar;
      backgroundColor = _backgroundColor;
      name = _name;
      level = _level;
      nStars = _nStars;
      fragments = _fragments;
      maxFragments = _maxFragments;
      blocked = _blocked;     
      onClickCallback = _onClickCallback;
    }

    /// <summary>
    /// Text for the level label. Negative levels show as "0", so level -1 gives "0" and level 7
    /// gives "7".
    /// </summary>
    public string levelLabel
    {
      get
      {
        if (level >= 0)
        {
          return level.ToString();
        }
        else
        {
          return "0";
        }
      }
    }
   

  }
}
