/*
 * Builds each account call through CallFactory so its injected members are set, fills its
 * parameters and sends it. The call's callbacks are turned into plain ones for the caller.
 * Register and Login share Send, which reports a failure with the call's result and error code;
 * ChangeNick reports only the error code.
 */
namespace zaltanix.coreserver.controllers
{
    using System;
    using coreserver.calls;
    using coreserver.calls.user;
    using Zenject;

    /// <summary>
    /// The user's account calls: a failure is reported with the call's result and error code.
    /// </summary>
    public class CallUserController : ICallUserController
    {
        [Inject]
        private CallFactory _callFactory;

        public void Register(Action actionRegisterCompleted, Action<int, int> actionRegisterFailed, GeoIpResult geoData)
        {
            CallUserRegister call = _callFactory.Create<CallUserRegister>();
            call.device = UnityEngine.SystemInfo.deviceUniqueIdentifier;
            // Without geo data the country parameter is never added, so the register request goes
            // out without it.
            if (geoData != null)
                call.country = geoData.geoplugin_countryCode;
            Send(call, actionRegisterCompleted, actionRegisterFailed);
        }

        public void Login(Action actionLoginCompleted, Action<int, int> actionLoginFailed, GeoIpResult geoData)
        {
            // geoData is not used here; the country is sent only on registration.
            Send(_callFactory.Create<CallUserLogin>(), actionLoginCompleted, actionLoginFailed);
        }

        public void ChangeNick(string nick, Action actionOk, Action<int> actionError)
        {
            CallUpdateNick call = _callFactory.Create<CallUpdateNick>();
            call.nick = nick;
            call.Call(result => actionOk(), result => actionError(result.errorCode));
        }

        private static void Send(CallBase call, Action completed, Action<int, int> failed)
        {
            call.Call(result => completed(), result => failed(result.result, result.errorCode));
        }
    }
}
