using System;
using System.Collections.Generic;
using Zenject;

namespace zaltanix.corebase.user
{
    /// <summary>
    /// Reads the local player's account and lets the game follow its resources.
    /// </summary>
    public class UserController
    {
        [Inject(Id = "localplayer")]
        private UserModel _model;

        private readonly List<IDisposable> _localSubscriptions = new List<IDisposable>();

        public string GetNick()
        {
            return _model.nick;
        }

        public string GetUINick()
        {
            return _model.nick;
        }

        public int GetElo()
        {
            return _model.elo;
        }

        public int GetResourceAmount(string resource)
        {
            return _model.GetResource(resource).Value;
        }

        /// <summary>
        /// Changes the amount on this device only; the server keeps its own count.
        /// </summary>
        public void AddResourceAmount(string resource, int amount)
        {
            _model.GetResource(resource).Value += amount;
        }

        /// <summary>
        /// The handler gets the current amount at once, then every change, until unsubscribed.
        /// </summary>
        public IDisposable SubscribeLocal(string resource, Action<int> handler)
        {
            IDisposable subscription = UniRx.ObservableExtensions.Subscribe(_model.GetResource(resource), handler);
            _localSubscriptions.Add(subscription);
            return subscription;
        }

        public void UnSubscribeLocal(IDisposable subscription)
        {
            subscription.Dispose();
            _localSubscriptions.Remove(subscription);
        }

        public void UnSubscribeLocalAll()
        {
            foreach (IDisposable subscription in _localSubscriptions)
                subscription.Dispose();
            _localSubscriptions.Clear();
        }
    }
}
