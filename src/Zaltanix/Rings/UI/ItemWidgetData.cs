/*
 * Holds the data for item slots. MaterialAmount pairs a material with the amount owned and the
 * amount needed. ItemWidgetData extends the coloured button data with an item id, icons, and a
 * quantity that is either free text or an owned/total pair. Constructors taking a string quantity
 * keep the text, while those taking two ints switch to the numeric form, which ItemWidget also
 * colours.
 */
using System;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// One material requirement: the amount owned set against the amount needed, with its icon and
    /// rarity icon.
    /// </summary>
    public class MaterialAmount
    {
        /// <summary>
        /// For 3 owned and 5 needed this gives 3 / 5.
        /// </summary>
        private string amountString => myAmount + " / " + totalAmount;
        public string materialID;
        public int totalAmount;
        public int myAmount;
        public bool canCraft;
        public Sprite sprite;
        public Sprite rareSprite;

        public MaterialAmount(string _matID, int _totalAmount, int _myAmount, bool _canCraft, Sprite _sprite, Sprite _rareSprite)
        {
            sprite = _sprite;
            totalAmount = _totalAmount;
            myAmount = _myAmount;
            materialID = _matID;
            canCraft = _canCraft;
            rareSprite = _rareSprite;
        }

        public string GetQuantityString()
        {
            return amountString;
        }

        public Color GetQuantityColor()
        {
            // Meeting the requirement exactly already counts: 5 of 5 is green, 4 of 5 is red.
            if (myAmount >= totalAmount)
            {
                return Color.green;
            }

            return Color.red;
        }
    }

    public class ItemWidgetData : ActiveColorButtonWidgetData
    {
        public string itemID;
        public bool showMore;
        public Sprite spriteItemIcon;
        public Sprite spriteRareIcon;
        /// <summary>
        /// Free text shown when isQuantityString is set; the numeric constructors never assign it.
        /// </summary>
        private string quantityText;
        private int myQuantity;
        private int totalQuantity;
        /// <summary>
        /// Set by every constructor, true for the text-quantity overloads and false for the two-int
        /// ones; it also decides UseQuantityColor.
        /// </summary>
        private bool isQuantityString;

        /// <summary>
        /// Text quantity with an int function and click callback, and no rare icon.
        /// </summary>
        public ItemWidgetData(string _itemID,
        string _nameText,
        string _quantityText,
        bool _showMore,
        bool _isActive,
        Color _activeColor,
        Color _desactiveColor,
        int _function,
            Sprite _spriteIcon, Action<int> _clickCallback)
            : base(_isActive, _activeColor, _desactiveColor, _nameText, _function, _spriteIcon, _clickCallback)
        {
            spriteRareIcon = null;
            isQuantityString = true;
            itemID = _itemID;
            showMore = _showMore;
            quantityText = _quantityText;
        }

        /// <summary>
        /// Text quantity with a rare icon and the string-based function and callback.
        /// </summary>
        public ItemWidgetData(string _itemID,
string _nameText,
string _quantityText,
bool _showMore,
bool _isActive,
Color _activeColor,
Color _desactiveColor,
            string _function,
            Sprite _spriteIcon,
            Sprite _spriteRareIcon,
            Action<string> _clickCallback)
            : base(_isActive, _activeColor, _desactiveColor, _nameText, _function, _spriteIcon, _clickCallback)
        {
            spriteRareIcon = _spriteRareIcon;
            isQuantityString = true;
            itemID = _itemID;
            showMore = _showMore;
            quantityText = _quantityText;
        }

        /// <summary>
        /// Numeric quantity with an int function, and no rare icon.
        /// </summary>
        public ItemWidgetData(string _itemID,
        string _nameText,
        int _myQuantity,
        int _totalQuantity,
        bool _showMore,
        bool _isActive,
        Color _activeColor,
        Color _desactiveColor,
        int _function,
            Sprite _spriteIcon, Action<int> _clickCallback)
            : base(_isActive, _activeColor, _desactiveColor, _nameText, _function, _spriteIcon, _clickCallback)
        {
            spriteRareIcon = null;
            isQuantityString = false;
            itemID = _itemID;
            showMore = _showMore;
            this.myQuantity = _myQuantity;
            this.totalQuantity = _totalQuantity;
        }

        /// <summary>
        /// Numeric quantity with a rare icon and an int function; the 0 passed by
        /// CraftAreaSkillInfoWidget selects this overload.
        /// </summary>
        public ItemWidgetData(string _itemID,
string _nameText,
int _myQuantity,
int _totalQuantity,
bool _showMore,
bool _isActive,
Color _activeColor,
Color _desactiveColor,
int _function,
Sprite _spriteIcon,
Sprite _spriteRareIcon,
 Action<int> _clickCallback)
            : base(_isActive, _activeColor, _desactiveColor, _nameText, _function, _spriteIcon, _clickCallback)
        {
            this.spriteRareIcon = _spriteRareIcon;
            isQuantityString = false;
            itemID = _itemID;
            showMore = _showMore;
            this.myQuantity = _myQuantity;
            this.totalQuantity = _totalQuantity;
        }

        /// <summary>
        /// Numeric quantity with a rare icon and the string-based function and callback.
        /// </summary>
        public ItemWidgetData(string _itemID,
string _nameText,
int _myQuantity,
int _totalQuantity,
bool _showMore,
bool _isActive,
Color _activeColor,
Color _desactiveColor,
string _function,
Sprite _spriteIcon,
Sprite _spriteRareIcon,
 Action<string> _clickCallback)
            : base(_isActive, _activeColor, _desactiveColor, _nameText, _function, _spriteIcon, _clickCallback)
        {
            spriteRareIcon = _spriteRareIcon;
            isQuantityString = false;
            itemID = _itemID;
            showMore = _showMore;
            this.myQuantity = _myQuantity;
            this.totalQuantity = _totalQuantity;
        }

        public string GetQuantityString()
        {
            // The text overloads never set the counts, so their fallback here is 0 / 0.
            string amountString = myQuantity + " / " + totalQuantity;
            if (isQuantityString)
            {
                // Text wins when present; null or empty text falls back to the counts.
                return string.IsNullOrEmpty(quantityText) ? amountString : quantityText;
            }
            return amountString;
        }

        public Color GetQuantityColor()
        {
            // Green once the owned count reaches the total, so 0 / 0 is also green.
            if (myQuantity >= totalQuantity)
            {
                return Color.green;
            }
            return Color.red;
        }

        public bool UseQuantityColor => !isQuantityString;
    }
}
