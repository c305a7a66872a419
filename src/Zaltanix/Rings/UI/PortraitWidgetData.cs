/*
 * Holds the values a portrait widget displays; the constructor copies each argument into its field
 * without checks.
 */
using zaltanix.corebase;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
    public class PortraitWidgetData : BaseWidgetData
    {




        public Sprite icon;
        public string name;
        public string clanName;
        public int level;
        /// <summary>
        /// Used as the experience bar's fill fraction.
        /// </summary>
        public float experience;
        public int elo;


        public PortraitWidgetData(Sprite _icon, string _name, string _clanName, int _level, float _experience, int _elo)
        {
            icon = _icon;
            name = _name;
            clanName = _clanName;
            level = _level;
            experience = _experience;
            elo = _elo;


        }
    }
}
