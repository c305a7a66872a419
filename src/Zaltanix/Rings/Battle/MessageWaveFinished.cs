using Zaltanix.Messaging;

namespace Zaltanix.Rings.Battle
{
	/// <summary>
	/// Sent when a wave is won and another one follows; waveIndex is the wave that comes next.
	/// </summary>
	public class MessageWaveFinished : IMessageBusEvent
	{
		public int waveIndex;
		public int waveCount;

		public MessageWaveFinished(int waveIndex, int waveCount)
		{
			this.waveIndex = waveIndex;
			this.waveCount = waveCount;
		}
	}
}
