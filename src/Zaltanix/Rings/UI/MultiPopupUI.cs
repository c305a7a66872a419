/*
 * Shows one reusable popup in one of three layouts, confirmation, alert or resource offer, chosen
 * by the data object passed in before it opens. A caller builds a MultiPopupData through one of
 * its constructors, hands it over with SetData, and then lets Initialize wire every present button
 * and call Refresh. Refresh fills the labels and shows only the button group for the chosen type.
 * Any accept or cancel press runs the matching callback from that data and then leaves the popup
 * through GoBackMenu, and FreeResources strips all listeners again.
 */
namespace Zaltanix.Rings.UI {
    using UnityEngine;
    using TMPro;
    using System;
    using Zaltanix.Core.Game.Utils;
    using Zenject;
    using Zaltanix.Core.Game.AssetsProviders;
    using UnityEngine.UI;

    public class MultiPopupUI : BasePopupUI
    {
        [Inject]
        private IAssetProvider _assetProvider;
        public TMP_Text titleLabel;
        public TMP_Text messageLabel;
        public ResourceWidget resourceWidget;

        public Button acceptConfirmationButton;
        public Button cancelConfirmationButton;

        public Button acceptResourcesButton;
        public Button cancelResourcesButton;

        public Button acceptAlertButton;

        public GameObject buttonsResources;
        public GameObject buttonsConfirmation;
        public GameObject buttonsAlert;
        MultiPopupData data;
        /// <summary>
        /// SetData must come first: Refresh reads the stored data, and with none it only logs and
        /// returns, leaving the labels and button groups as they were.
        /// </summary>
        public override void Initialize()
        {
            DoButtons();
            Refresh();
        }
        private void DoButtons() {
            // The close button is routed to OnAccept, not OnCancel, so dismissing the popup runs
            // the accept callback.
            if (closeButton != null) {
                closeButton.onClick.AddListener(OnAccept);
            }

            if (acceptConfirmationButton != null) {
                acceptConfirmationButton.onClick.AddListener(OnAccept);
            }

            if (cancelConfirmationButton != null) {
                cancelConfirmationButton.onClick.AddListener(OnCancel);
            }

            if (acceptResourcesButton != null) {
                acceptResourcesButton.onClick.AddListener(OnAccept);
            }

            if (cancelResourcesButton != null) {
                cancelResourcesButton.onClick.AddListener(OnCancel);
            }

            if (acceptAlertButton != null) {
                acceptAlertButton.onClick.AddListener(OnAccept);
            }
        }

        /// <summary>
        /// Each case switches exactly one of the three button groups on and the other two off; a
        /// MAX value matches no case and leaves the groups untouched.
        /// </summary>
        private void Refresh() {
            if (data == null) {
                Debug.LogError("DATA NULL");
                return;
            }

            titleLabel.text = data.title;
            messageLabel.text = data.message;

            switch (data.type) {
                case MultiPopupData.TYPE_POPUP.CONFIRMATION:
                    buttonsResources.SetActive(false);
                    buttonsConfirmation.SetActive(true);
                    buttonsAlert.SetActive(false);
                    break;
                case MultiPopupData.TYPE_POPUP.ALERT:
                    buttonsResources.SetActive(false);
                    buttonsConfirmation.SetActive(false);
                    buttonsAlert.SetActive(true);
                    break;
                case MultiPopupData.TYPE_POPUP.RESOURCES:
                    // Only the resources layout reads resourceID and amount: the icon is looked up
                    // from the resource id through the asset provider, and the amount is shown in
                    // the widget.
                    ResourceWidgetData resourceData = new ResourceWidgetData(WidgetHelpers.GetCraftingIcon(data.resourceID, _assetProvider), data.amount, 0, null);
                    resourceWidget.Initialize(resourceData);

                    buttonsResources.SetActive(true);
                    buttonsConfirmation.SetActive(false);
                    buttonsAlert.SetActive(false);
                    break;
            }
        }
        public void SetData(MultiPopupData _data) {
            this.data = _data;
        }

        /// <summary>
        /// Plays the confirm sound when the audio singleton exists, runs the accept callback if one
        /// was set, then closes; OnCancel does the same without the sound.
        /// </summary>
        private void OnAccept() {
            if (AudioCollection._instance != null) {
                AudioCollection._instance.Play(ConfigAudio.confirm);
            }
            if (data.acceptCallback != null) {
                data.acceptCallback();
            }
            GoBackMenu();
        }
        private void OnCancel()
        {
            if (data.cancelCallback != null) {
                data.cancelCallback();
            }
            GoBackMenu();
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
            FreeButtons();
        }
        /// <summary>
        /// UnityEvent listeners add up, so clearing them here keeps a later Initialize on the same
        /// instance from calling OnAccept or OnCancel twice per click.
        /// </summary>
        private void FreeButtons() {
            if (closeButton != null) {
                closeButton.onClick.RemoveAllListeners();
            }
            if (acceptConfirmationButton != null) {
                acceptConfirmationButton.onClick.RemoveAllListeners();
            }
            if (cancelConfirmationButton != null) {
                cancelConfirmationButton.onClick.RemoveAllListeners();
            }
            if (acceptResourcesButton != null) {
                acceptResourcesButton.onClick.RemoveAllListeners();
            }
            if (cancelResourcesButton != null) {
                cancelResourcesButton.onClick.RemoveAllListeners();
            }
            if (acceptAlertButton != null) {
                acceptAlertButton.onClick.RemoveAllListeners();
            }
        }
    }

    public class MultiPopupData
    {
        public enum TYPE_POPUP {
            RESOURCES,
            CONFIRMATION,
            ALERT,
            MAX,
        }
        public TYPE_POPUP type;
        public String title;
        public String message;
        public string resourceID;
        public int amount;
        public Action acceptCallback;
        public Action cancelCallback;
        /// <summary>
        /// The overload picks the layout: two callbacks give CONFIRMATION, one callback gives ALERT
        /// with no cancel action, and two callbacks plus a resource id and an amount give
        /// RESOURCES. For the first two layouts, amount is set to -1, and Refresh never reads the
        /// resource fields.
        /// </summary>
        public MultiPopupData(string _title, string _message, Action _acceptCallback, Action _cancelCallback) {
            type = TYPE_POPUP.CONFIRMATION;
            title = _title;
            message = _message;
            resourceID = string.Empty;
            amount = -1;
            acceptCallback = _acceptCallback;
            cancelCallback = _cancelCallback;
        }
        public MultiPopupData(string _title, string _message, Action _callback)
        {
            type = TYPE_POPUP.ALERT;
            title = _title;
            message = _message;
            resourceID = string.Empty;
            amount = -1;
            acceptCallback = _callback;
            cancelCallback = null;
        }
        public MultiPopupData(string _title, string _message, Action _acceptCallback, Action _cancelCallback, string _resourceID, int _amount) {
            type = TYPE_POPUP.RESOURCES;
            title = _title;
            message = _message;
            resourceID = _resourceID;
            amount = _amount;
            acceptCallback = _acceptCallback;
            cancelCallback = _cancelCallback;
        }
    }
}
