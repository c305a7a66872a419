/*
 * Base for menus and popups that moves between screens by hiding and showing DoozyUI elements by
 * name. It records where to return in lastMenu and tells MenuProvider which menu or popup is
 * current. A target counts as a popup when IsPopup returns true, popupForced is set or isTutorial
 * is set. Leaving for a normal menu frees and hides the current one, while a popup opens over it.
 * Initialize wires the close button to GoBackMenu and registers InitializeAfterEnable to run when
 * the element's in-animation starts. Subclasses supply the block hooks and may extend Initialize
 * and FreeResources.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DG.Tweening;
using DoozyUI;

namespace Zaltanix.Rings.UI
{
	public abstract class BaseMenuUI : MonoBehaviour
	{
        public bool popupForced; //estado del popup, forzar como grafico original. Esto evita que un popup se comporte como tal cuando no deberia.
        /// <summary>
        /// Set on the opened menu by GoNextMenu unless the opener is a tutorial; GoBackMenu returns
        /// here, or to GameMenuUI when it is null.
        /// </summary>
        public BaseMenuUI lastMenu;
        public DoozyUI.UIElement uiElement;
        public Button closeButton;

        protected bool isBlocked = false;
        public bool isTutorial = false;
        public bool hideCity = false;
        private bool subscribedToUIElement = false;
        private bool inAnimation = false;
        private UnityEngine.Events.UnityAction inStart;
        private UnityEngine.Events.UnityAction outStart;
        private UnityEngine.Events.UnityAction inFinish;
        private UnityEngine.Events.UnityAction outFinish;

        /// <summary>
        /// isBlocked is stored for subclasses, and each call runs the matching abstract hook.
        /// </summary>
        public void BlockMenu()
        {
            isBlocked = true;
            BlockingMenu();
        }

        public void UnBlockMenu()
        {
            isBlocked = false;
            UnBlockingMenu();
        }

        protected abstract void BlockingMenu();
        protected abstract void UnBlockingMenu();

        public virtual void Initialize()
        {
            if (closeButton != null)
            {
                // Clearing the code-added listeners first keeps repeated Initialize calls from
                // stacking GoBackMenu handlers.
                closeButton.onClick.RemoveAllListeners();
                closeButton.onClick.AddListener(GoBackMenu);
            }
            
            // Only the in-animation start callback is passed, so InitializeAfterEnable runs once
            // the element starts showing.
            SubscribeUIElementAnimations(InitializeAfterEnable, null, null, null);
        }

        public virtual void FreeResources()
        {
            if (closeButton != null)
            {
                closeButton.onClick.RemoveAllListeners();
            }
        }

        public virtual void GoNextMenu(BaseMenuUI _nextMenu, bool _forcePopup = false, bool allowHideCity = true)
        {
            // The flag is written on the target even when it is false, so a forced state left from
            // an earlier opening is cleared.
            _nextMenu.popupForced = _forcePopup;
            bool popup = _nextMenu.IsPopup() || _nextMenu.popupForced || _nextMenu.isTutorial;

            //sound
            if (AudioCollection._instance != null)
            {
                AudioCollection._instance.Play( popup ? ConfigAudio.close_popup : ConfigAudio.buttonBack);
            }

            //animations
            if(allowHideCity)
            {
                ShowHideCity(_nextMenu);
            }
            
            // Leaving a normal menu frees and hides this one; a popup leaves it visible underneath
            // with its resources kept.
            if(!popup)
            {
                FreeResources();
                DoozyUI.UIManager.HideUiElement(uiElement.elementName);
            }
            
            // Initialize runs before ShowUiElement, so the in-animation listener is in place when
            // the element is shown.
            _nextMenu.Initialize();
            if(!isTutorial) {_nextMenu.lastMenu = this;}
            DoozyUI.UIManager.ShowUiElement(_nextMenu.uiElement.elementName);


            //set current card if showing menus and cards at the same time
            if (popup && !_forcePopup)
            {
                BasePopupUI nextPopup = _nextMenu as BasePopupUI;
                if (nextPopup != null)
                {
                    MenuProvider.SetCurrentPopup(nextPopup);
                }
            } else {
                MenuProvider.SetCurrentMenu(_nextMenu);
            }

        }

        public virtual void GoBackMenu()
        {
            // Whether this menu closes as a popup decides the sound and whether the previous menu
            // is shown again.
            bool popup = IsPopup() || popupForced || isTutorial;

            //audio
            if (AudioCollection._instance != null)
            {
                AudioCollection._instance.Play(popup ? ConfigAudio.close_popup : ConfigAudio.buttonBack);
            }

            // Frees unless the menu is a popup, is not forced and is a tutorial; for a plain
            // BasePopupUI the !isTutorial term is true, so it frees.
            if (!IsPopup() || popupForced || !isTutorial)
            {
                FreeResources();
            }


            //go back if can
            if (lastMenu != null)
            {
                ShowHideCity(lastMenu);

                //HIDE ACTUAL
                DoozyUI.UIManager.HideUiElement(uiElement.elementName);
                //SHOW BACKWORD
                if (!popup)
                {
                    lastMenu.Initialize();
                    DoozyUI.UIManager.ShowUiElement(lastMenu.uiElement.elementName);
                }
                //SET CORRECT CARD.
                if (popup && !isTutorial)
                {
                    BasePopupUI lastPopup = lastMenu as BasePopupUI;
                    if (lastPopup != null)
                    {
                        MenuProvider.SetCurrentPopup(lastPopup);
                    }
                }
                else
                {
                    MenuProvider.SetCurrentMenu(lastMenu);
                }

                // Reset so that the next opening without forcing follows this menu's own IsPopup.
                popupForced = false;
            }
            else//go to main if has not back option
            {
                // With no lastMenu, the game menu is shown and made current without Initialize.
                GameMenuUI menu = MenuProvider.GetMenu<GameMenuUI>(TYPE_MENU.GameMenuUI);
                if (menu != null)
                {
                    DoozyUI.UIManager.ShowUiElement(menu.uiElement.elementName);
                    //don't need init because is the game menu
                    MenuProvider.SetCurrentMenu(menu);
                }
            }
        }

        public void ShowHideCity(BaseMenuUI _nextMenu)
        {
            GameMenuUI gameMenu = MenuProvider.GetMenu<GameMenuUI>(TYPE_MENU.GameMenuUI);
            // The city is active exactly when the target menu's hideCity is false; GameMenuUI has
            // to be registered in MenuProvider.
            if (_nextMenu.hideCity)
            {
                gameMenu.city.SetActive(false);
            }
            else
            {
                gameMenu.city.SetActive(true);
            }
        }

        public void LoadingOn()
        {
            GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.LoadingPopupUI));
        }

        public void LoadingOff()
        {
            // Calls GoBackMenu on the loading menu itself, so it returns to whichever menu
            // LoadingOn opened it from.
            MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.LoadingPopupUI).GoBackMenu();
        }

        /// <summary>
        /// Hides and frees the menu without changing lastMenu, the city or MenuProvider's current
        /// menu.
        /// </summary>
        public void Hide()
        {
            DoozyUI.UIManager.HideUiElement(uiElement.elementName);
            
            FreeResources();
        }
        
        /// <summary>
        /// Called as the in-animation start listener; subclasses put work here that needs the
        /// element to be showing.
        /// </summary>
        protected virtual void InitializeAfterEnable()
        {
            //hook for do some stuff after
            UnSubscribeUIElementAnimations();
        }

        /// <summary>
        /// Only the first call registers, and later calls keep that first set until
        /// subscribedToUIElement is cleared. Each non-null callback also turns on its DoozyUI event
        /// flag alongside its listener.
        /// </summary>
        protected void SubscribeUIElementAnimations(UnityEngine.Events.UnityAction _inStart, UnityEngine.Events.UnityAction _outStart,
                                                   UnityEngine.Events.UnityAction _inFinish, UnityEngine.Events.UnityAction _outFinish)
        {
            if (!subscribedToUIElement)
            {
                inStart = _inStart;
                outStart = _outStart;
                inFinish = _inFinish;
                outFinish = _outFinish;

                if (inStart != null)
                {
                    uiElement.useInAnimationsStartEvents = true;
                    uiElement.onInAnimationsStart.AddListener(inStart);
                }
                if (outStart != null)
                {
                    uiElement.useOutAnimationsStartEvents = true;
                    uiElement.onOutAnimationsStart.AddListener(outStart);
                }
                if (inFinish != null)
                {
                    uiElement.useInAnimationsFinishEvents = true;
                    uiElement.onInAnimationsFinish.AddListener(inFinish);
                }
                if (outFinish != null)
                {
                    uiElement.useOutAnimationsFinishEvents = true;
                    uiElement.onOutAnimationsFinish.AddListener(outFinish);
                }
                subscribedToUIElement = true;
            }
        }

        protected void UnSubscribeUIElementAnimations()
        {
            if (!subscribedToUIElement)
            {
                if (inStart != null)
                {
                    uiElement.useInAnimationsStartEvents = false;
                    uiElement.onInAnimationsStart.RemoveListener(inStart);
                }
                if (outStart != null)
                {
                    uiElement.useOutAnimationsStartEvents = false;
                    uiElement.onOutAnimationsStart.RemoveListener(outStart);
                }
                if (inFinish != null)
                {
                    uiElement.useInAnimationsFinishEvents = false;
                    uiElement.onInAnimationsFinish.RemoveListener(inFinish);
                }
                if (outFinish != null)
                {
                    uiElement.useOutAnimationsFinishEvents = false;
                    uiElement.onOutAnimationsFinish.RemoveListener(outFinish);
                }

                inStart = null;
                outStart = null;
                inFinish = null;
                outFinish = null;
                subscribedToUIElement = false;
            }
        }

        /// <summary>
        /// Defaults to false; BasePopupUI returns true.
        /// </summary>
        public virtual bool IsPopup()
        {
            return false;
        }

        public virtual bool IsPopupForced()
        {
            return popupForced;
        }

    }   
}
