/*
 * Shows one building as a line of its id, template id and level, and hands that building to the
 * callback when the button is clicked. SetData replaces the building and redraws the text at once.
 */
using System;
using EnhancedUI.EnhancedScroller;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using zaltanix.buildings;

namespace zaltanix.game.ui
{
    /// <summary>
    /// A scroller cell for one building; clicking it passes the building to the registered callback.
    /// </summary>
    public class BuildingCellView : MonoBehaviour, IEnhancedScrollerCellView
    {
        public Button button;
        public TMP_Text text;

        private Building _building;
        private Action<Building> _callback;

        public string cellIdentifier { get; set; }
        public int cellIndex { get; set; }
        public int dataIndex { get; set; }
        public bool active { get; set; }

        public void RefreshCellView()
        {
            // Reads _building directly, so this fails if called before SetData. For example, id
            // 12, template farm and level 3 show "12 (farm) level 3".
            text.text = _building.Id + " (" + _building.TemplateId + ") level " + _building.Level;
        }

        public void SetData(Building building)
        {
            _building = building;
            RefreshCellView();
        }

        public void SetCallback(Action<Building> callback)
        {
            _callback = callback;
        }

        public void OnButtonClick()
        {
            // With no callback registered, a click does nothing.
            if (_callback != null)
                _callback(_building);
        }
    }
}
