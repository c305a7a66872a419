/*
 * Drives a character's crafting screen, made of a skill button list, an item list, and a
 * transition controller whose panels show item info, crafting, skill info or plain stats. Each
 * RefreshTransition(status) builds the panel's data through a helper from currentItem,
 * currentResource or currentSkill. The callbacks handed into that data lead back to methods here.
 * Item info and crafting panels form a history: opening one pushes the current DataStatus onto
 * pastData, and back pops it. Skill info and stats clear currentData, and stats also empties the
 * history through Reset.
 */
using System.Collections.Generic;
using Rings.System.SkillSystem;
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Base.Warehouses;
using static Zaltanix.Rings.UI.WidgetHelpers;
using zaltanix.corebase;
using Zaltanix.Rings.Base;
using Zaltanix.Rings.RingsCharacter;
using Zaltanix.Tasks;
using UnityEngine;
namespace Zaltanix.Rings.UI
{

    public class OneCharCraftingWidget : BaseWidget
    {
        /// <summary>
        /// Holds the panel widgets that each status initializes; every transition ends with
        /// UpdateData on it.
        /// </summary>
        public OneCharTransitionController transitionController;

        public AllItemsWidget allItemsWidget;

        public AllSkillsButtonWidget allSkillWidget;

        /// <summary>
        /// This field, currentItem and currentResource are the inputs the helpers build the next
        /// panel's data from.
        /// </summary>
        private string currentSkill;

        private string currentItem;

        private string currentResource;

        /// <summary>
        /// History of earlier item-info and crafting panels, newest on top; only those two statuses
        /// are ever pushed.
        /// </summary>
        public Stack<DataStatus> pastData;

        /// <summary>
        /// The panel now shown, or null when skill info or stats is showing or right after a reset.
        /// </summary>
        public DataStatus currentData;

        /// <summary>
        /// Index into data.currentItems of the item opened last; it stays -1 until OnItemActive
        /// runs.
        /// </summary>
        private int currentPosition = -1;

        private OneCharCraftingWidgetData data
        {
            get => (OneCharCraftingWidgetData)baseData;
            set => baseData = value;
        }

        public override void Initialize(BaseWidgetData _data)
        {
            // Everything below reads data through baseData, so base.Initialize runs first.
            base.Initialize(_data);
            DoSkillWidgets();

            if (data.showItems)
            {
                // A fresh history for this run; OnItemsDesactive below replaces it again when it
                // reaches the stats panel.
                pastData = new Stack<DataStatus>();

                DoAllItems();

                Refresh();

                Enable();

                // Both branches end on the stats panel with no item selected.
                OnItemsDesactive();
            }
            else
            {
                OnItemsDesactive();
                allItemsWidget.Disable();
            }
        }

        private void DoSkillWidgets()
        {
            // OnSkillClick opens a skill's panel and OnDesactivateSkill returns to stats.
            AllSkillsButtonWidgetData _data = new AllSkillsButtonWidgetData(data.staticModel, data.characterModel, data.mainPlayer, data.factory, data.assetProvider, OnSkillClick, OnDesactivateSkill);
            allSkillWidget.Initialize(_data);
        }

        public void OnSkillClick(string _idSkill)
        {
            currentSkill = _idSkill;
            // Skill info replaces whatever panel is showing; the SKILLS case of RefreshTransition
            // decides what happens to the history.
            RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS.SKILLS);
        }

