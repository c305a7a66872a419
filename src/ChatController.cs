/*
 * Connects a Photon ChatClient as the local user id, and is itself that client's listener, so the
 * client's callbacks (OnConnected, OnSubscribed, OnGetMessages and the rest) run here. Those
 * callbacks keep a MessagesQueueModel for each channel that subscribed successfully and pass
 * events on to the delegates filled by the Subscribe methods. Reconnect and OnDisconnected share
 * the _reconnectionAllowed flag. While it is false, a disconnect only raises the disconnected
 * event, and Reconnect raises the stop-reconnect event instead of connecting.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon.Chat;
using zaltanix.corebase;
using Zenject;

/// <summary>
/// The game's chat over a Photon chat client, as the local user: it keeps each subscribed channel's
/// messages and tells its subscribers what the client reports.
/// </summary>
public class ChatController : IChatController
{
    /// <summary>
    /// Set by Zenject after the constructor runs, so Connect works only once the container has
    /// injected this object.
    /// </summary>
    [Inject]
    private IGameStaticModel _gameStaticModel;

    /// <summary>
    /// Created once, in the constructor; Disconnect and Connect reuse this same client.
    /// </summary>
    private ChatClient _chatClient;
    private ChatChannelsController _channelController;
    private readonly Dictionary<string, MessagesQueueModel> _queues = new Dictionary<string, MessagesQueueModel>();
    /// <summary>
    /// Starts true, so until SetReconnectionAllowed(false) is called, every disconnect also raises
    /// the wait-and-connect event.
    /// </summary>
    private bool _reconnectionAllowed = true;
    /// <summary>
    /// Kept so GetLastStatus can report it; 0 until SetStatus is first called.
    /// </summary>
    private int _lastStatus;

    /// <summary>
    /// Multicast delegates that stay null until something subscribes; a handler added twice runs
    /// twice, and each removal takes off one copy.
    /// </summary>
    private Action<string, string> _onMessageChat;
    private Action<string, string> _onPrivateChat;
    private Action _onChatConnected;
    private Action _onChatDisconnected;
    private Action _onChatStopReconnect;
    private Action _onChatSubscribed;
    private Action _onReconnect;
    private Action _onWaitAndConnect;

    public ChatController()
    {
        _chatClient = new ChatClient(this);
    }

    public void SetChannelController(ChatChannelsController _controller) { _channelController = _controller; }
    public ChatChannelsController GetChannelController() { return _channelController; }

    public void Connect()
    {
        _chatClient.Connect(_gameStaticModel.LocalUserId);
    }

    public void Disconnect()
    {
        _chatClient.Disconnect();
    }

    /// <summary>
    /// Connects again when reconnection is allowed; otherwise tells that reconnecting stopped.
    /// </summary>
    public void Reconnect()
    {
        if (!_reconnectionAllowed)
        {
            Raise(_onChatStopReconnect);
            return;
        }
        // Subscribers hear of the reconnection before the old connection is dropped and a new one
        // is opened under the same user id.
        Raise(_onReconnect);
        Disconnect();
        Connect();
    }

    public void SendMessageChat(string _channelName, string _message)
    {
        _chatClient.PublishMessage(_channelName, _message);
    }

    public void SetStatus(int _status)
    {
        // Stored before the client is called, so GetLastStatus returns this value whatever the
        // client does with it.
        _lastStatus = _status;
        _chatClient.SetOnlineStatus(_status);
    }

    public void SendPrivateMessage(string _destiny, string _message)
    {
        _chatClient.SendPrivateMessage(_destiny, _message);
    }

    public void NotifyMessage(string _channelName, string _message)
    {
        // Publishes exactly as SendMessageChat does.
        _chatClient.PublishMessage(_channelName, _message);
    }

    public void SuscribeToChannel(string _channelName, int history = 0)
    {
        _chatClient.Subscribe(new[] { _channelName }, history);
    }

    public void UnsubscribeToChannel(string _channelName)
    {
        _chatClient.Unsubscribe(new[] { _channelName });
    }

    public void SubscribeToMessage(Action<string, string> _onMessageChat) { this._onMessageChat += _onMessageChat; }
    public void UnSubscribeToMessage(Action<string, string> _onMessageChat) { this._onMessageChat -= _onMessageChat; }

    public void SubscribeToPrivateMessage(Action<string, string> _onPrivateChat) { this._onPrivateChat += _onPrivateChat; }
    public void UnSubscribeToPrivateMessage(Action<string, string> _onPrivateChat) { this._onPrivateChat -= _onPrivateChat; }

    public void SubscribeToChatConnected(Action _onChatConnected) { this._onChatConnected += _onChatConnected; }
    public void UnSubscribeToChatConnected(Action _onChatConnected) { this._onChatConnected -= _onChatConnected; }

    public void SubscribeToChatDisconnected(Action _onChatDisconnected) { this._onChatDisconnected += _onChatDisconnected; }
    public void UnSubscribeToChatDisconnected(Action _onChatDisconnected) { this._onChatDisconnected -= _onChatDisconnected; }

    public void SubscribeToChatStopReconnect(Action _onChatStopReconnect) { this._onChatStopReconnect += _onChatStopReconnect; }
    public void UnSubscribeToChatStopReconnect(Action _onChatStopReconnect) { this._onChatStopReconnect -= _onChatStopReconnect; }

    public void SubscribeToChatSubscribed(Action _onChatSubscribed) { this._onChatSubscribed += _onChatSubscribed; }
    public void UnSubscribeToChatSubscribed(Action _onChatSubscribed) { this._onChatSubscribed -= _onChatSubscribed; }

    public void SubscribeToDoReconnect(Action _onReconnect) { this._onReconnect += _onReconnect; }
    public void UnSubscribeToDoReconnect(Action _onReconnect) { this._onReconnect -= _onReconnect; }

    public void SubscribeToDoWaitAndConnect(Action _onWaitAndConnect) { this._onWaitAndConnect += _onWaitAndConnect; }
    public void UnSubscribeToDoWaitAndConnect(Action _onWaitAndConnect) { this._onWaitAndConnect -= _onWaitAndConnect; }

    public bool ExistQueue(string _channelName)
    {
        return _queues.ContainsKey(_channelName);
    }

    public MessagesQueueModel GetQueue(string _channelName)
    {
        // Throws KeyNotFoundException for a channel with no queue; call ExistQueue first.
        return _queues[_channelName];
    }

    public bool IsChatConnected()
    {
        return _chatClient.CanChat;
    }

    public bool IsReconnectionAllowed()
    {
        return _reconnectionAllowed;
    }

    public void SetReconnectionAllowed(bool _allowed)
    {
        _reconnectionAllowed = _allowed;
    }

    public ChatClient getChatClient()
    {
        return _chatClient;
    }

    public int GetLastStatus()
    {
        return _lastStatus;
    }

    public void OnConnected()
    {
        Raise(_onChatConnected);
    }

    /// <summary>
    /// When reconnection is allowed, asks the subscribers to wait and connect again.
    /// </summary>
    public void OnDisconnected()
    {
        // Disconnected subscribers are told first, then wait-and-connect is raised only while
        // reconnection is allowed.
        Raise(_onChatDisconnected);
        if (_reconnectionAllowed)
        {
            Raise(_onWaitAndConnect);
        }
    }

    public void OnSubscribed(string[] channels, bool[] results)
    {
        for (int i = 0; i < channels.Length; i++)
        {
            // results runs parallel to channels. A failed subscription gets no queue, and an
            // existing queue is kept, so its messages survive a repeated subscribe. The subscribed
            // event is raised once per callback, even when every subscription failed.
            if (results[i] && !_queues.ContainsKey(channels[i]))
            {
                _queues[channels[i]] = new MessagesQueueModel();
            }
        }
        Raise(_onChatSubscribed);
    }

    public void OnUnsubscribed(string[] channels)
    {
        foreach (string channel in channels)
        {
            // Removing a channel that has no queue does nothing.
            _queues.Remove(channel);
        }
    }

    public void OnGetMessages(string channelName, string[] senders, object[] messages)
    {
        // senders runs parallel to messages. Example: messages ["hi", 5] from ["a", "b"] on a
        // queued channel store (a, "hi") and (b, "5") and call the handler twice. On a channel
        // with no queue, nothing is stored but the handler is still called.
        for (int i = 0; i < messages.Length; i++)
        {
            string message = messages[i].ToString();
            if (_queues.ContainsKey(channelName))
            {
                _queues[channelName].Add(senders[i], message);
            }
            if (_onMessageChat != null)
            {
                _onMessageChat(senders[i], message);
            }
        }
    }

    public void OnPrivateMessage(string sender, object message, string channelName)
    {
        if (_onPrivateChat != null)
        {
            // The channel name is not passed on to subscribers.
            _onPrivateChat(sender, message.ToString());
        }
    }

    /// <summary>
    /// Skips a delegate that has no subscribers.
    /// </summary>
    private static void Raise(Action _event)
    {
        if (_event != null)
        {
            _event();
        }
    }
}
