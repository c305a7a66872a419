// Stand-in for Photon Chat's listener: what a chat client tells its owner.
namespace ExitGames.Client.Photon.Chat
{
	public interface IChatClientListener
	{
		void OnConnected();

		void OnDisconnected();

		void OnSubscribed(string[] channels, bool[] results);

		void OnUnsubscribed(string[] channels);

		/// <summary>New messages of a subscribed channel, each with its sender.</summary>
		void OnGetMessages(string channelName, string[] senders, object[] messages);

		void OnPrivateMessage(string sender, object message, string channelName);
	}
}
