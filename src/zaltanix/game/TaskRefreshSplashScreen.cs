/*
 * Handles login errors for the splash screen. An error with code ClientVersionRequireUpdate brings
 * up a native Android alert asking for an update, and its button opens the store URL from
 * GameSettings. Any other error is written on the splash screen together with its result and code.
 * The task completes as soon as it starts, and the subscription stays in place until the object is
 * destroyed.
 */
using zaltanix.game.ui;
using zaltanix.corebase;
using zaltanix.kernel;
using zaltanix.taskmanager;
using Prime31;
using UnityEngine;
using Zenject;
using static zaltanix.ErrorCodes;
using Zaltanix.Kernel;

namespace zaltanix.game {
    public class TaskRefreshSplashScreen : Task {
        public SplashScreen splashScreen;
        [Inject]
        private IGameStaticModel _gameData;
        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;
        [Inject]
        private GameSettings _gameSettings;

        [Inject]
        private void OnInject(){
            _messageBus.Subscribe<LoginErrorEvent>(OnLoginError);
        }

        /// <summary>
        /// Removes both the bus handler and the alert handler, so a destroyed task gets no more
        /// callbacks.
        /// </summary>
        void OnDestroy() {
            _messageBus.UnSubscribe<LoginErrorEvent>(OnLoginError);
            EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClicked;
        }

        protected override void DoStart(){
            Complete();
        }

        public void OnLoginError(Zaltanix.Messaging.IMessageBusEvent busEvent) {
            // The cast relies on this handler being subscribed only for LoginErrorEvent.
            LoginErrorEvent loginError = (LoginErrorEvent) busEvent;
            if (loginError.errorCode == ErrorCodes.ClientVersionRequireUpdate) {
                ForceUpdate();
            } else {
                splashScreen.ShowError("LOGIN ERROR\nResult = " + loginError.result + "\nError code = " + loginError.errorCode);
            }
        }

        /// <summary>
        /// Virtual, so a subclass may replace how the update is requested.
        /// </summary>
        protected virtual void ForceUpdate() {
            Debug.LogError("Se requiere actualizar la version del cliente");
            // Removed first, so repeated errors keep a single handler on the event.
            EtceteraAndroidManager.alertButtonClickedEvent -= OnAlertButtonClicked;
            EtceteraAndroidManager.alertButtonClickedEvent += OnAlertButtonClicked;
            // Title, description and button text all come from the "UI" language table.
            Prime31.EtceteraAndroid.showAlert(Language.Get("UI_FORCE_UPDATE_TITLE","UI"),Language.Get("UI_FORCE_UPDATE_DESCRIPTION","UI"),Language.Get("UI_FORCE_UPDATE_BUTTON","UI"));
        }

        private void OnAlertButtonClicked(string s) {
            // Any button on the alert opens the store link; the label passed in as s is ignored.
            Application.OpenURL(_gameSettings.URL_GOOGLE_PLAY);
        }
    }
}
