/*
 * Carries what a ResourceWidget shows and calls. The first constructor sets an amount with an
 * optional maximum and a plain click callback. The second sets an amount and a callback that
 * receives sFunction. The third sets only text and switches the widget to text mode.
 */
using zaltanix.corebase;
using System;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
    public class ResourceWidgetData : BaseWidgetData
    {
        public Sprite icon;
        public int amount;
        /// <summary>
        /// Zero means no "/max" suffix is shown.
        /// </summary>
        public int maxAmount;

        public string text;
        public bool isText;

        public Action onClickCallback;

        public string sFunction;
        public Action<string> onClickStringCallback;

        public ResourceWidgetData(Sprite _icon,int _amount, int _max = 0, Action _onClickCallback = null)
        {
            isText = false;
            icon = _icon;
            amount = _amount;
            maxAmount = _max;

            //No info for text
            text = string.Empty;

            onClickCallback = _onClickCallback;
            //No info for string callback
            onClickStringCallback = null;
            sFunction = null;
        }

        /// <summary>
        /// On click, the widget passes sFunction to _onClickStringCallback.
        /// </summary>
        public ResourceWidgetData(Sprite _icon, int _amount, string _sFunction, Action<string> _onClickStringCallback)
        {
            isText = false;
            icon = _icon;
            amount = _amount;
            maxAmount = 0;

            //No info for text
            text = string.Empty;

            //No info for simple callback
            onClickCallback = null;

            onClickStringCallback = _onClickStringCallback;
            sFunction = _sFunction;
        }

        /// <summary>
        /// Leaves both callbacks and sFunction at their null defaults, so a click calls nothing.
        /// </summary>
        public ResourceWidgetData(string _text)
        {
            isText = true;
            text = _text;

            icon = null;
            amount = 0;
            maxAmount = 0;

        }


    }
}
