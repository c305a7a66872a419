/*
 * Carries the settings for one shop section: its type and, for merchant sections, the merchant
 * model, the slot index and the callback used to request a refresh.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;
using System;
using Zaltanix.Core.Game.AssetsProviders;
using zaltanix.corebase;
using Zaltanix.Rings.Base;
using DG.Tweening;
using Zaltanix.Rings;
using Zaltanix.Rings.Base.Merchant;


namespace Zaltanix.Rings.UI
{
	public class ShopSectionWidgetData : BaseWidgetData
	{
		public enum SHOP_SECTION{
			NONE = -1,
			BUILDINGS,
			MERCHANTS,
			INAPPS,
			INGAMES
		}

		public ShopSectionWidgetData(ShopSectionWidgetData.SHOP_SECTION _sectionType){
			sectionType = _sectionType;
		}

		/// <summary>
		/// Merchant constructor. The section-only constructor leaves merchantModel null, so
		/// staticMerchant and dynamicMerchant throw if they are read for other sections.
		/// </summary>
		public ShopSectionWidgetData(MerchantShopModel _merchantModel, int _indexWidget, Action<string,int> _refreshCallback){
			sectionType = SHOP_SECTION.MERCHANTS;
			merchantModel = _merchantModel;
			refreshCallback = _refreshCallback;
			indexWidget = _indexWidget;
		}

		public ShopSectionWidgetData.SHOP_SECTION sectionType;

		private MerchantShopModel merchantModel;
		public MerchantShopStaticModel staticMerchant {get { return merchantModel.staticModel; }}
		public MerchantShopDynamicModel dynamicMerchant {get { return merchantModel.dynamicModel; }}
		public Action<string, int> refreshCallback;

		public int indexWidget;

	}

}
