using System;
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.controllers;
using zaltanix.json;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    /// <summary>
    /// Logs the stored user in. It sends the checksum of each static data section held here, and
    /// the reply brings the session, the player, its game data, and only the sections that changed.
    /// </summary>
    public class CallUserLogin : CallBase
    {
        [Inject(Id = "localplayer")]
        public UserModel player;
        [Inject(Id = "localplayer")]
        public IGameDynamicModel dynamicData;
        [Inject]
        public IGameStaticModel gameData;

        public string session;
        public long server_time;

        [Inject]
        private CoreServerSettings _settings;
        [Inject]
        private IJsonSystem _json;
        [Inject]
        private ServerTimeController _serverTime;

        public CallUserLogin()
        {
            command = "User/Login";
        }

        public override void Call(Action<CallBase> actionOnOk = null, Action<CallBase> actionOnFail = null)
        {
            AddParameter("id_user", gameData.LocalUserId);
            var crcs = new Dictionary<string, string>();
            foreach (string section in gameData.Crcs)
                crcs[section] = gameData.GetCrc(section);
            AddParameter("crcs", _json.SerializeObject(crcs));
            base.Call(actionOnOk, actionOnFail);
        }

        protected override void OnTerminatedOk()
        {
            _settings.session = session;
            gameData.LocalUserId = player.id_user;
            gameData.Save();
            _serverTime.SetServerTimestamp(server_time);
            base.OnTerminatedOk();
        }
    }
}
