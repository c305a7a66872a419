// Stand-in for Photon Chat's client: no chat server can be had, so the clients of this process chat with each other.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ExitGames.Client.Photon.Chat
{
	/// <summary>
	/// A connected client gets at once, through its listener, what is published to the channels it
	/// subscribed (its own messages too) and the private messages sent to its user id.
	/// </summary>
	public class ChatClient
	{
		private static readonly List<ChatClient> _connected = new List<ChatClient>();
		private static readonly Dictionary<string, ChatChannel> _history = new Dictionary<string, ChatChannel>();

		private readonly IChatClientListener _listener;

		/// <summary>The channels this client subscribed, with what it got in them.</summary>
		public readonly Dictionary<string, ChatChannel> PublicChannels = new Dictionary<string, ChatChannel>();

		public ChatClient(IChatClientListener listener) { _listener = listener; }

		public string UserId { get; private set; }

		public bool CanChat { get { return _connected.Contains(this); } }

		public int Status { get; private set; }

		public bool Connect(string userId)
		{
			UserId = userId;
			if (!CanChat)
				_connected.Add(this);
			_listener.OnConnected();
			return true;
		}

		public void Disconnect()
		{
			if (!_connected.Remove(this))
				return;
			PublicChannels.Clear();
			_listener.OnDisconnected();
		}

		/// <summary>Joins the channels; each first gets up to messagesFromHistory of its earlier messages (-1: all).</summary>
		public bool Subscribe(string[] channels, int messagesFromHistory = 0)
		{
			if (!CanChat)
				return false;
			foreach (string name in channels)
				PublicChannels[name] = new ChatChannel(name);
			_listener.OnSubscribed(channels, channels.Select(c => true).ToArray());
			foreach (string name in channels)
			{
				if (messagesFromHistory == 0 || !_history.TryGetValue(name, out ChatChannel earlier))
					continue;
				int skip = messagesFromHistory < 0 ? 0 : Math.Max(0, earlier.Messages.Count - messagesFromHistory);
				Deliver(name, earlier.Senders.Skip(skip).ToArray(), earlier.Messages.Skip(skip).ToArray());
			}
			return true;
		}

		public bool Unsubscribe(string[] channels)
		{
			if (!CanChat)
				return false;
			foreach (string name in channels)
				PublicChannels.Remove(name);
			_listener.OnUnsubscribed(channels);
			return true;
		}

		public bool PublishMessage(string channelName, object message)
		{
			if (!CanChat || !PublicChannels.ContainsKey(channelName))
				return false;
			if (!_history.TryGetValue(channelName, out ChatChannel channel))
				_history[channelName] = channel = new ChatChannel(channelName);
			channel.Add(UserId, message);
			foreach (ChatClient client in _connected.Where(c => c.PublicChannels.ContainsKey(channelName)).ToList())
				client.Deliver(channelName, new[] { UserId }, new[] { message });
			return true;
		}

		public bool SendPrivateMessage(string target, object message)
		{
			if (!CanChat)
				return false;
			string channelName = UserId + ":" + target;
			foreach (ChatClient client in _connected.Where(c => c == this || c.UserId == target).ToList())
				client._listener.OnPrivateMessage(UserId, message, channelName);
			return true;
		}

		public bool SetOnlineStatus(int status)
		{
			if (!CanChat)
				return false;
			Status = status;
			return true;
		}

		private void Deliver(string channelName, string[] senders, object[] messages)
		{
			if (messages.Length == 0)
				return;
			for (int i = 0; i < messages.Length; i++)
				PublicChannels[channelName].Add(senders[i], messages[i]);
			_listener.OnGetMessages(channelName, senders, messages);
		}
	}
}