        public void OnDesactivateSkill()
        {
            currentSkill = null;
            RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS.STATS);
        }

        private void DoAllItems()
        {
            // The list reports a chosen position to OnItemActive and a deselection to
            // OnItemsDesactive; ApplyCallback builds it again after an improvement.
            AllItemsWidgetData _data = new AllItemsWidgetData(data.currentItems, data.assetProvider, data.gameStaticModel, data.inventory, data.playerInventory, OnItemActive, OnItemsDesactive, data.characterModel, data.inventoryWarehouse);
            allItemsWidget.Initialize(_data);
            allItemsWidget.Enable();
        }

        private void OnItemActive(int _position)
        {
            // Choosing an item starts a new history, so back from its info panel goes straight to
            // stats.
            currentPosition = _position;
            currentData = null;
            pastData = new Stack<DataStatus>();
            // _position must be a valid index into currentItems.
            currentItem = data.currentItems[_position];
            RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS.ITEM_INFO);
        }

        /// <summary>
        /// Clears the history and the button states of both lists; the panel on screen is not
        /// changed here.
        /// </summary>
        private void Reset()
        {
            currentData = null;
            pastData = new Stack<DataStatus>();
            allItemsWidget.ResetButtons();
            allSkillWidget.ResetButtons();
        }

        private void OnItemsDesactive()
        {
            currentItem = null;
            RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS.STATS);
        }

        private void OnSkillDesactive()
        {
            currentSkill = null;
            RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS.STATS);
        }

        private void FindCallback()
        {   
            // While the tutorial runs, the jump to the map is skipped.
            if(TaskInitTutorial.TutorialRunnig)
                return;
            
            var oneCharMenuUI = MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.OneCharMenuUI);

            // Only when canFind is set does it move on to the map menu.
            if (data.canFind)
            {
	                var mapMenuUI = MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.MapMenuUI);
	                MenuProvider.GoNextMenu(mapMenuUI, false);
            }
        }

        private void ApplyCallback(RingsCharacterModel _char, Item _item, Inventory _resourcesInventory, List<string> _messages)
        {
            var widget = transitionController.craftAreaItemInfo;

            // A missing item panel, or one whose CanApply is false, shows an error popup and
            // changes nothing.
            if (widget == null || widget.CanApply() == false)
            {
                var oneCharMenu = MenuProvider.GetMenu<BaseMenuUI>(TYPE_MENU.OneCharMenuUI);
                var title = LanguageWrapper.Get("ME_ERROR_ITEM_IMPROVE_TITLE", LanguageSheetType.MESSAGES);
                var message = LanguageWrapper.Get("ME_ERROR_ITEM_IMPROVE_MSG", LanguageSheetType.MESSAGES);
                MenuProvider.EnablePopup(title, message, null, null);
                return;
            }

                // The item comes off the character before ImproveItem and is equipped again
                // afterwards.
                _char.UnEquipItem(_item);
            data.itemSystem.ImproveItem(_item.Id, _resourcesInventory);
            _char.EquipItem(_item);
            // After the change: rebuild the item list, pass the messages on, drop the history, and
            // reopen the same item's info with fresh data. OnItemActive reads currentPosition, so
            // that index must still match currentItems.
            DoAllItems();
            data.itemModifiedCallback?.Invoke(_messages);
            Reset();
            OnItemActive(currentPosition);
        }

        private void GoMenuCraftCallback(string _resourceID)
        {
            // Opening crafting from item info or from another crafting panel pushes that panel, so
            // back returns to it.
            currentResource = _resourceID;
            RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS.CRAFTING);
        }

        private void DoCrafting(string _resourceID, Inventory _playerInventory)
        {
            // After the craft, the view returns to the panel that was open before this crafting
            // one.
            data.itemSystem.CraftItem(_resourceID, _playerInventory);
            PostDoCrafting();
        }

        private void PostDoCrafting()
        {
            // Example: item info A, then crafting R, leaves [A] on the stack; after crafting R, A
            // is popped and rebuilt as the current panel. With an empty history only Reset runs,
            // and the panel on screen stays.
            if (pastData != null && pastData.Count > 0)
            {
                DataStatus _dataStatus = pastData.Pop();
                // Only item-info and crafting statuses are ever pushed, so these two cases cover
                // the stack; each restores currentResource from the stored data before the panel
                // is rebuilt.
                switch (_dataStatus.status)
                {
                    case OneCharTransitionController.ONECHAR_MENU_STATUS.CRAFTING:
                        {
                            if (_dataStatus.data is CraftAreaCraftingWidgetData widgetCraftingData)
                            {
                                currentResource = widgetCraftingData.resourceID;
                            }
                            else
                            {
                                Debug.LogError("widgetCraftingData NULL");
                            }

                            break;
                        }
                    case OneCharTransitionController.ONECHAR_MENU_STATUS.ITEM_INFO:
                        {
                            if (_dataStatus.data is CraftAreaItemInfoWidgetData widgetItemData)
                            {
                                currentResource = widgetItemData.resourceID;
                            }
                            else
                            {
                                Debug.LogError("widgetItemData NULL");
                            }

                            break;
                        }
                }

                // The panel just crafted in is not pushed again, so back leads to the panel
                // before the restored one.
                currentData = null;
                // The one-argument overload builds the panel's data again instead of showing the
                // stored snapshot, unlike BackCallback.
                RefreshTransition(_dataStatus.status);
            }
            else
            {
                Reset();
            }
        }

        private void OnImproveSkill(string _idSkill)
        {
            Debug.LogError("IMPROVE: " + _idSkill);
            // SkillImproved is called back with the outcome.
            data.skillSystem.ImproveSkill(_idSkill, data.characterModel.Id, data.factory, SkillImproved);
        }

        private void SkillImproved(bool _result)
        {
            // A failed improvement shows the error popup; success and failure both end on the
            // stats panel with the skill buttons rebuilt.
            if (!_result)
            {
                var title = LanguageWrapper.Get("ME_ERROR_ITEM_IMPROVE_TITLE", LanguageSheetType.MESSAGES);
                var message = LanguageWrapper.Get("ME_ERROR_ITEM_IMPROVE_MSG", LanguageSheetType.MESSAGES);
                MenuProvider.EnablePopup(title, message, null, null);
            }

            Reset();
            DoSkillWidgets();
            RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS.STATS);
        }

        private void BackCallback()
        {
            if (pastData != null && pastData.Count > 0)
            {
                DataStatus _dataStatus = pastData.Pop();
                // Back shows the stored data as it was, without rebuilding it.
                RefreshTransition(_dataStatus);
            }
            else
            {
                // With an empty history, back lands on stats.
                Reset();
                RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS.STATS);
            }
        }

        /// <summary>
        /// Redisplays a popped entry and makes it current without pushing it, so going back never
        /// adds to the history.
        /// </summary>
        private void RefreshTransition(DataStatus _dataStatus)
        {
            RefreshTransition(_dataStatus.status, _dataStatus.data);
            currentData = _dataStatus;
        }

        /// <summary>
        /// Initializes the panel widget for the status with the given data, skipping any panel the
        /// controller does not have, and always tells the controller the new status afterwards.
        /// Stats takes no data and resets the history and buttons instead.
        /// </summary>
        private void RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS _newStatus, BaseWidgetData _data)
        {
            switch (_newStatus)
            {
                case OneCharTransitionController.ONECHAR_MENU_STATUS.ITEM_INFO:
                    {
                        CraftAreaItemInfoWidget _itemWidget = transitionController.craftAreaItemInfo;
                        if (_itemWidget != null)
                        {
                            _itemWidget.Initialize(_data);
                        }

                        break;
                    }
                case OneCharTransitionController.ONECHAR_MENU_STATUS.CRAFTING:
                    {
                        CraftAreaCraftingWidget _craftingWidget = transitionController.craftAreaCrafting;
                        if (_craftingWidget != null)
                        {
                            _craftingWidget.Initialize(_data);
                        }

                        break;
                    }
                case OneCharTransitionController.ONECHAR_MENU_STATUS.SKILLS:
                    {
                        CraftAreaSkillInfoWidget _skillWidget = transitionController.craftAreaSkillInfo;
                        if (_skillWidget != null)
                        {
                            _skillWidget.Initialize(_data);
                        }

                        break;
                    }
                case OneCharTransitionController.ONECHAR_MENU_STATUS.STATS:
                    {
                        Reset();
                        break;
                    }
            }


            transitionController.UpdateData(_newStatus);
        }

        /// <summary>
        /// Builds fresh data for the status from the current* fields and records the navigation
        /// before showing it.
        /// </summary>
        private void RefreshTransition(OneCharTransitionController.ONECHAR_MENU_STATUS _newStatus)
        {
            switch (_newStatus)
            {
                case OneCharTransitionController.ONECHAR_MENU_STATUS.ITEM_INFO:
                    {
                        // The panel being left is saved first: item info A, then crafting R,
                        // pushes A, and crafting R2 opened from there pushes R, so back goes from
                        // R2 to R to A and then to stats.
                        if (currentData != null)
                        {
                            pastData.Push(currentData);
                        }

                        CraftAreaItemInfoWidgetData _itemData = CraftAreaItemInfoWidgetHelper.GetData(
                                data.canFind
                                , data.assetProvider
                                , data.mainPlayer
                                , data.inventoryWarehouse
                                , data.gameStaticModel
                                , data.inventory
                                , data.characterModel
                                , currentItem
                                , FindCallback
                                , ApplyCallback
                                , GoMenuCraftCallback
                                , BackCallback);

                        RefreshTransition(_newStatus, _itemData);
                        currentData = new DataStatus(_itemData, _newStatus);
                        break;
                    }
                case OneCharTransitionController.ONECHAR_MENU_STATUS.CRAFTING:
                    {
                        if (currentData != null)
                        {
                            pastData.Push(currentData);
                        }

                        CraftAreaCraftingWidgetData _craftingData = CraftAreaCraftingWidgetHelper.GetData(
                            data.assetProvider
                            , data.mainPlayer
                            , data.inventoryWarehouse
                            , data.gameStaticModel
                            , currentResource
                            , data.inventory
                            , DoCrafting
                            , GoMenuCraftCallback
                            , BackCallback);

                        RefreshTransition(_newStatus, _craftingData);
                        currentData = new DataStatus(_craftingData, _newStatus);
                        break;
                    }
                case OneCharTransitionController.ONECHAR_MENU_STATUS.SKILLS:
                    {
                        CraftAreaSkillInfoWidgetData _skillData = CraftAreaSkillInfoWidgetHelper.GetData(data.assetProvider, data.characterModel, data.staticModel,
                            currentSkill, data.factory, OnSkillDesactive, OnImproveSkill, data.ringsGameModel, data.inventoryWarehouse, data.mainPlayer);
                        // Skill info is not recorded: clearing currentData means a later item or
                        // crafting panel has nothing of it to push, while the existing history is
                        // left as it is.
                        currentData = null;
                        RefreshTransition(_newStatus, _skillData);
                        break;
                    }
                case OneCharTransitionController.ONECHAR_MENU_STATUS.STATS:
                    {
                        // The two-argument call runs Reset for STATS, which also empties the
                        // history.
                        currentData = null;
                        RefreshTransition(_newStatus, null);
                        break;
                    }
            }
        }

        public override void Refresh()
        {
        }

        #region Block/Unblock
        protected override void BlockingWidget()
        {
        }

        protected override void UnBlockingWidget()
        {
        }
        #endregion Block/Unblock

        public override void FreeResources()
        {
            base.FreeResources();
            // Freeing the widget also drops the history and the button states.
            Reset();
        }

        /// <summary>
        /// Pairs a panel's widget data with its status, so a history entry can redisplay or rebuild
        /// that panel.
        /// </summary>
        public class DataStatus
        {
            public BaseWidgetData data;
            public OneCharTransitionController.ONECHAR_MENU_STATUS status;

            public DataStatus(BaseWidgetData _data, OneCharTransitionController.ONECHAR_MENU_STATUS _status)
            {
                data = _data;
                status = _status;
            }
        }
    }
}
