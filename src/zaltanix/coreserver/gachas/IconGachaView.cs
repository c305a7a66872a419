/*
 * Shows an icon prize. Setup loads a sprite named after the prize, SetupValue writes the prize's
 * value into the text, and SetupHighlitght tints the image for highlighted prizes. When the view
 * is destroyed, Dispose unloads the icon through the same asset provider.
 */
using System;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Core.Game.AssetsProviders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace zaltanix.coreserver.gachas
{
    public class IconGachaView : GachaPrizeView
    {
        public Image imgHolder;
        protected Sprite icon;
        /// <summary>
        /// The default is fully transparent, so a highlighted prize hides its image unless the
        /// inspector sets another color.
        /// </summary>
        public Color highlightColor = Color.clear;
        public TextMeshProUGUI valueText;

        public override void Setup(IAssetProvider assetProvider, GachaPrizesModel model)
        {
            this.assetProvider = assetProvider;
            this.model = model;
            Show();
        }

        protected override void SetupHighlitght()
        {
            if (model.highlight)
            {
                imgHolder.color = highlightColor;
            }
        }

        protected override void Setup()
        {
            try
            {
                // The sprite name is ICON_ followed by the json text, so json "gold" looks up
                // ICON_gold.
                var resourceName = "ICON_" + model.json;
                var sprite = assetProvider.ProvideResourceByName<Sprite>(resourceName, false, CleanType.ON_EXIT_SCENE);
                // A missing sprite only logs a message and leaves the image with no sprite. The
                // fallback below runs only when an exception is thrown.
                if (sprite == null)
                {
                    Debug.Log("No se encuentra -->" + resourceName);
                }
                icon = sprite;
                imgHolder.sprite = icon;
            }
            catch (Exception Ex)
            {
                // The fallback loads the Resources object named goldIcon as a GameObject and takes
                // the sprite from its SpriteRenderer.
                icon = (Resources.Load("goldIcon") as GameObject).GetComponent<SpriteRenderer>().sprite;
                imgHolder.sprite = icon;
            }
        }

        protected override void SetupValue()
        {
            valueText.text = model.value.ToString();
        }

        private void OnDestroy()
        {
            Dispose();
        }

        public override void Dispose()
        {
            // If Setup never found a sprite, icon is null and the provider is not touched.
            // Otherwise the sprite is unloaded by its object name.
            if (icon != null)
                assetProvider.UnloadResource(icon.name);
        }
    }
}
