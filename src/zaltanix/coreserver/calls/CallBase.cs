using System;
using System.Collections.Generic;
using zaltanix.coreserver.engine;
using Newtonsoft.Json;
using Zenject;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// One request to the game server: a command with its parameters, sent by the web call engine.
    /// The reply is read into the call's public fields; result 1 means it succeeded.
    /// </summary>
    public abstract class CallBase
    {
        public enum ePriority
        {
            PRIORITY_NOW,
            PRIORITY_NORMAL
        }

        public const int RESULT_OK = 1;

        [JsonIgnore]
        public string command;
        [JsonIgnore]
        public Dictionary<string, string> callParameters = new Dictionary<string, string>();
        [JsonIgnore]
        public ePriority priority = ePriority.PRIORITY_NORMAL;
        [JsonIgnore]
        public int leftTries;

        public int result;
        public int errorCode;

        [Inject]
        private IWebCallEngine _engine;

        private Action<CallBase> _actionOnOk;
        private Action<CallBase> _actionOnFail;

        public void AddParameter(string key, string value)
        {
            callParameters[key] = value;
        }

        public virtual void Call(Action<CallBase> actionOnOk = null, Action<CallBase> actionOnFail = null)
        {
            _actionOnOk = actionOnOk;
            _actionOnFail = actionOnFail;
            result = 0;
            errorCode = ErrorCodes.None;
            _engine.AddNewCall(this);
        }

        /// <summary>
        /// Called by the engine once the reply, or the failure, is in.
        /// </summary>
        public void ProcessResult()
        {
            if (result == RESULT_OK)
                OnTerminatedOk();
            else
                OnTerminatedFail();
        }

        protected virtual void OnTerminatedOk()
        {
            if (_actionOnOk != null)
                _actionOnOk(this);
        }

        protected virtual void OnTerminatedFail()
        {
            if (_actionOnFail != null)
                _actionOnFail(this);
        }
    }
}
