using TMPro;
using UnityEngine;
using zaltanix.corebase;

namespace zaltanix.game.ui
{
    /// <summary>
    /// Lists one inventory's slots, a line per slot with the item's template id and quantity.
    /// </summary>
    public class InventoryWidget : MonoBehaviour
    {
        public TMP_Text text;

        private Inventory _inventory;

        public void SetInventory(Inventory inventory)
        {
            _inventory = inventory;
        }

        /// <summary>
        /// Shows the widget with the inventory's contents as they are now.
        /// </summary>
        public void Enable()
        {
            string content = _inventory.TemplateId + " (" + _inventory.Id + ")";
            for (int i = 0; i < _inventory.Size; i++)
            {
                Item item = _inventory.GetItemBySlotPosition(i);
                content += "\n" + i + ": " + (item != null ? item.TemplateId + " x" + item.Quantity : "-");
            }
            text.text = content;
            gameObject.SetActive(true);
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
