/*
 * Shows a character's hexagon icon loaded through an asset provider, optionally with a ranking
 * label, and tints the icon with an enabled or disabled color. Init stores the provider and loads
 * the sprite. Dispose, which also runs on destroy, unloads by the name Init gave the image, so
 * nothing is released unless Init ran first.
 */
using System;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Rings.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
    public class AvatarWidget : MonoBehaviour, IDisposable
    {
        [SerializeField]
        private Image AvatarIcon;
        [SerializeField]
        private TextMeshProUGUI rankingPosition;
        [SerializeField]
        private Color disabledColor;
        [SerializeField]
        private Color enabledColor;
        private IAssetProvider assetProvider;
        public void Init(IAssetProvider assetProvider, string avatarName)
        {
            this.assetProvider = assetProvider;
            AvatarIcon.sprite = assetProvider.ProvideResourceByName<Sprite>(ConfigResources.GetIconCharacter(avatarName, ConfigResources.TYPE_ICON.HEXAGON));
            // The image is renamed to the avatar name because Dispose later unloads by that name;
            // the icon path passed to the provider is not stored.
            AvatarIcon.name = avatarName;
            if (rankingPosition != null)
            {
                // The ranking label stays hidden until SetRanking is called; cards without a label
                // skip both steps.
                rankingPosition.gameObject.SetActive(false);
            }
            SetEnabled();
        }

        public void SetRanking(int rankingScore)
        {
            if (rankingPosition != null)
            {
                rankingPosition.gameObject.SetActive(true);
                // A score of 3 shows as "#3".
                rankingPosition.text = "#" + rankingScore;
            }
        }

        public void SetEnabled()
        {
            AvatarIcon.color = enabledColor;
        }

        public void SetDisabled()
        {
            AvatarIcon.color = disabledColor;
        }

        private void OnDestroy()
        {
            Dispose();
        }

        public void Dispose()
        {
            // The provider is null when Init never ran, so destroying an unconfigured widget
            // unloads nothing.
            if(assetProvider != null)
            {
                assetProvider.UnloadResource(AvatarIcon.name);
            }
        }
    }
}
