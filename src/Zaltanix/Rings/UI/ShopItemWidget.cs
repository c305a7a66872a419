/*
 * Displays one shop entry from a ShopItemWidgetData. Initialize only connects the button. Refresh
 * fills the shared parts (title, amount, background and big icon) from the data's derived
 * properties, then passes control to one method per section. That method shows or hides the icon
 * and loads the nested ResourceWidget with a price or cost. A click goes back through one of the
 * data's two callbacks, chosen by section.
 */
using zaltanix.inapp;
using Zaltanix.Core.Game.AssetsProviders;
using DG.Tweening;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// One shop entry; Refresh fills it per section: in-app, in-game goods, building or merchant
    /// offer.
    /// </summary>
    public class ShopItemWidget : BaseWidget
    {
        public TextMeshProUGUI titleLabel;
        public TextMeshProUGUI subtitleLabel;

        /// <summary>
        /// Shows the price or cost. Each section method sets it up again with new
        /// ResourceWidgetData, which also restores its normal colours. Blocked sections then grey
        /// it out.
        /// </summary>
        public ResourceWidget resourceWidget;

        public Image background;
        public Image lockedBackground;
        public Button button;

        public TextMeshProUGUI iconLabel;
        public Image icon;

        public GameObject lockedGO;


        /// <summary>
        /// A typed view of baseData. The cast throws if the widget was given another kind of data.
        /// </summary>
        ShopItemWidgetData data
        {
            get { return (ShopItemWidgetData)baseData; }
            set { baseData = value; }
        }
        public override void Initialize(BaseWidgetData _data)
        {

            base.Initialize(_data);

            if (button != null)
            {
                // Listeners are cleared first so that setting the widget up again does not make
                // one click fire the callback more than once.
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(OnClickWidget);
            }
        }


        public override void FreeResources()
        {
            base.FreeResources();
            // Removes the click handler so that a freed widget stops calling the callbacks of the
            // data it last showed.
            button.onClick.RemoveAllListeners();

        }
        public override void Refresh()
        {

            titleLabel.text = data.TitleLocalized;
            // Amount is empty for buildings, so for them the subtitle stays blank.
            subtitleLabel.text = data.Amount;

            background.sprite = data.BackgroundSprite;


            // Colours and locked overlay are reset first, since the section methods only grey them
            // out when blocked.
            background.color = titleLabel.color = icon.color = ConfigUI.activeColor;
            lockedGO.SetActive(false);
            // BigIconSprite is null for in-app entries, which still show the icon object.
            icon.sprite = data.BigIconSprite;
            iconLabel.text = data.Amount;
            // A section with no case here keeps the reset colours and leaves resourceWidget as it
            // was.
            switch (data.typeSection)
            {
                case ShopSectionWidgetData.SHOP_SECTION.INAPPS:
                    RefreshInapp();
                    break;
                case ShopSectionWidgetData.SHOP_SECTION.INGAMES:
                    RefreshIngame();
                    break;
                case ShopSectionWidgetData.SHOP_SECTION.BUILDINGS:
                    RefreshBuildings();
                    break;
                case ShopSectionWidgetData.SHOP_SECTION.MERCHANTS:
                    RefreshMerchants();
                    break;
            }

        }

        void OnClickWidget()
        {


            // Merchant entries pass their whole holder; the other sections pass only the Id.
            if (data.typeSection == ShopSectionWidgetData.SHOP_SECTION.MERCHANTS)
            {
                if (data.merchantClickCallback != null) { data.merchantClickCallback(data.merchantHolder); }

            }
            else
            {
                if (data.clickCallback != null) { data.clickCallback(data.Id); }
            }
        }

        void RefreshMerchants()
        {
            icon.gameObject.SetActive(true);
            // Charges in the merchant's resource, with that resource's default icon. For example,
            // a price of 1500 is shown as "1.500".
            resourceWidget.Initialize(new ResourceWidgetData(WidgetHelpers.GetDefaultIcon(data.merchantHolder.resource, data.assetProvider), data.merchantHolder.price));

            
            if (data.isBlocked)
            {
                // Blocked merchant offers show the locked overlay and grey out the background,
                // title, icon and price alike.
                lockedGO.SetActive(true);
                background.color = titleLabel.color = icon.color = ConfigUI.deactiveColor;
                resourceWidget.ShowAsDisabled();
            }
            else
            {
                resourceWidget.ShowAsEnabled();
            }

        }

        void RefreshBuildings()
        {
            // Building entries hide the big icon and show only the background and cost.
            icon.gameObject.SetActive(false);
            //Tutorial mafias yes!
            if (data.buildingModel.id.Equals("ARENA"))
            {
                // The background object is renamed only for these two building ids.
                background.gameObject.name = "TUTORIAL_ARENA";
            }
            if (data.buildingModel.id.Equals("INVOCATION"))
            {
                background.gameObject.name = "TUTORIAL_INVOCATION";
            }

            // A first cost of zero shows the localized free label instead of an icon and price.
            if (data.buildingModel.build_cost_1[0] == 0)
            {
                resourceWidget.Initialize(new ResourceWidgetData(LanguageWrapper.Get("BU_SHOP_FREE", LanguageSheetType.BUILDER)));
            }
            else
            {
                string texto = data.buildingModel.build_cost_1[0].ToString();
                resourceWidget.Initialize(new ResourceWidgetData(WidgetHelpers.GetDefaultIcon(data.buildingModel.build_resource_1[0], data.assetProvider), data.buildingModel.build_cost_1[0]));
            }


            if (data.isBlocked)
            {
                // Same locked look as for merchant offers. Only buildings and merchants check
                // isBlocked.
                lockedGO.SetActive(true);
                background.color = titleLabel.color = icon.color = ConfigUI.deactiveColor;
                resourceWidget.ShowAsDisabled();
            }
            else
            {
                resourceWidget.ShowAsEnabled();
            }

        }

        void RefreshInapp()
        {
            icon.gameObject.SetActive(true);
            // Ends up as a text-only label, so the ResourceWidget shows no icon and does no number
            // formatting.
            string textPrice = "";

            // The store price is used only once native in-apps are loaded and know this sku;
            // otherwise the pseudoprice is shown with a dollar sign.
            if (data.nativeInAppSystem.areNativeInAppsLoaded && data.nativeInAppSystem.nativeInApps.ContainsKey(data.inappModel.sku))
            {
                NativeInApp nInapp = data.nativeInAppSystem.nativeInApps[data.inappModel.sku];

                // With no currency symbol, the store's own price string is shown as given.
                if (String.IsNullOrEmpty(nInapp.currencySymbol))
                {
                    textPrice = nInapp.price;
                }
                else
                {
                    textPrice = nInapp.currencySymbol + " " + nInapp.priceValue.ToString();
                }
            }
            else
            {
                textPrice = "$ " + data.inappModel.pseudoprice.ToString();
            }
            resourceWidget.Initialize(new ResourceWidgetData(textPrice));
        }

        void RefreshIngame()
        {
            icon.gameObject.SetActive(true);
            string textAmount = data.ingameModel.amount.ToString();
            // The in-game amount is shown as the cost, with the default icon of the model's
            // resource.
            resourceWidget.Initialize(new ResourceWidgetData(WidgetHelpers.GetDefaultIcon(data.ingameModel.resource, data.assetProvider), data.ingameModel.amount));

        }

        /// <summary>
        /// These blocking hooks do nothing here; the locked look comes from isBlocked during
        /// Refresh.
        /// </summary>
        protected override void BlockingWidget()
        {

        }
        protected override void UnBlockingWidget()
        {

        }
    }
}
