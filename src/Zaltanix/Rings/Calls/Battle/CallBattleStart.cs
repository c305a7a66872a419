using UnityEngine;
using Zaltanix.Messaging;
using Zenject;
using zaltanix.corebase.user;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;

namespace Zaltanix.Rings.Calls.Battle
{
    /// <summary>
    /// Starts a level on the server, for the session of when it is sent. Level and characters go
    /// through write-only properties.
    /// </summary>
    public class CallBattleStart : CallSessionBase
    {
        [Inject(Id="localplayer")] public UserModel player;
		
		[Inject]
        public CallBattleStart(CoreServerSettings settings)
		{
            command = "User/StartLevel";
			AddParameter( "session", settings.session );
		}

        public string level{
            set{ AddParameter("level",value); }
        }

        /// <summary>
        /// Expects a comma-joined id list like the one StartBattle builds.
        /// </summary>
        public string characters{
            set{ AddParameter("characters",value); }
        }

        public class Factory : CallCreator<CallBattleStart>
        {
        }
        
	}
}
