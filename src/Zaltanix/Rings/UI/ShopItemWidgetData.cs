/*
 * Describes one shop entry for ShopItemWidget. There is one constructor per shop section; each
 * sets typeSection and the model for that section. Id, TitleLocalized, Amount, BackgroundSprite
 * and BigIconSprite branch on typeSection and read only that section's model, so they depend on
 * the matching constructor having filled it. The in-app, in-game and building constructors take a
 * callback that receives the string Id. The merchant constructor takes one that receives the whole
 * MerchantItemHolder. The asset provider and the native in-app system are stored for every
 * section.
 */
using zaltanix.buildings;
using zaltanix.corebase;
using zaltanix.inapp;
using Zaltanix.Core.Game.AssetsProviders;
using System;
using UnityEngine;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// Data for one shop entry; typeSection decides which model field is set, and the others are
    /// null.
    /// </summary>
    public class ShopItemWidgetData : BaseWidgetData
    {
        public InGameStaticModel ingameModel;
        public BuildingStaticModel buildingModel;
        public MerchantItemHolder merchantHolder;
        /// <summary>
        /// Only the in-app refresh reads this, to find the store price for the sku. The other
        /// sections just carry it along.
        /// </summary>
        public INativeInAppSystem nativeInAppSystem;
        /// <summary>
        /// Used for every sprite lookup: background, big icon and resource icons.
        /// </summary>
        public IAssetProvider assetProvider;
        public ShopSectionWidgetData.SHOP_SECTION typeSection;
        public InAppStaticModel inappModel;
        /// <summary>
        /// Called with Id on click. The merchant constructor sets it to null and uses
        /// merchantClickCallback instead.
        /// </summary>
        public Action<string> clickCallback;
        public Action<MerchantItemHolder> merchantClickCallback;
        /// <summary>
        /// Only building and merchant entries show a locked state from this flag.
        /// </summary>
        public bool isBlocked;

        /// <summary>
        /// In-app entries are never blocked.
        /// </summary>
        public ShopItemWidgetData(InAppStaticModel _inappModel, INativeInAppSystem _nativeInAppSystem, IAssetProvider _assetProvider, Action<string> _clickCallback)
        {
            isBlocked = false;
            typeSection = ShopSectionWidgetData.SHOP_SECTION.INAPPS;
            inappModel = _inappModel;

            ingameModel = null;
            buildingModel = null;
            merchantHolder = null;
            clickCallback = _clickCallback;
            assetProvider = _assetProvider;
            nativeInAppSystem = _nativeInAppSystem;
        }


        public ShopItemWidgetData(InGameStaticModel _ingameModel, INativeInAppSystem _nativeInAppSystem, IAssetProvider _assetProvider, Action<string> _clickCallback)
        {
            isBlocked = false;
            typeSection = ShopSectionWidgetData.SHOP_SECTION.INGAMES;
            ingameModel = _ingameModel;

            inappModel = null;
            buildingModel = null;
            merchantHolder = null;
            clickCallback = _clickCallback;
            assetProvider = _assetProvider;
            nativeInAppSystem = _nativeInAppSystem;
            merchantClickCallback = null;
        }

        /// <summary>
        /// The only constructor that takes the blocked state as its own argument.
        /// </summary>
        public ShopItemWidgetData(bool _isBlocked, BuildingStaticModel _buildingModel, INativeInAppSystem _nativeInAppSystem, IAssetProvider _assetProvider, Action<string> _clickCallback)
        {
            isBlocked = _isBlocked;
            typeSection = ShopSectionWidgetData.SHOP_SECTION.BUILDINGS;
            ingameModel = null;
            inappModel = null;
            merchantHolder = null;
            buildingModel = _buildingModel;

            clickCallback = _clickCallback;
            assetProvider = _assetProvider;
            nativeInAppSystem = _nativeInAppSystem;
            merchantClickCallback = null;
        }

        /// <summary>
        /// The holder must not be null, since its isBlocked is read at once.
        /// </summary>
        public ShopItemWidgetData(MerchantItemHolder _merchantModel, INativeInAppSystem _nativeInAppSystem, IAssetProvider _assetProvider, Action<MerchantItemHolder> _merchantClickCallback)
        {
            // The blocked state comes from the merchant holder itself, not from a separate
            // argument.
            isBlocked = _merchantModel.isBlocked;
            typeSection = ShopSectionWidgetData.SHOP_SECTION.MERCHANTS;
            ingameModel = null;
            inappModel = null;
            buildingModel = null;
            merchantHolder = _merchantModel;

            clickCallback = null;
            assetProvider = _assetProvider;
            nativeInAppSystem = _nativeInAppSystem;
            merchantClickCallback = _merchantClickCallback;
        }

        /// <summary>
        /// In-app entries use the default icon keyed by their id as the background. Every other
        /// section asks for a background by id and section.
        /// </summary>
        public Sprite BackgroundSprite
        {
            get
            {
                if (typeSection == ShopSectionWidgetData.SHOP_SECTION.INAPPS)
                {
                    return WidgetHelpers.GetDefaultIcon(Id, assetProvider);
                }
                else
                {
                    return WidgetHelpers.GetShopBackground(Id, typeSection, assetProvider);
                }
            }
        }

        public Sprite BigIconSprite
        {
            get
            {
                Sprite ret = null;
                // In-app entries have no big icon; this return makes the INAPPS case below
                // unreachable.
                if (typeSection == ShopSectionWidgetData.SHOP_SECTION.INAPPS)
                {
                    return ret;
                }
                // Buildings have no case here and fall to default, so a building with id "ARENA"
                // looks up the default big icon for "ARENA".
                switch (typeSection)
                {
                    case ShopSectionWidgetData.SHOP_SECTION.INAPPS:
                        ret = WidgetHelpers.GetDefaultBigIcon(inappModel.resource1,assetProvider);
                        break;
                    case ShopSectionWidgetData.SHOP_SECTION.INGAMES:
                        ret = WidgetHelpers.GetDefaultBigIcon(ingameModel.result_resource, assetProvider);
                        break;
                    case ShopSectionWidgetData.SHOP_SECTION.MERCHANTS:
                        // Item data containing "fragment_" is a character fragment; the first 9
                        // characters, the length of that prefix, are cut off to get the character
                        // id, e.g. "fragment_abc" gives "abc".
                        if (merchantHolder.itemData.Contains("fragment_"))
                        {
                            // The stripped id feeds a hexagon character icon, not a resource icon.
                            string chartId = merchantHolder.itemData.Remove(0, 9);
                            ret = WidgetHelpers.GetCharacterIcon(chartId, assetProvider,ConfigResources.TYPE_ICON.HEXAGON);
                        }
                        else
                        {
                            ret = WidgetHelpers.GetDefaultBigIcon(merchantHolder.itemData, assetProvider);
                        }

                        break;
                    default:
                        ret = WidgetHelpers.GetDefaultBigIcon(Id, assetProvider);
                        break;
                }

                return ret;
            }
        }

        void FilterID()
        {

        }

        /// <summary>
        /// Key used for backgrounds and click callbacks; a section with no matching case gives an
        /// empty string.
        /// </summary>
        public string Id
        {
            // Merchant entries use itemId. itemData is used for their titles and icons instead.
            get
            {
                switch (typeSection)
                {
                    case ShopSectionWidgetData.SHOP_SECTION.INAPPS:
                        return inappModel.id;
                    case ShopSectionWidgetData.SHOP_SECTION.INGAMES:
                        return ingameModel.id;
                    case ShopSectionWidgetData.SHOP_SECTION.BUILDINGS:
                        return buildingModel.id;
                    case ShopSectionWidgetData.SHOP_SECTION.MERCHANTS:
                        return merchantHolder.itemId;
                    default:
                        return string.Empty;
                }
            }
        }

        public string TitleLocalized
        {
            get
            {

                // Lookups for every section use the BUILDER sheet, except the fragment character
                // name, which uses the CHARACTERS sheet.
                string inAppPrefix = "BU_SHOP_ITEM_TITLE_";
                string inGamePrefix = "BU_";
                string fragment = "BU_SHOP_FRAGMENTS OF";
                switch (typeSection)
                {
                    case ShopSectionWidgetData.SHOP_SECTION.INAPPS:
                        // Keys are built from a prefix plus the upper-cased id, e.g. an in-app id
                        // "gems" looks up "BU_SHOP_ITEM_TITLE_GEMS".
                        return LanguageWrapper.Get(inAppPrefix + inappModel.id.ToUpper(), LanguageSheetType.BUILDER);
                    case ShopSectionWidgetData.SHOP_SECTION.INGAMES:
                        // In-game titles are keyed by the resource they give, not by their id. For
                        // example, result_resource "wood" looks up "BU_WOOD".
                        return LanguageWrapper.Get(inGamePrefix + ingameModel.result_resource.ToUpper(), LanguageSheetType.BUILDER);
                    case ShopSectionWidgetData.SHOP_SECTION.BUILDINGS:
                        // Buildings reuse the in-app title prefix but with the building name, not
                        // its id.
                        return LanguageWrapper.Get(inAppPrefix + buildingModel.name.ToUpper(), LanguageSheetType.BUILDER);
                    case ShopSectionWidgetData.SHOP_SECTION.MERCHANTS:
                        if (merchantHolder.itemData.Contains("fragment_"))
                        {
                            string character = merchantHolder.itemData.Remove(0, 9);
                            
                            // The fragment text is a format string; the character's localized
                            // name, looked up as id plus "_NAME", is inserted into it.
                            return String.Format(LanguageWrapper.Get(fragment, LanguageSheetType.BUILDER), LanguageWrapper.Get(character + "_NAME",LanguageSheetType.CHARACTERS));
                        }
                        else
                        {
                            // Plain merchant items share the in-game prefix, keyed by itemData.
                            return LanguageWrapper.Get(inGamePrefix + merchantHolder.itemData.ToUpper(), LanguageSheetType.BUILDER);
                        }
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Numeric amounts are turned into plain strings with no separator formatting. For example,
        /// 1500 stays "1500", unlike the ResourceWidget price.
        /// </summary>
        public string Amount
        {
            get
            {
                switch (typeSection)
                {
                    case ShopSectionWidgetData.SHOP_SECTION.INAPPS:
                        // In-app entries show amount1, their first amount. In-game entries show
                        // amount_result, the amount they give.
                        return inappModel.amount1.ToString();
                    case ShopSectionWidgetData.SHOP_SECTION.INGAMES:
                        return ingameModel.amount_result.ToString();
                    case ShopSectionWidgetData.SHOP_SECTION.BUILDINGS:
                        // Buildings show no amount.
                        return string.Empty;
                    case ShopSectionWidgetData.SHOP_SECTION.MERCHANTS:
                        return merchantHolder.amount.ToString();
                    default:
                        return string.Empty;
                }
            }
        }



    }

    /// <summary>
    /// A merchant offer: what is sold and how many, and the resource and price it costs.
    /// </summary>
    public class MerchantItemHolder
    {
        public string itemId;
        public string itemType;
        /// <summary>
        /// Either "fragment_" followed by a character id, or a key that is used for the item's big
        /// icon and title.
        /// </summary>
        public string itemData;
        public int amount;

        /// <summary>
        /// The cost of the offer: the resource it is paid in and how much of it is charged.
        /// </summary>
        public string resource;
        public int price;

        /// <summary>
        /// Copied into ShopItemWidgetData.isBlocked by the merchant constructor.
        /// </summary>
        public bool isBlocked;

        public MerchantItemHolder(string _itemId, string _itemType, string _itemData, int _amount, string _resource, int _price,bool _isBlocked)
        {
            isBlocked = _isBlocked;
            itemId = _itemId;
            itemType = _itemType;
            itemData = _itemData;
            amount = _amount;
            resource = _resource;
            price = _price;
        }
    }
}
