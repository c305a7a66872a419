/*
 * Plain data for LightCharacterWidget: the portrait sprite, colour, level, maximum level,
 * experience fraction and click callback, plus the formatted level line.
 */
using System;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// Light character widget data
    /// </summary>
    public class LightCharacterWidgetData : BaseWidgetData
    {
        public string idCharacter;

        public Sprite iconChar;

        public Color backgroundColor;

        public string name;

        public int level;
        public int maxLevel;

        /// <summary>
        /// Used directly as the scrollbar size, so it runs from 0 to 1.
        /// </summary>
        public float percentExp;

        public Action<string> onClickCallback;

        #region Constructors

        public LightCharacterWidgetData(string _idCharacter, Sprite _iconChar, Color _backgroundColor, string _name, int _level, int _maxLevel, float _percentExp, Action<string> _onClickCallback)
        {
            idCharacter = _idCharacter;
            iconChar = _iconChar;
            backgroundColor = _backgroundColor;
            name = _name;
            level = _level;
            maxLevel = _maxLevel;
            percentExp = _percentExp;
            onClickCallback = _onClickCallback;
        } 

        /// <summary>
        /// A negative level is shown as 0: level -1 with maxLevel 30 fills the pattern with 0 and
        /// 30.
        /// </summary>
        public string levelLabel => string.Format(LanguageWrapper.Get("BU_LIGHT_PORTRAIT_LEVEL"), level >= 0? level.ToString() :  "0", maxLevel.ToString() );
	    #endregion
	}
}
