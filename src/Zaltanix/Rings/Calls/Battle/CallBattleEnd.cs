using UnityEngine;
using Zaltanix.Messaging;
using Zaltanix.Kernel;
using Zenject;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.corebase;

using System;
using zaltanix.coreserver.calls.gachas;
using Zaltanix.Rings.Base;

namespace Zaltanix.Rings.Calls.Battle
{
    /// <summary>
    /// Ends a level on the server, for the session of when it is sent. An empty killed list is set
    /// when the call is built.
    /// </summary>
    public class CallBattleEnd : CallSessionBase
    {
        [Inject(Id="localplayer")] public UserModel player;
        [Inject(Id="localplayer")] public IGameDynamicModel dynamicData;
        [Inject] IMessageBusGlobalSubscriber _messageBus;
		
		[Inject]
		public CallBattleEnd(CoreServerSettings settings)
		{
            command = "User/EndLevel";
			AddParameter( "session", settings.session );
            // Starting with an empty string lets AddKilledEnemy append without a null
            // check.
            AddParameter( "killed", String.Empty );
		}

        public string level{
            set{ AddParameter("level",value); }
        }
        public class Factory : CallCreator<CallBattleEnd>
        {
        }

        public GachaPrizesModel[] loot;

        /// <summary>
        /// Stores a flat id,level list. For example, ("orc",3) and then ("elf",5) gives
        /// "orc,3,elf,5".
        /// </summary>
        public void AddKilledEnemy(string enemyId, int enemyLevel){
            var current = callParameters["killed"];
            if(current!=string.Empty){
                current += ",";
            }
            current = current +enemyId+","+enemyLevel.ToString();
            callParameters["killed"] = current;
        }

        public void ClearEnemiesKilled(){
            callParameters["killed"] = String.Empty;
        }

        /// <summary>
        /// Subscribers get the loot event before the base class finishes handling success.
        /// </summary>
        protected override void OnTerminatedOk()
        {
            _messageBus.Notify(new EventGachaCallSuccessful(loot));
            base.OnTerminatedOk();
        }
		
	}
}
