using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.UI.Widgets
{
    /// <summary>
    /// The enemies of a level's waves: one clone of the portrait prefab per character, tinted with
    /// its wave's colour. Each Setup adds one wave after those already shown.
    /// </summary>
    public class PortraitsWidget : MonoBehaviour
    {
        [SerializeField]
        private Image portraitPrefab;

        public void Setup(ZoneLevelModel.WaveData wave, Color color, IAssetProvider assetProvider)
        {
            foreach (string character in wave.waveCharacters)
            {
                Image portrait = Instantiate(portraitPrefab, transform);
                portrait.sprite = assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconCharacter(character, ConfigResources.TYPE_ICON.HEXAGON), false);
                portrait.color = color;
                portrait.gameObject.SetActive(true);
            }
        }
    }
}
