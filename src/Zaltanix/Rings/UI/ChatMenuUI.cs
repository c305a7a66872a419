/*
 * Keeps a chat label in step with the chat controller: Initialize subscribes and draws once, each
 * incoming message redraws the whole label, and FreeResources unsubscribes.
 */
using System.Linq;
using TMPro;
using Zenject;

namespace Zaltanix.Rings.UI
{
    /// <summary>
    /// Chat screen: the default channel's messages, oldest first, each after its sender.
    /// </summary>
    public class ChatMenuUI : BaseMenuUI
    {
        [Inject]
        private IChatController _chat;

        public TMP_Text messagesLabel;

        private static string Channel { get { return ChatChannelsController.TYPE_CHANNEL.DEFAULT.ToString(); } }

        public override void Initialize()
        {
            base.Initialize();
            _chat.SubscribeToMessage(OnMessage);
            Refresh();
        }

        public override void FreeResources()
        {
            base.FreeResources();
            _chat.UnSubscribeToMessage(OnMessage);
        }

        private void OnMessage(string _sender, string _message)
        {
            Refresh();
        }

        private void Refresh()
        {
            // Rebuilds all text from the stored queue rather than appending the new message, so a
            // pair with key P1 and value hi shows as "P1: hi"; a channel with no queue empties the
            // label.
            messagesLabel.text = _chat.ExistQueue(Channel)
                ? string.Join("\n", _chat.GetQueue(Channel).messages.Select(m => m.Key + ": " + m.Value))
                : string.Empty;
        }

        protected override void BlockingMenu()
        {
        }

        protected override void UnBlockingMenu()
        {
        }
    }
}
