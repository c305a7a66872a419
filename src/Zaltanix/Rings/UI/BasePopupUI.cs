/*
 * Marks a menu as a popup for BaseMenuUI navigation: IsPopup returns true, so opening it leaves
 * the previous menu showing; the remaining overrides call the base or do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using DG.Tweening;
using DoozyUI;
namespace Zaltanix.Rings.UI
{
    public class BasePopupUI : BaseMenuUI
    {
        public override void Initialize()
        {
            base.Initialize();
        }

        protected override void BlockingMenu()
        {
        }

        protected override void UnBlockingMenu()
        {
        }

        public override void FreeResources()
        {
          base.FreeResources();
        }

        public override bool IsPopup()
        {
            return true;
        }

    }
}
