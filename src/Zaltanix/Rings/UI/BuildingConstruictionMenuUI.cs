/*
 * Shows the building-construction UI element through UIManager on Initialize and hides it on
 * FreeResources; the accept button stays hidden until ShowAcceptButton is called.
 */
using DG.Tweening;
using UnityEngine;
using DoozyUI;

namespace Zaltanix.Rings.UI
{
    public class BuildingConstruictionMenuUI : BaseMenuUI
    {
        [SerializeField]
        private UIButton buttonAccept;
        [SerializeField] 
        private UIButton buttonCancel;
        
        public override void Initialize()
        {
            buttonAccept.gameObject.SetActive(false);
            // This element name must match the one hidden in FreeResources.
            UIManager.ShowUiElement("BuildingConstructionMenuUI");
        }

        public void ShowAcceptButton()
        {
            buttonAccept.gameObject.SetActive(true);
        }
        public void HideAcceptButton()
        {
            buttonAccept.gameObject.SetActive(false);
        }


        public override void FreeResources()
        {
            base.FreeResources();
            UIManager.HideUiElement("BuildingConstructionMenuUI");
        }

        protected override void BlockingMenu()
        {
        }

        protected override void UnBlockingMenu()
        {
        }
    }
}
