/*
 * Tutorial popup with a title, body text and an animated arrow. Init fills both texts and starts
 * the arrow tween, while SetText later replaces only the body.
 */
using UnityEngine;
using TMPro;

namespace Zaltanix.Rings.UI.Tutorial
{
    public class TutorialPopupController : BasePopupUI
    {
        [SerializeField]
		private TextMeshProUGUI titleLabel;
        [SerializeField]
        private TextMeshProUGUI text;
        public Animate arrow;
        
        public void Init(string title, string text)
        {
            titleLabel.text = title;
            this.text.text = text;
            arrow.StartTween();
        }

        /// <summary>
        /// The blocking hooks do nothing for this popup.
        /// </summary>
        protected override void BlockingMenu()
        {
        }

        protected override void UnBlockingMenu()
        {
        }

        internal void SetText(string newText)
        {
            text.text = newText;
        }
    }
}
