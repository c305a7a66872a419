using zaltanix.taskmanager;
using Zenject;

/// <summary>
/// Loading step that connects the chat and, once connected, joins the default channel.
/// </summary>
public class TaskConnectChat : Task
{
    [Inject]
    private IChatController _chat;

    protected override void DoStart()
    {
        _chat.SubscribeToChatConnected(OnChatConnected);
        _chat.Connect();
        Complete();
    }

    private void OnChatConnected()
    {
        _chat.UnSubscribeToChatConnected(OnChatConnected);
        _chat.SuscribeToChannel(ChatChannelsController.TYPE_CHANNEL.DEFAULT.ToString());
    }
}
