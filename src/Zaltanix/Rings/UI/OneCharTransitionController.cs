/*
 * Shows exactly one widget from the menus list at a time, chosen by a menu status. UpdateData
 * shifts the current status into lastStatus, stores the new one and calls RefreshStatus. That
 * method disables every widget, then enables the widget whose status matches. It does so
 * immediately when the status did not change, and otherwise through a coroutine after 0.2 seconds.
 * Only one delayed enable is kept in _enableRoutine at a time, and it is stopped before a new one
 * starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Rings.UI
{

    public class OneCharTransitionController : MonoBehaviour
    {

        public enum ONECHAR_MENU_STATUS
        {
            STATS,
            ITEM_INFO,
            CRAFTING,
            SKILLS
        }

        [Serializable]
        public class MenuWithStatus
        {
            public BaseWidget widget;
            public ONECHAR_MENU_STATUS status;
        }

        /// <summary>
        /// Both fields start at the enum default STATS, so a first UpdateData(STATS) counts as an
        /// unchanged status and enables without delay.
        /// </summary>
        ONECHAR_MENU_STATUS status;
        ONECHAR_MENU_STATUS lastStatus;
        private Coroutine _enableRoutine;



        public CraftAreaItemInfoWidget craftAreaItemInfo;
        public CraftAreaCraftingWidget craftAreaCrafting;
        public CraftAreaSkillInfoWidget craftAreaSkillInfo;

        public List<MenuWithStatus> menus;
        public void UpdateData(ONECHAR_MENU_STATUS _status)
        {
            lastStatus = status;
            status = _status;

            RefreshStatus();
        }


        IEnumerator EnableWidget(MenuWithStatus menuWidget, float _time = 0.2f)
        {
            yield return new WaitForSeconds(_time);
            menuWidget.widget.Enable();

        }
        public void RefreshStatus()
        {

            MenuWithStatus toEnable = null;
            // Taken before any widget changes; it decides between the immediate and the delayed
            // enable below.
            bool sameStatus = lastStatus == status;


            foreach (var menu in menus)
            {
                if (menu.status != status)
                {
                    menu.widget.Disable();

                }
                else
                {
                    // The matching widget is disabled as well, so every widget is hidden before
                    // one is shown again; if several entries share the status, the last one in the
                    // list is kept.
                    menu.widget.Disable();
                    toEnable = menu;

                }
            }
            // A delayed enable still pending from an earlier switch would show its old widget too.
            if (_enableRoutine != null)
            {
                StopCoroutine(_enableRoutine);
                _enableRoutine = null;
            }
            if (toEnable != null)
            {
                // For example, STATS to STATS enables at once, while STATS to CRAFTING waits 0.2
                // seconds.
                if (sameStatus)
                {
                    toEnable.widget.Enable();
                }
                else
                {
                    _enableRoutine = StartCoroutine(EnableWidget(toEnable));
                }

            }
        }
    }
}
