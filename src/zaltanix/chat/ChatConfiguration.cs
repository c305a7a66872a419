using Newtonsoft.Json;

namespace zaltanix.chat
{
    /// <summary>
    /// How structured data travels as the text of a chat message.
    /// </summary>
    public static class ChatConfiguration
    {
        public static string SendData(ViewCharacterChatData _data)
        {
            return JsonConvert.SerializeObject(_data);
        }
    }
}
