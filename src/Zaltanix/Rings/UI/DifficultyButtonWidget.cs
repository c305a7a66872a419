/*
 * Maps one of three states onto a button and two marker objects; SetState sets all three each
 * call, so changing state needs no reset first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// A difficulty button of the chapter screen: locked, open, or the chosen one.
    /// </summary>
    public class DifficultyButtonWidget : MonoBehaviour
    {
        public enum DIFFICULTY_BUTTON_STATE
        {
            LOCKED,
            UNLOCKED,
            SELECTED
        }

        [SerializeField]
        private Button button;
        [SerializeField]
        private GameObject lockedIcon;
        [SerializeField]
        private GameObject selectedMark;

        public void SetState(DIFFICULTY_BUTTON_STATE _state)
        {
            // Only LOCKED disables the button and shows the lock; a SELECTED button stays
            // clickable.
            button.interactable = _state != DIFFICULTY_BUTTON_STATE.LOCKED;
            lockedIcon.SetActive(_state == DIFFICULTY_BUTTON_STATE.LOCKED);
            selectedMark.SetActive(_state == DIFFICULTY_BUTTON_STATE.SELECTED);
        }
    }
}
