/*
 * Runs the characters screen. Initialize localizes the title, builds one toggle button per element
 * filter, and hands a shared filter array and a sort-direction flag to the all-characters widget.
 * It also wires the "get more" button to the shop menu. Filter and sort clicks flip that state and
 * push it to the widget through UpdateData. FreeResources releases the widget and nulls the filter
 * array, so Initialize must run again before any filter click is handled.
 */
namespace Zaltanix.Rings.UI {
	using System;
	using System.Collections.Generic;
	using zaltanix.corebase;
	using zaltanix.corebase.user;
	using Zaltanix.Core.Game.AssetsProviders;
	using Zaltanix.Core.Game.Base.Warehouses;
	using Zaltanix.Core.Game.Base.Model.Progress;
	using Zaltanix.Rings.Base;
	using Zaltanix.Rings.RingsCharacter;
	using UnityEngine;
	using UnityEngine.UI;
	using Zenject;

	public class CharactersMenuUI : BaseMenuUI {

		[Zenject.Inject]
		private zaltanix.corebase.IGameStaticModel _gameStaticModel;

		[Zenject.Inject]
		public IAssetProvider _assetProvider { get; private set; }

		[Zenject.Inject]
		public UserController _userController { get; private set; }

		[Inject(Id = "localplayer")]
		public zaltanix.corebase.IGameDynamicModel _iGameDynamicModel { get; private set; }

		public RingsGameStaticModel ringsModel { get; private set; }

		[Zenject.Inject]
		public IWarehouse<Inventory> _inventoryWarehouse { get; private set; }

		[Zenject.Inject]
		public IWarehouse<RingsCharacterModel> _characterWarehouse { get; private set; }

		public OneCharMenuUI onCharMenuUI;
		public GameObject gradient;

		private bool[] activeFilters;

		[Zenject.Inject]
		private void OnInject() {
			// Zenject calls this after field injection, so the static model is already set. The
			// cast throws if that model is not a RingsGameStaticModel.
			ringsModel = (RingsGameStaticModel)_gameStaticModel;
		}

		[System.Serializable]
		public class FilterButton {
			public ELEMENT_TYPE type;
			public ActiveColorButtonWidget button;
		}
		public AllCharactersWidget allCharactersWidget;
		public List<FilterButton> filterButtons;
		public Button sortButton;
		public TMPro.TMP_Text title;
		public ButtonWidget getMoreButton;
		private bool reverseSort;

		public override void Initialize() {
			base.Initialize();
			// The sort direction is reset on every Initialize, so each opening starts in the same
			// order.
			reverseSort = true;
			if (sortButton != null) {
				// Listeners are cleared before adding so that repeated Initialize calls do not
				// stack duplicate OnClickSort handlers.
				sortButton.onClick.RemoveAllListeners();
				sortButton.onClick.AddListener(OnClickSort);
			}

			DoTitle();
			ConfigureFilters();
			DoCharactersWidget();
			DoGetMore();

			// Moving the gradient to the last sibling makes it draw over every sibling created
			// during setup.
			gradient.transform.SetAsLastSibling();
		}

		private void DoGetMore() {
			string title = LanguageWrapper.Get("BU_GET_MORE_BUTTON", LanguageSheetType.BUILDER);
			ButtonWidgetData data = new ButtonWidgetData(null, null, title, OnClickGetMore);
			getMoreButton.Initialize(data);
		}

		private void DoTitle() {
			this.title.text = LanguageWrapper.Get("BU_CHARACTERS_TITLE", LanguageSheetType.BUILDER);
		}

		private void ConfigureFilters() {
			// There are five slots and all start true, so every element is shown at first; the
			// slots are indexed by ELEMENT_TYPE value.
			activeFilters = new bool[] { true, true, true, true, true };
			for (int i = 0; i < filterButtons.Count; i++) {
				ActiveColorButtonWidgetData data = WidgetHelpers.FilterButtonWidgetHelper.GetData(_assetProvider, activeFilters, filterButtons[i], OnButtonClickExecuted);
				filterButtons[i].button.Initialize(data);
			}
		}

		public void OnButtonClickExecuted(int _function) {
			ELEMENT_TYPE type = (ELEMENT_TYPE)(_function);
			// The button's function number is used as the element value and as an index into both
			// activeFilters and filterButtons, so filterButtons must be ordered by element value.
			// For example, 2 toggles activeFilters[2] and refreshes filterButtons[2].
			activeFilters[(int)type] = !activeFilters[(int)type];
			filterButtons[(int)type].button.UpdateData(activeFilters[(int)type]);
			UpdateCharactersWidget();
		}

		private Sprite GetFilterSprite() {
			return null;
		}

		private void UpdateCharactersWidget() {
			allCharactersWidget.UpdateData(reverseSort, activeFilters);
		}

		private void DoCharactersWidget() {
			// The widget is given the same activeFilters array that the filter handlers later
			// mutate.
			AllCharactersWidgetData data = new AllCharactersWidgetData(this, activeFilters, reverseSort);
			allCharactersWidget.Initialize(data);
		}

		private void OnClickSort() {
			reverseSort = !reverseSort;
			UpdateCharactersWidget();
		}

		private void OnClickGetMore() {
			GoNextMenu(MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.ShopMenuUI));
		}

		public override void FreeResources() {
			base.FreeResources();
			if (sortButton != null) {
				sortButton.onClick.RemoveAllListeners();
			}
			allCharactersWidget.FreeResources();
			// After this, OnButtonClickExecuted would index a null array until Initialize rebuilds
			// it.
			activeFilters = null;
		}

		protected override void BlockingMenu() {
		}

		protected override void UnBlockingMenu() {
		}
	}
}
