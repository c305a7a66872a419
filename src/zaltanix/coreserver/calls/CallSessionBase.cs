using System;
using Zenject;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// A call made for the logged-in user: it carries the session that login returned.
    /// </summary>
    public abstract class CallSessionBase : CallBase
    {
        [Inject]
        protected CoreServerSettings serverSettings;

        public override void Call(Action<CallBase> actionOnOk = null, Action<CallBase> actionOnFail = null)
        {
            AddParameter("session", serverSettings.session);
            base.Call(actionOnOk, actionOnFail);
        }
    }
}
