/*
 * Builds a merchant refresh request for a merchant id, with the session added only when Call runs,
 * so the request carries the session current at send time.
 */
using System;
using System.ComponentModel.Design;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Kernel;
using Zaltanix.Rings.Base;
using Zenject;

namespace Zaltanix.Rings.Calls.Merchant
{
	public class CallRingsMerchantRefresh : CallBase
	{
        [Inject(Id = "localplayer")] public UserModel player;
        [Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;
        [Inject] CoreServerSettings settings;
        
        private CallRingsMerchantRefresh()
        {
            command = "Merchant/Refresh";
        }

        public string MerchantId
        {
            set
            {
                AddParameter("merchant_id",value);
            }
        }

        /// <summary>
        /// Unlike the purchase call, success here sends no event on the message bus; the override
        /// only adds the session before handing the callbacks to the base call.
        /// </summary>
        public override void Call(Action<CallBase> actionOnOk = null, Action<CallBase> actionOnFail = null)
        {
            AddParameter("session",settings.session);
            base.Call(actionOnOk, actionOnFail);
        }
        
        public class Factory : CallCreator<CallRingsMerchantRefresh>
        {
        }
    }
}
