/*
 * Base class for button widgets. Initialize stores the data, wires the Unity Button's onClick to
 * ExecuteButtonClick and runs Refresh, which sets the label and the icon. Subclasses decide how
 * blocking looks through BlockingWidget and UnBlockingWidget, while BlockWidget and UnBlockWidget
 * keep the isBlocked flag. A click is dropped if it comes within secondsBtwnClicks of the previous
 * one. A blocked button sends blockText to blockCallback instead; otherwise the button plays a
 * sound and calls whichever callbacks the data holds.
 */
using System;
using Zaltanix.Core.Game.AssetsProviders;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
    public abstract class BaseButtonWidget : MonoBehaviour
    {
        protected BaseButtonWidgetData baseData;
        protected bool isBlocked;
        protected bool isActive;
        /// <summary>
        /// Time of the last click that passed the throttle, including clicks that hit a blocked
        /// button.
        /// </summary>
        protected DateTime lastClick;
        public Button button;
        public Image icon;
        public TMPro.TMP_Text textLabel;
        public bool usingKey;
        public string key;
        public string sheet;
        public string clickSound;
        
        [SerializeField] private DoozyUI.UIButton _uiElement;
        /// <summary>
        /// Fetched from the same GameObject on first use when the serialized field is empty, then
        /// kept in that field.
        /// </summary>
        public DoozyUI.UIButton uiElement
        {
            get
            {
                if (_uiElement == null)
                    _uiElement = GetComponent<DoozyUI.UIButton>();
                return _uiElement;
            }
        }

        /// <summary>
        /// Minimum gap between accepted clicks, in seconds.
        /// </summary>
        public float secondsBtwnClicks = .5f;

        public bool IsBlocked()
        {
            return isBlocked;
        }
        
        public virtual void Initialize(BaseButtonWidgetData _data)
        {
            baseData = _data;
            // Null data throws before ConfigureButton, so no listener is added for a widget
            // without data.
            if (baseData == null)
            {
                throw new Exception("Fallo al inicializar el BaseButtonWidget");
            }

            ConfigureButton();
            Refresh();
        }

        public virtual void Refresh()
        {
            if (textLabel != null)
            {
                // usingKey picks the localized text for key and sheet over the data's text.
                textLabel.text = usingKey ? LanguageWrapper.Get(key, sheet) : baseData.text;
            }
            // Without a sprite in the data, the icon keeps whatever sprite it had.
            if (icon != null && baseData.spriteIcon != null)
            {
                icon.sprite = baseData.spriteIcon;
            }
        }

        public void BlockWidget()
        {
            isBlocked = true;
            BlockingWidget();
        }

        public void UnBlockWidget()
        {
            isBlocked = false;
            UnBlockingWidget();
        }

        protected abstract void BlockingWidget();
        protected abstract void UnBlockingWidget();

        protected void ConfigureButton()
        {
            // MinValue lets the first click through; RemoveAllListeners clears every onClick
            // listener, including ones added elsewhere, so repeated Initialize leaves exactly one.
            lastClick = DateTime.MinValue;
            button.onClick.RemoveAllListeners();

            button.onClick.AddListener(()=> {ExecuteButtonClick();});
        }

        public virtual void Enable()
        {
            Refresh();
            Show();
        }

        public virtual void Disable()
        {
            Hide();
        }

        protected virtual void Show()
        {
            gameObject.SetActive(true);
            isActive = true;
        }

        protected virtual void Hide()
        {
            gameObject.SetActive(false);
            isActive = false;
        }

        protected void ExecuteButtonClick()
        {
            // With the default 0.5, clicks at t and t+0.3s run only the first; a click at t+0.6s
            // runs again.
            if (DateTime.Now.Subtract(lastClick).TotalSeconds < secondsBtwnClicks)
                return;
            
            // The time is recorded before the block check, so a click on a blocked button also
            // restarts the interval.
            lastClick = DateTime.Now;
            if (isBlocked)
            {
                if (baseData.blockCallback != null)
                {
                    baseData.blockCallback(baseData.blockText);
                }

                return;
            }

            // An empty clickSound falls back to the generic button sound, and no sound plays when
            // there is no AudioCollection instance.
            string sound = String.IsNullOrEmpty(clickSound) ? ConfigAudio.buttonGeneric : clickSound;
            if(AudioCollection._instance!=null)
                AudioCollection._instance.Play(sound);
			// Each constructor sets only one of the three callbacks, but any that are non-null are
			// called, in this order.
			if (baseData.clickCallback != null)
            {
                baseData.clickCallback(baseData.function);
            }
            if (baseData.sClickCallback != null)
            {
                baseData.sClickCallback(baseData.sFunction);
            }
            if (baseData.callback != null)
            {
                baseData.callback();
            }
        }
    }

    public class BaseButtonWidgetData : BaseWidgetData
    {
        public Action<int> clickCallback;
        public Sprite spriteIcon;
        public int function;
        public Action<string> sClickCallback;
        public string sFunction;
        public Action callback;
        public string text;
        public string blockText;
        public Action<string> blockCallback;

        /// <summary>
        /// Each constructor leaves the other two callbacks null, which decides which call
        /// ExecuteButtonClick makes.
        /// </summary>
        public BaseButtonWidgetData(string _text, Sprite _spriteIcon, int _function, Action<int> _clickCallback, string _blockText=null, Action<string> _blockCallback=null)
        {
            blockCallback = _blockCallback;
            text = _text;
            clickCallback = _clickCallback;
            sClickCallback = null;
            callback = null;
            function = _function;
            spriteIcon = _spriteIcon;
            blockText = _blockText;
        }

        public BaseButtonWidgetData(string _text, Sprite _spriteIcon, string _function, Action<string> _clickCallback, string _blockText=null, Action<string> _blockCallback=null)
        {
            blockCallback = _blockCallback;
            blockText = _blockText;
            text = _text;
            sClickCallback = _clickCallback;
            clickCallback = null;
            callback = null;
            sFunction = _function;
            spriteIcon = _spriteIcon;
        }

        public BaseButtonWidgetData(string _text, Sprite _spriteIcon, Action _clickCallback, string _blockText=null, Action<string> _blockCallback=null)
        {
            blockCallback = _blockCallback;
            blockText = _blockText;
            text = _text;
            sClickCallback = null;
            clickCallback = null;
            callback = _clickCallback;
            spriteIcon = _spriteIcon;
        }
    }
}
