/*
 * Builds the shop screen from a list of fixed section kinds followed by one section per merchant,
 * all drawn in a pool of section widgets matched by index. Initialize fills the resources bar and
 * the sections, and InitializeAfterEnable then starts each section's post-animation setup.
 * Merchant sections keep their slot index and call RefreshSection to be rebuilt in place.
 * CenterSection scrolls the list to the first widget of a given kind.
 */
namespace Zaltanix.Rings.UI {
    using UnityEngine;
    using TMPro;
    using System.Collections.Generic;
    using UnityEngine.UI;
    using zaltanix.corebase.user;
    using Zaltanix.Core.Game.AssetsProviders;
    using Zaltanix.Rings.Base;
    using Zenject;
    using Zaltanix.Core.Game.Base.Warehouses;
    using zaltanix.corebase;
    using Zaltanix.Rings.RingsCharacter;

    public class ShopMenuUI : BaseMenuUI
    {
        public List<ShopSectionWidgetData.SHOP_SECTION> sections;

        public List<ShopSectionWidget> shopSections;

        public AllResourcesWidget allResourcesWidget;

        public ScrollRect mainScroll;
        public RectTransform scrollTransform;

        [Inject] public IAssetProvider _assetProvider { get; private set; }
        [Inject] public UserController _userController { get; private set; }
        [Inject(Id = "localplayer")]
        IGameDynamicModel _iGameDynamicModel;
        public Zaltanix.Rings.Base.RingsGameDynamicModel _gameDynamicModel
        {
            get
            {
                return (Zaltanix.Rings.Base.RingsGameDynamicModel)_iGameDynamicModel;
            }
        }

        [Inject] public IGameStaticModel _gameStaticModel { get; private set; }
        /// <summary>
        /// Casts the injected static model to its Rings type on each read; a model of another type
        /// makes it throw.
        /// </summary>
        Zaltanix.Rings.Base.RingsGameStaticModel ringsStaticModel
        {
            get
            {
                return (Zaltanix.Rings.Base.RingsGameStaticModel)_gameStaticModel;
            }
        }

        /// <summary>
        /// Centers the specified object.
        /// </summary>
        /// <param name="obj">Object.</param>
        private void CenterToItem(RectTransform obj)
        {
            // Starts from the scroll rect's bottom anchor minus the item's y position, adds the
            // item's share of the sibling list, divides by 1000, and flips the result into the
            // scroll's normalized value. For anchor 0, y -400 and index 2 of 5: 400 + 0.4 = 400.4,
            // divided gives 0.4004, and 1 - 0.4004 = 0.5996. Clamp01 keeps the result between 0
            // and 1.
            if (obj == null)
            {
                return;
            }
            float targetVerticalNormalizedPosition = scrollTransform.anchorMin.y - obj.anchoredPosition.y;
            targetVerticalNormalizedPosition += ((float)obj.transform.GetSiblingIndex() / mainScroll.content.transform.childCount);
            targetVerticalNormalizedPosition /= 1000f;
            targetVerticalNormalizedPosition = Mathf.Clamp01(1 - targetVerticalNormalizedPosition);
            mainScroll.verticalNormalizedPosition = targetVerticalNormalizedPosition;
        }

        public void CenterSection(ShopSectionWidgetData.SHOP_SECTION _section) {
            foreach (var item in shopSections)
            {
                // Only the first widget of the kind is centered; the loop stops there.
                if (item.GetTypeSection() == _section) {
                    CenterToItem(item.GetComponent<RectTransform>());
                    break;
                }
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            DoResourcesWidget();
            DoSections();
        }
        protected override void InitializeAfterEnable()
        {
            base.InitializeAfterEnable();
            foreach (var item in shopSections)
            {
                item.InitializeAfterAnimation();
            }
        }
        private void DoResourcesWidget() {
            AllResourcesWidgetData data = WidgetHelpers.AllResourcesWidgetHelper.GetData(_userController, _assetProvider, _gameStaticModel, _userController);
            allResourcesWidget.Initialize(data);
            allResourcesWidget.Enable();

        }

        private void DoSections() {
            // Fixed kinds fill slots from index 0; a kind of NONE disables its slot, and kinds
            // beyond the widget count are skipped.
            for (int i = 0; i < sections.Count; i++)
            {
                if (i < shopSections.Count)
                {
                    if (sections[i] == ShopSectionWidgetData.SHOP_SECTION.NONE)
                    {
                        shopSections[i].Disable();
                    }
                    else
                    {
                        ShopSectionWidgetData data = new ShopSectionWidgetData(sections[i]);
                        shopSections[i].Initialize(data);
                        shopSections[i].Enable();
                    }
                }
            }
            // Merchant sections take the slots right after the fixed ones, in the order of the
            // static model's ids. Ids containing TEST are skipped and use no slot. Each section
            // keeps its index so its refresh callback can find it later.
            int _indexSections = sections.Count;
            foreach (string item in ringsStaticModel.MerchantsIds)
            {
                if (item.Contains("TEST"))
                {
                    continue;
                }
                Zaltanix.Rings.Base.Merchant.MerchantShopModel merchantModel = _gameDynamicModel.merchantWarehouse.Find(item);
                ShopSectionWidgetData data = new ShopSectionWidgetData(merchantModel, _indexSections, RefreshSection);
                shopSections[_indexSections].Initialize(data);
                shopSections[_indexSections].Enable();
                _indexSections++;
            }
            // Slots left over after the merchants are disabled.
            for (int i = _indexSections; i < shopSections.Count; i++)
            {
                shopSections[i].Disable();
            }
        }
        /// <summary>
        /// A merchant section calls this with its own id and index: it frees that one slot and
        /// builds it again from the current merchant model. InitializeAfterAnimation runs here
        /// because in this class it is otherwise called only once the menu is enabled.
        /// </summary>
        private void RefreshSection(string _merchantId, int _index) {
            if (_index >= shopSections.Count)
            {
                return;
            }
            shopSections[_index].FreeResources();
            Zaltanix.Rings.Base.Merchant.MerchantShopModel merchantModel = _gameDynamicModel.merchantWarehouse.Find(_merchantId);
            ShopSectionWidgetData data = new ShopSectionWidgetData(merchantModel, _index, RefreshSection);
            shopSections[_index].Initialize(data);
            shopSections[_index].InitializeAfterAnimation();
            shopSections[_index].Enable();
        }


        protected override void BlockingMenu()
        {

        }

        protected override void UnBlockingMenu()
        {

        }
        public override void FreeResources()
        {
            base.FreeResources();
            FreeSections();
        }
        private void FreeSections() {
            foreach (ShopSectionWidget item in shopSections)
            {
                item.FreeResources();
            }
        }
    }

}
