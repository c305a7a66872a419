using System;

namespace zaltanix.chat
{
    /// <summary>
    /// A chat message that shows a character to the channel.
    /// </summary>
    public class ViewCharacterChatData
    {
        public DateTime Date { get; set; }
        public string From { get; set; }
        public string Message { get; set; }
        public string Sender { get; set; }
        public string CharacterId { get; set; }
    }
}
