using System.Collections.Generic;

/// <summary>
/// The messages a chat channel has received, oldest first, each with its sender.
/// </summary>
public class MessagesQueueModel
{
    public readonly Queue<KeyValuePair<string, string>> messages = new Queue<KeyValuePair<string, string>>();

    public void Add(string _sender, string _message)
    {
        messages.Enqueue(new KeyValuePair<string, string>(_sender, _message));
    }
}
