/*
 * Data for ButtonWidget that adds a background sprite to the base button data. Its three
 * constructors take an int-keyed, string-keyed or argument-less click callback and pass text,
 * icon, function and callback to the base, with its last two arguments null.
 */
using System;
using UnityEngine;
namespace Zaltanix.Rings.UI
{

 
public class ButtonWidgetData : BaseButtonWidgetData
{
    

    /// <summary>
    /// A null value makes ButtonWidget.Refresh keep the background the prefab already shows.
    /// </summary>
    public Sprite spriteBackground; 

    /// <summary>
    /// Icon - Text - Function - Callback
    /// </summary>
    public ButtonWidgetData(Sprite _spriteBackground, Sprite _spriteIcon, string _text, int _function, Action<int> _clickCallback)
      : base(_text, _spriteIcon, _function, _clickCallback, null, null)
    {
     spriteBackground = _spriteBackground;
     // Set after the base constructor has run, so text ends as _text whatever the base stored.
     this.text = _text;
      
    }


    /// <summary>
    /// Icon - Text - Function - Callback
    /// </summary>
    public ButtonWidgetData(Sprite _spriteBackground, Sprite _spriteIcon, string _text, string _function, Action<string> _clickCallback)
      : base(_text, _spriteIcon, _function, _clickCallback, null, null)
    {
       spriteBackground = _spriteBackground;
      this.text = _text;
    }

    /// <summary>
    /// Icon - Text - Callback
    /// </summary>
    public ButtonWidgetData(Sprite _spriteBackground, Sprite _spriteIcon, string _text, Action _clickCallback)
      : base(_text, _spriteIcon, _clickCallback, null, null)
    {
      spriteBackground = _spriteBackground;
     
     
      this.text = _text;
    }

  
  }
}
