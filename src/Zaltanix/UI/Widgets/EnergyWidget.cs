using TMPro;
using UnityEngine;

namespace Zaltanix.UI.Widgets
{
    /// <summary>
    /// Shows the energy a level costs.
    /// </summary>
    public class EnergyWidget : MonoBehaviour
    {
        [SerializeField]
        private TextMeshProUGUI costLabel;

        public void Setup(int cost)
        {
            costLabel.text = cost.ToString();
        }
    }
}
