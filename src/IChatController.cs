using System;
using ExitGames.Client.Photon.Chat;

/// <summary>
/// Chat controller built on the Photon Chat listener; the paired Subscribe and UnSubscribe methods
/// add and remove callbacks for each chat event.
/// </summary>
public interface IChatController : IChatClientListener
{
    void SetChannelController(ChatChannelsController _controller);
    ChatChannelsController GetChannelController();

    void Connect();
    void Disconnect();
    void Reconnect();

    /// <summary>
    /// Sends to a channel by name.
    /// </summary>
    void SendMessageChat(string _channelName, string _message);

    void SetStatus(int _status);

    /// <summary>
    /// Sends to one user, named by _destiny.
    /// </summary>
    void SendPrivateMessage(string _destiny, string _message);

    /// <summary>
    /// This method notifies a user of something.
    /// </summary>
    /// <remarks>
    /// This method tries to send the message to a user with Chat.status == online or invisible.
    /// Actual delivery to online recipients can't be guaranteed.
    /// Watch your client's state to know if your chat is ready to send messages. Any unsent messages will get cleared
    /// as soon as you leave the chat and connect again.
    /// </remarks>
    void NotifyMessage(string _channelName, string _message);

    /// <summary>
    /// history sets how many earlier messages are asked for when joining; it defaults to 0.
    /// </summary>
    void SuscribeToChannel(string _channelName, int history = 0);
    void UnsubscribeToChannel(string _channelName);

    /// <summary>
    /// The callbacks take two strings per message.
    /// </summary>
    void SubscribeToMessage(Action<string, string> _onMessageChat);
    void UnSubscribeToMessage(Action<string, string> _onMessageChat);

    void SubscribeToPrivateMessage(Action<string, string> _onPrivateChat);
    void UnSubscribeToPrivateMessage(Action<string, string> _onPrivateChat);

    void SubscribeToChatConnected(Action _onChatConnected);
    void UnSubscribeToChatConnected(Action _onChatConnected);

    void SubscribeToChatDisconnected(Action _onChatDisconnected);
    void UnSubscribeToChatDisconnected(Action _onChatDisconnected);

    void SubscribeToChatStopReconnect(Action _onChatStopReconnect);
    void UnSubscribeToChatStopReconnect(Action _onChatStopReconnect);

    void SubscribeToChatSubscribed(Action _onChatSubscribed);
    void UnSubscribeToChatSubscribed(Action _onChatSubscribed);

    /// <summary>
    /// Check ExistQueue before GetQueue to see whether a channel has a message queue.
    /// </summary>
    bool ExistQueue(string _channelName);
    MessagesQueueModel GetQueue(string _channelName);

    bool IsChatConnected();
    /// <summary>
    /// Tells whether automatic reconnection may happen; SetReconnectionAllowed switches it.
    /// </summary>
    bool IsReconnectionAllowed();
    void SetReconnectionAllowed(bool _allowed);

    ChatClient getChatClient();

    int GetLastStatus();

    void SubscribeToDoReconnect(Action _onReconnect);
    void UnSubscribeToDoReconnect(Action _onReconnect);

    void SubscribeToDoWaitAndConnect(Action _onWaitAndConnect);
    void UnSubscribeToDoWaitAndConnect(Action _onWaitAndConnect);
}
