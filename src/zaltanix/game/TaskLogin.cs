using zaltanix.corebase;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.controllers;
using zaltanix.taskmanager;
using Zaltanix.Kernel;
using Zenject;

namespace zaltanix.game {
    /// <summary>
    /// Splash-screen step that logs the player in, registering a guest on the first run; a failed
    /// login is sent as LoginErrorEvent and the step does not complete.
    /// </summary>
    public class TaskLogin : Task {
        [Inject]
        private IGameStaticModel _gameData;
        [Inject]
        private ICallGeoIp _geoIp;
        [Inject]
        private ICallUserController _userController;
        [Inject]
        private IMessageBusGlobalSubscriber _messageBus;

        protected override void DoStart() {
            _geoIp.Localize(Login, () => Login(null));
        }

        private void Login(GeoIpResult geoData) {
            if (string.IsNullOrEmpty(_gameData.LocalUserId)) {
                _userController.Register(Complete, OnLoginFailed, geoData);
            } else {
                _userController.Login(Complete, OnLoginFailed, geoData);
            }
        }

        private void OnLoginFailed(int result, int errorCode) {
            _messageBus.Notify(new LoginErrorEvent(result, errorCode));
        }
    }
}
