/*
 * Builds a merchant purchase request for an item and a merchant. The session is added only when
 * Call runs, so the request carries the session current at send time. On success it notifies the
 * message bus so the warehouses refresh.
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
using UnityEngine;
using Zaltanix.Rings.UI;

namespace Zaltanix.Rings.Calls.Merchant
{
	public class CallRingsMerchantBuy : CallBase
	{
        [Inject(Id = "localplayer")] public UserModel player;
        [Inject(Id = "localplayer")] public IGameDynamicModel dynamicData;
        [Inject] CoreServerSettings settings;
        [Inject] IMessageBusGlobalSubscriber _messageBus;
        
        private CallRingsMerchantBuy()
        {
            command = "Merchant/Buy";
        }

        /// <summary>
        /// MerchantId and ItemId are write-only; each set adds the value as a request parameter.
        /// </summary>
        public string MerchantId
        {
            set
            {
                AddParameter("merchant_id",value);
            }
        }

        public string ItemId
        {
            set
            {
                AddParameter("item_id", value);
            }
        }
        public override void Call(Action<CallBase> actionOnOk = null, Action<CallBase> actionOnFail = null)
        {
            AddParameter("session",settings.session);
            base.Call(actionOnOk, actionOnFail);
        }
        protected override void OnTerminatedOk()
        {
            // Sent only when the request ends well; a failure raises no warehouse refresh.
            _messageBus.Notify(new EventRefreshWarehouses());
            base.OnTerminatedOk();
        }
        public class Factory : CallCreator<CallRingsMerchantBuy>
        {
        }
    }
}
