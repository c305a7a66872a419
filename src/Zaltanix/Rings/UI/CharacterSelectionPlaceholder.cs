/*
 * Binds a 3D button to a character id. Setup stores the id and a callback, and each click passes
 * the id to the callback until FreeResources clears both.
 */
using System;
using Zaltanix.Rings.UI;
using UnityEngine;
using zaltanix.kernel;
using zaltanix.corebase;
using Zenject;
using DoozyUI;

namespace Zaltanix.Rings.UI
{
    public class CharacterSelectionPlaceholder : MonoBehaviour
    {
        [SerializeField]
        private Button3D button3d;
        private string characterId;
        private Action<string> onClickCallback;

        public void Setup(string characterId, Action<string> onClickCallback)
        {
            this.characterId = characterId;
            this.onClickCallback = onClickCallback;
            // Plain assignment rather than +=, so calling Setup again replaces the click handler
            // instead of stacking a second one.
            button3d.OnClickEvent = OnClick;
        }

        public void FreeResources()
        {
            characterId = string.Empty;
            onClickCallback = null;
        }

        private void OnClick()
        {
            if (!string.IsNullOrEmpty(characterId) && onClickCallback != null)
            {
                onClickCallback(characterId);
            }
        }
    }
}
