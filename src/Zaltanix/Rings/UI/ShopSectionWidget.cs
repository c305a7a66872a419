/*
 * Fills a fixed pool of shop item widgets for one shop section: buildings, in-game offers, in-app
 * purchases or a merchant, as set by the section type in its data. Initialize sets the titles and
 * calls one builder per section; each builder fills slots in order and disables the leftover ones.
 * Clicks come back through OnClickWidget or OnClickWidgetMerchant, which check resources, show a
 * popup and keep the chosen item in a field for the popup's accept callback. Merchant sections
 * also run a countdown to the next refresh and report each successful server call through the
 * data's refresh callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using EnhancedUI.EnhancedScroller;
using Zaltanix.Core.Game.AssetsProviders;
using zaltanix.coreserver.controllers;
using Zaltanix.Rings.Items;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Rings;
using zaltanix.coreserver.calls;
using zaltanix.corebase.user;
using Zaltanix.Core.Game.Base.Model.Progress;
using Zenject;
using zaltanix.corebase;
using Zaltanix.Rings.Base;
using Zaltanix.ExtensionMethods;
using zaltanix.buildings;
using zaltanix.inapp;
using Zaltanix.Rings.Base.Merchant;
using Zaltanix.Rings.Calls.Merchant;
using DG.Tweening;


namespace Zaltanix.Rings.UI
{
	public class ShopSectionWidget : BaseWidget
	{
		public CountDown countDown;
		public TextMeshProUGUI titleLabel;
		public TextMeshProUGUI titleAlertLabel;
		public TextMeshProUGUI alertLabel;
		public GameObject alertGO;
		public GameObject titleGO;
		public ResourceWidget alertResourceWidget;

		/// <summary>
		/// Slots are filled in order from index 0, and each section builder disables every slot
		/// past the last one it uses.
		/// </summary>
		public List<ShopItemWidget> itemWidgets;

		[Inject]
		private ServerTimeController _serverTime = null;


		[Inject]
		private zaltanix.coreserver.calls.CallFactory _callFactory = null;

		[Inject]
		private BuildingConstructorManager buildingManager = null;

		[Inject]
		public IAssetProvider _assetProvider { get; private set; }

		[Inject]
		public IGameStaticModel _gameStaticModel { get; private set; }
		private RingsGameStaticModel ringsStaticModel { get { return (RingsGameStaticModel)_gameStaticModel; } }

		[Inject]
		public UserController _userController { get; private set; }

		[Inject]
		private IInGameSystem _inGameSystem = null;

		[Inject]
		private IInAppSystem _inAppSystem=null;

		[Inject]
		private INativeInAppSystem _nativeInAppSystem=null;

		[Inject(Id = "localplayer")]
		private IGameDynamicModel _iGameDynamicModel = null;
		public GameDynamicModel<PlayerDynamicModel, RingsCharacterDynamicModel, RingsItemDynamicModel, BuildingDynamicModel, InventoryDynamicModel, ProgressDynamicModel> _gameDynamicModel { get { return (GameDynamicModel<PlayerDynamicModel, RingsCharacterDynamicModel, RingsItemDynamicModel, BuildingDynamicModel, InventoryDynamicModel, ProgressDynamicModel>)_iGameDynamicModel; } }


		//Merchants
		private DateTime lastRefreshDate;
		/// <summary>
		/// Unix-epoch time of the next merchant refresh, set in InitCountDown; currentDate is
		/// overwritten by every read of timespan.
		/// </summary>
		private DateTime nextRefreshDate;
		private DateTime currentDate;

		private ShopSectionWidgetData data {
			get { return (ShopSectionWidgetData)baseData; }
			set { baseData = value; }
		}

		public override void Initialize (BaseWidgetData _data)
		{
			base.Initialize (_data);
			// Sections of type NONE are disabled instead of built; data is read only after
			// base.Initialize has run.
			if (data.sectionType != ShopSectionWidgetData.SHOP_SECTION.NONE) {
				CommonInitialize ();
			} else {
				Disable ();
			}
		}

		public override void FreeResources ()
		{
			base.FreeResources ();
		}

		//LAS TRANSICIONES LLAMAN A ESTO EN UN MOMENTO DADO, EXACTO EL COUNTDDOWN TIENE QUE INICIALIZARSE SOLAMENTE SI ESTA VISIBLE PARA EVITAR QUE DE FALLOS
		public void InitializeAfterAnimation(){
			// The null check guards against data not being set yet, and only merchant sections
			// have a countdown.
			if (null != data && data.sectionType == ShopSectionWidgetData.SHOP_SECTION.MERCHANTS) {
				InitCountDown ();
			}
		}

		#region COMMON INITIALIZE TYPES SECTION
		private void CommonInitialize(){
			string language_widget_title = "";
			// The localization key is built from the section name, plus the merchant id for
			// merchants: a merchant with id "m1" gives "BU_TITLE_MERCHANTS_m1", and a buildings
			// section gives "BU_TITLE_BUILDINGS".
			if (data.sectionType == ShopSectionWidgetData.SHOP_SECTION.MERCHANTS) {
				language_widget_title = "BU_TITLE_" + data.sectionType.ToString () + "_" + data.staticMerchant.id;
			} else {
				language_widget_title = "BU_TITLE_" + data.sectionType.ToString ();
			}

			string titleName = LanguageWrapper.Get (language_widget_title, LanguageSheetType.BUILDER);
			// Both labels get the same text because only one of their parents is shown: merchants
			// use the alert header and the other sections use the plain title.
			titleAlertLabel.text = titleLabel.text = titleName;

			alertGO.SetActive (data.sectionType == ShopSectionWidgetData.SHOP_SECTION.MERCHANTS);
			titleGO.SetActive (!(data.sectionType == ShopSectionWidgetData.SHOP_SECTION.MERCHANTS));

			// The countdown is not started here; merchant sections start it later through
			// InitializeAfterAnimation.
			switch (data.sectionType) {
			case ShopSectionWidgetData.SHOP_SECTION.BUILDINGS:
				DoBuildings ();
				break;
			case ShopSectionWidgetData.SHOP_SECTION.INGAMES:
				DoIngames ();
				break;
			case ShopSectionWidgetData.SHOP_SECTION.INAPPS:
				DoInapps ();
				break;
			case ShopSectionWidgetData.SHOP_SECTION.MERCHANTS:
				DoMerchants ();
				break;
			}
		}

		/// <summary>
		/// Linear scan with exact, case-sensitive string matching; an empty purchased list marks
		/// every item as not purchased.
		/// </summary>
		private bool HasPurchased(string _id){
			foreach (string id in data.dynamicMerchant.purchased_items) {
				if (id.Equals (_id)) {
					return true;
				}
			}

			return false;
		}

		private void DoMerchants(){
			// The refresh button shows the merchant's refresh price and icon and calls
			// ClickRefresh when pressed.
			alertResourceWidget.Initialize (new ResourceWidgetData (WidgetHelpers.GetDefaultIcon (data.staticMerchant.resource_refresh, _assetProvider), data.staticMerchant.refresh_price, 0, ClickRefresh));

			// The merchant's item lists are parallel: index i of item_ids, item_type, item_data,
			// amount, resource and price all describe the same item, and the same index picks the
			// widget slot.
			for (int i = 0; i < data.staticMerchant.item_ids.Count; i++) {
				bool purchased = HasPurchased (data.staticMerchant.item_ids [i]);
				MerchantItemHolder holder = new MerchantItemHolder (
					                            data.staticMerchant.item_ids [i],
					                            data.staticMerchant.item_type [i],
					                            data.staticMerchant.item_data [i],
					                            data.staticMerchant.amount [i],
					                            data.staticMerchant.resource [i],
					                            data.staticMerchant.price [i],
					                            purchased);
				ShopItemWidgetData d = new ShopItemWidgetData (holder, _nativeInAppSystem, _assetProvider, OnClickWidgetMerchant);
				itemWidgets [i].Initialize (d);
				itemWidgets [i].Enable ();
			}

			// With 3 items and 6 slots, slots 3 to 5 are disabled.
			for (int i = data.staticMerchant.item_ids.Count; i < itemWidgets.Count; i++) {
				itemWidgets [i].Disable ();
			}
		}

		/// <summary>
		/// Remaining time to the next refresh, recomputed from server time on every read, so two
		/// reads in a row can differ; it is negative once the refresh time has passed.
		/// </summary>
		private TimeSpan timespan
		{
			get {
				currentDate = _serverTime.GetServerTime() ;
				return nextRefreshDate - currentDate;	
			}
		}
		private void InitCountDown(){
			// last_refresh is read as seconds since the Unix epoch in UTC: with last_refresh 1000
			// and minutes_to_refresh 30, nextRefreshDate is 1000 + 1800 = 2800 seconds past the
			// epoch.
			lastRefreshDate = new DateTime(1970,1,1,0,0,0,DateTimeKind.Utc);
			lastRefreshDate = lastRefreshDate.AddSeconds(data.dynamicMerchant.last_refresh);
			nextRefreshDate = lastRefreshDate.AddMinutes (data.staticMerchant.minutes_to_refresh);

			alertLabel.text = string.Format(LanguageWrapper.Get ("BU_SHOP_COUNTDOWN", LanguageSheetType.BUILDER),timespan.ToUnits (-1, RingsMiscExtensions.TIME_UNIT.SECOND, RingsMiscExtensions.TIME_UNIT.DAY, true));
			// Any running countdown is stopped before it is set up again with the current
			// remaining time, with UpdateLabel and RefreshMerchantAuto handed to it as its
			// callbacks.
			countDown.Stop ();
			countDown.Init (timespan, UpdateLabel, RefreshMerchantAuto);
			countDown.StartCountDown ();
		}

		private void UpdateLabel(TimeSpan time){
			alertLabel.text = string.Format(LanguageWrapper.Get ("BU_SHOP_COUNTDOWN", LanguageSheetType.BUILDER),time.ToUnits (-1, RingsMiscExtensions.TIME_UNIT.SECOND, RingsMiscExtensions.TIME_UNIT.DAY, true));
		}


		private IEnumerator DoCountDown(){
			while (timespan.TotalSeconds > 0) {
				yield return new WaitForSeconds (10f);
				alertLabel.text = timespan.ToUnits (-1, RingsMiscExtensions.TIME_UNIT.SECOND, RingsMiscExtensions.TIME_UNIT.DAY, true);
			}
			RefreshMerchantAuto ();
		}
			
		#endregion

		#region BUILDINGS
		private void DoBuildings(){
			// Buildings the player does not yet own are listed before owned ones, and each group
			// is sorted by its first build cost, ascending.
			List<BuildingStaticModel> missingBuildings = new List<BuildingStaticModel> ();
			List<BuildingStaticModel> completeBuildings = new List<BuildingStaticModel> ();

			foreach (string id in _gameStaticModel.Buildings) {
				// Ids containing upper-case "TEST" are skipped; the match is case-sensitive.
				if (id.Contains ("TEST")) {
					continue;
				}

				BuildingStaticModel staticBuilding = _gameStaticModel.GetBuilding (id);

				RingsGameDynamicModel ringsDynamicModel = (RingsGameDynamicModel)_gameDynamicModel;

				if (staticBuilding.show_in_menu) {
					if (!ringsDynamicModel.HasBuilding(id)) {
						missingBuildings.Add (staticBuilding);
					}else{
						completeBuildings.Add (staticBuilding);
					}
				}

			}

			// Example: missing buildings costing 500 and 100 and an owned one costing 50 give the
			// slot order 100, 500, 50.
			missingBuildings.Sort (delegate(BuildingStaticModel _a, BuildingStaticModel _b) {
				return _a.build_cost_1[0].CompareTo(_b.build_cost_1[0]);
			});

			completeBuildings.Sort (delegate(BuildingStaticModel _a, BuildingStaticModel _b) {
				return _a.build_cost_1[0].CompareTo(_b.build_cost_1[0]);
			});

			int i = 0;
			foreach (BuildingStaticModel b in missingBuildings) {
				// The first argument marks the building as owned: false here, true in the second
				// loop.
				ShopItemWidgetData d = new ShopItemWidgetData (false, b, _nativeInAppSystem, _assetProvider, OnClickWidget);
				itemWidgets [i].Initialize (d);
				itemWidgets [i].Enable ();
				i++;
			}

			foreach (BuildingStaticModel b in completeBuildings) {
				ShopItemWidgetData d = new ShopItemWidgetData (true, b, _nativeInAppSystem, _assetProvider, OnClickWidget);
				itemWidgets [i].Initialize (d);
				itemWidgets [i].Enable ();
				i++;
			}


			for (int j = i; j < itemWidgets.Count; j++) {
				itemWidgets [j].Disable ();
			}
		}

		#endregion

		#region INAPPS
		private void DoInapps(){
			int i = 0;
			foreach (string id in _gameStaticModel.InApps) {

				// Unlike buildings, in-app ids are skipped when they contain lower-case "test".
				if (id.Contains ("test")){
					continue;
				}

				// Once every slot is used, the remaining ids are skipped rather than added.
				if (i >= itemWidgets.Count) {
					continue;
				}

				InAppStaticModel m = _gameStaticModel.GetInApp (id);
				ShopItemWidgetData d = new ShopItemWidgetData (m, _nativeInAppSystem, _assetProvider, OnClickWidget);
				itemWidgets [i].Initialize (d);
				itemWidgets [i].Enable ();
				i++;
			}

			for (int j = i; j < itemWidgets.Count; j++) {
				itemWidgets [j].Disable ();
			}
		}

		#endregion

		#region INGAMES
		private void DoIngames(){
			int i = 0;
			// The slot-filling rules are the same as in DoInapps: ids with lower-case "test" are
			// skipped, and ids past the slot count are ignored.
			foreach (string id in _gameStaticModel.InGames) {

				if (id.Contains ("test")){
					continue;
				}

				if (i >= itemWidgets.Count) {
					continue;
				}

				InGameStaticModel m = _gameStaticModel.GetInGame (id);
				ShopItemWidgetData d = new ShopItemWidgetData (m, _nativeInAppSystem, _assetProvider, OnClickWidget);
				itemWidgets [i].Initialize (d);
				itemWidgets [i].Enable ();
				i++;
			}


			for (int j = i; j < itemWidgets.Count; j++) {
				itemWidgets [j].Disable ();
			}
		}

		#endregion

		#region ON_CLICK
		/// <summary>
		/// Routes clicks from building, in-game and in-app items; merchant items use
		/// OnClickWidgetMerchant instead, so the MERCHANTS case does nothing.
		/// </summary>
		private void OnClickWidget(string _id){
			switch (data.sectionType) {
			case ShopSectionWidgetData.SHOP_SECTION.BUILDINGS:
				OnClickBuildings(_id);
				break;
			case ShopSectionWidgetData.SHOP_SECTION.INGAMES:
				OnClickIngames(_id);
				break;
			case ShopSectionWidgetData.SHOP_SECTION.INAPPS:
				OnClickInapps(_id);
				break;
			case ShopSectionWidgetData.SHOP_SECTION.MERCHANTS:
				break;
			}
		}
		#endregion

		#region BUILDINGS
		private void OnClickBuildings(string _id){
			BuildingStaticModel building = _gameStaticModel.GetBuilding (_id);
			RingsGameDynamicModel cModel = (RingsGameDynamicModel)_gameDynamicModel;
			// Only the first entry of the cost and resource arrays is checked: the player needs at
			// least build_cost_1[0] of build_resource_1[0] and must not already own the building.
			// On success the menu goes back before the building manager receives the id.
			if (building.build_cost_1 [0] <= _userController.GetResourceAmount (building.build_resource_1 [0])  && !cModel.HasBuilding(_id) ) {
				MenuProvider.currentMenu.GoBackMenu ();
				buildingManager.PrepareBuildingAction (_id);
			} else {
				Debug.LogError ("NO HAY PASTA O YA LO TIENES"+ building.build_resource_1[0] + " " + building.build_cost_1[0] +"/"+ _userController.GetResourceAmount(building.build_resource_1[0]));
			}
		}
		#endregion

		#region INGAMES

		/// <summary>
		/// In-game offer picked by the last click, kept for the confirmation popup's accept
		/// callback.
		/// </summary>
		private InGameStaticModel currentIngame;


		private void OnClickIngames(string _id){
			currentIngame = _gameStaticModel.GetInGame (_id);
			// With enough of the cost resource, a confirmation names the result: amount_result 50
			// of result_resource "gold" reads "50 " plus the BU_GOLD text. Otherwise an error
			// popup names the missing cost resource.
			if (_userController.GetResourceAmount (currentIngame.resource) >= currentIngame.amount) {
				string name = currentIngame.amount_result + " " + LanguageWrapper.Get ("BU_" + currentIngame.result_resource.ToUpper (), LanguageSheetType.BUILDER);
				string title = LanguageWrapper.Get ("ME_CONFIRMATION_BUY_TITLE", LanguageSheetType.MESSAGES);
				string msg = string.Format(LanguageWrapper.Get ("ME_CONFIRMATION_BUY_MSG", LanguageSheetType.MESSAGES), name);
				MenuProvider.EnablePopup (title, msg, OnPurchaseIngameAccepted, null);
			} else {
				string name = LanguageWrapper.Get ("BU_" + currentIngame.resource.ToUpper (), LanguageSheetType.BUILDER);
				string title = LanguageWrapper.Get ("ME_ERROR_NOT_FOUNDS_TITLE", LanguageSheetType.MESSAGES);
				string msg = string.Format(LanguageWrapper.Get ("ME_ERROR_NOT_FOUNDS_MSG", LanguageSheetType.MESSAGES), name);
				MenuProvider.EnablePopup (title, msg);
			}
		}

		public void OnPurchaseIngameAccepted(){
			// Resources are checked again because they may have changed while the popup was open;
			// if they no longer suffice, nothing happens.
			if (_userController.GetResourceAmount (currentIngame.resource) >= currentIngame.amount) {
				_inGameSystem.Purchase (currentIngame, OnPurchaseFinished);
			}
		}

		/// <summary>
		/// Only ERROR shows a popup; SUCCESS and CANCEL are left to the purchase system.
		/// </summary>
		private void OnPurchaseFinished(PURCHASE_RESULT result){
			switch (result) {
			case PURCHASE_RESULT.ERROR:
				OnPurchaseError ();
				break;
			case PURCHASE_RESULT.SUCCESS:
				break;
			case PURCHASE_RESULT.CANCEL:
				break;
			}
		}

		private void OnPurchaseError(){
			string title = LanguageWrapper.Get ("ME_ERROR_PURCHASE_TITLE", LanguageSheetType.MESSAGES);
			string msg = LanguageWrapper.Get ("ME_ERROR_PURCHASE_MSG", LanguageSheetType.MESSAGES);
			MenuProvider.EnablePopup (title, msg);
		}

		#endregion

		#region INAPPS
		private InAppStaticModel currentInapp;

		/// <summary>
		/// In-app items skip the confirmation popup and go straight to the purchase.
		/// </summary>
		private void OnClickInapps(string _id){
			currentInapp = _gameStaticModel.GetInApp (_id);
			OnPurchaseInappAccepted();
		}

		public void OnPurchaseInappAccepted(){
			_inAppSystem.Purchase (currentInapp, "ShopSectionWidget", OnPurchaseFinished);
		}
		#endregion

		#region MERCHANTS

		/// <summary>
		/// Merchant item picked by the last click, used by DoBuy after the confirmation popup.
		/// </summary>
		private MerchantItemHolder currentMerchantHolder;
		private void OnClickWidgetMerchant(MerchantItemHolder _merchantHolder){
			// The holder is stored even when it is blocked, but a blocked item opens no popup.
			currentMerchantHolder = _merchantHolder;
			if (_merchantHolder.isBlocked) {
				return;
			}
			string name = currentMerchantHolder.amount + " ";
			if (_userController.GetResourceAmount (currentMerchantHolder.resource) >= currentMerchantHolder.price) {
				// Fragment items are named after a character: the first nine characters, the
				// length of "fragment_", are removed, so "fragment_abc" looks up "abc_NAME".
				if (currentMerchantHolder.itemData.Contains ("fragment_")) {
					string characterId = currentMerchantHolder.itemData.Remove (0, 9);
					name += string.Format (LanguageWrapper.Get ("BU_SHOP_FRAGMENTS OF", LanguageSheetType.BUILDER),LanguageWrapper.Get (characterId + "_NAME", LanguageSheetType.CHARACTERS));
				} else {
					name += LanguageWrapper.Get ("BU_" + currentMerchantHolder.itemData.ToUpper (), LanguageSheetType.BUILDER);
				}
				string title = LanguageWrapper.Get ("ME_CONFIRMATION_BUY_TITLE", LanguageSheetType.MESSAGES);
				string msg = string.Format(LanguageWrapper.Get ("ME_CONFIRMATION_BUY_MSG", LanguageSheetType.MESSAGES), name);
				MenuProvider.EnablePopup (title, msg, DoBuy, null);
			} else {
				// Without enough of the resource, the item name built so far is replaced by the
				// name of the missing resource.
				name = LanguageWrapper.Get ("BU_" + currentMerchantHolder.resource.ToUpper (), LanguageSheetType.BUILDER);
				string title = LanguageWrapper.Get ("ME_ERROR_NOT_FOUNDS_TITLE", LanguageSheetType.MESSAGES);
				string msg = string.Format(LanguageWrapper.Get ("ME_ERROR_NOT_FOUNDS_MSG", LanguageSheetType.MESSAGES), name);
				MenuProvider.EnablePopup (title, msg);
			}
		}

		private void DoBuy(){
			// Sends the merchant id and item id to the server. On success, the owner is notified
			// through refreshCallback with the merchant id and indexWidget; on failure, the
			// purchase error popup is shown.
			CallRingsMerchantBuy c = _callFactory.Create<CallRingsMerchantBuy> ();
			c.MerchantId = data.staticMerchant.id;
			c.ItemId = currentMerchantHolder.itemId;
			c.Call ((result) => {
				Debug.LogError("DONE");
				if (null != data.refreshCallback) {
					data.refreshCallback(data.staticMerchant.id, data.indexWidget);
				}
			}, (result) => {
				Debug.LogError("FAIL");
				OnPurchaseError ();
			});
		}

		/// <summary>
		/// Handler for the refresh button: the price is refresh_price of resource_refresh, and that
		/// resource name appears in both the confirmation and the error popup.
		/// </summary>
		private void ClickRefresh(){
			string name = LanguageWrapper.Get ("BU_" + data.staticMerchant.resource_refresh.ToUpper (), LanguageSheetType.BUILDER);
			if (_userController.GetResourceAmount (data.staticMerchant.resource_refresh) >= data.staticMerchant.refresh_price) {
				string title = LanguageWrapper.Get ("ME_CONFIRMATION_SHOP_REFRESH_TITLE", LanguageSheetType.MESSAGES);
				string msg = string.Format(LanguageWrapper.Get ("ME_CONFIRMATION_SHOP_REFRESH_MSG", LanguageSheetType.MESSAGES), name);
				MenuProvider.EnablePopup (title, msg, DoRefresh, null);
			} else {
				string title = LanguageWrapper.Get ("ME_ERROR_NOT_FOUNDS_TITLE", LanguageSheetType.MESSAGES);
				string msg = string.Format(LanguageWrapper.Get ("ME_ERROR_NOT_FOUNDS_MSG", LanguageSheetType.MESSAGES), name);
				MenuProvider.EnablePopup (title, msg);
			}
		}

		private void DoRefresh(){
			// Paid refresh of this merchant; success and failure are reported as in DoBuy.
			CallRingsMerchantRefresh c = _callFactory.Create<CallRingsMerchantRefresh> ();
			c.MerchantId = data.staticMerchant.id;
			c.Call ((result) => {
				if (null != data.refreshCallback) {
					data.refreshCallback(data.staticMerchant.id, data.indexWidget);
				}
			}, (result) => {
				Debug.LogError("FAIL");
				OnPurchaseError ();
			});
		}

		//LAMADA AUTOMATICA
		private void RefreshMerchantAuto(){
			Debug.LogError ("RefreshMerchantAuto");
			// Runs when the countdown ends; the update call carries no merchant id, and a failure
			// is only logged, with no popup.
			CallRingsMerchantUpdate c = _callFactory.Create<CallRingsMerchantUpdate> ();
			c.Call ((result) => {
				if (null != data.refreshCallback) {
					data.refreshCallback(data.staticMerchant.id, data.indexWidget);
				}
			}, (result) => {
				Debug.LogError ("FAIL");
			});
		}
		#endregion


		public override void Refresh ()
		{
			
		}

		public ShopSectionWidgetData.SHOP_SECTION GetTypeSection() {
			return data.sectionType;
		}

		protected override void BlockingWidget ()
		{
			
		}

		protected override void UnBlockingWidget ()
		{
			
		}

	}

}
