// Stand-in for Photon Chat's channel: its name and the messages sent to it, with their senders.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
	public class ChatChannel
	{
		public readonly string Name;
		public readonly List<string> Senders = new List<string>();
		public readonly List<object> Messages = new List<object>();

		public ChatChannel(string name) { Name = name; }

		internal void Add(string sender, object message)
		{
			Senders.Add(sender);
			Messages.Add(message);
		}
	}
}
