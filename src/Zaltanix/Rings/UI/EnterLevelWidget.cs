using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// A level's node on the chapter map, coloured by its state; a click selects it unless it is locked.
    /// </summary>
    public class EnterLevelWidget : MonoBehaviour
    {
        [SerializeField]
        private Button button;
        [SerializeField]
        private Image image;
        [SerializeField]
        private TextMeshProUGUI levelText;
        /// <summary>
        /// Which side of the map's path the node stands on.
        /// </summary>
        [SerializeField]
        private bool isLeft;

        private int index;
        private Action<int> onClick;

        /// <summary>
        /// A null _onClick leaves the level locked.
        /// </summary>
        public void Setup(int _index, Action<int> _onClick, Color _color)
        {
            index = _index;
            onClick = _onClick;
            image.color = _color;
            levelText.text = (_index + 1).ToString();
            button.interactable = _onClick != null;
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(OnButtonClick);
            gameObject.SetActive(true);
        }

        public bool IsLeft()
        {
            return isLeft;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void OnButtonClick()
        {
            if (onClick != null)
            {
                onClick(index);
            }
        }
    }
}
