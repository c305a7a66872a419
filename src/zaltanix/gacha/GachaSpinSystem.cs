/*
 * Checks a gacha spin on the client and, if every check passes, sends the launch request.
 * LaunchSpin checks in order that the spin exists, that it is active, that server time falls
 * inside its window, and that the user holds enough of its resource. The first failed check
 * reports its error code and stops. Otherwise it resolves the request from the container, sets the
 * spin id, and reports either the returned prizes or one generic call error through the supplied
 * callbacks.
 */
using zaltanix.coreserver;
using zaltanix.coreserver.controllers;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.gachas;
using Zenject;

namespace zaltanix.gacha
{
    public class GachaSpinSystem
    {
        public delegate void OnSpinSuccess(GachaPrizesModel[] prizes);

        public delegate void OnSpinError(int errorCode);

        [Inject] private DiContainer _zenject;
        [Inject] private IGameStaticModel _gameStaticModel;
        [Inject] private ServerTimeController _serverTime;
        [Inject] private UserController _userController;
        
        public void LaunchSpin(string spinId, OnSpinSuccess spinSuccessCallback, OnSpinError spinErrorCallback)
        {
            // check spin id
            var spinData = _gameStaticModel.GetGachaSpin(spinId);
            if (spinData == null)
            {
                CallSpinErrorCallback(ErrorCodes.SpinNotFound, spinErrorCallback);
                return;
            }
            // check spin active
            if (spinData.active == false)
            {
                CallSpinErrorCallback(ErrorCodes.SpinNotActive, spinErrorCallback);
                return;
            }
            // check spin date
            var now = _serverTime.GetServerTime();
            // start_date is inclusive and end_date is exclusive. With start 100 and end 200, a
            // time of 100 passes and a time of 200 fails.
            if (now < spinData.start_date || now >= spinData.end_date)
            {
                CallSpinErrorCallback(ErrorCodes.SpinInvalidDate, spinErrorCallback);
                return;
            }
            // check resources
            var resourceName = spinData.resource;
            var currentResourceAmount = _userController.GetResourceAmount(resourceName);
            // An equal amount is enough, so holding 5 against a cost of 5 passes.
            if (currentResourceAmount < spinData.amount)
            {
                CallSpinErrorCallback(ErrorCodes.SpinNotEnoughResources, spinErrorCallback);
                return;
            }
            // make the call to launch the spin
            var call = _zenject.Resolve<CallSpinLaunch>();
            call.spin = spinId;
            call.Call(callObject =>
            {
                var spinLaunchCall = (CallSpinLaunch) callObject;
                // The success callback receives the prizes array the call populated. A null
                // success callback is skipped.
                spinSuccessCallback?.Invoke(spinLaunchCall.prizes);
            }, callObject =>
            {
                // Every call failure maps to ResultCallError, so no other detail of the failure
                // reaches the caller.
                CallSpinErrorCallback(ErrorCodes.ResultCallError, spinErrorCallback);
            });
        }
        
        /// <summary>
        /// The null check lets callers pass no error callback.
        /// </summary>
        private void CallSpinErrorCallback(int errorCode, OnSpinError spinErrorCallback)
        {
            spinErrorCallback?.Invoke(errorCode);   
        }
    }
}
