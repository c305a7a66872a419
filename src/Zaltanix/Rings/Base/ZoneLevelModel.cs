using System.Collections.Generic;

namespace Zaltanix.Rings.Base
{
	/// <summary>
	/// One campaign or temple level of a zone at a difficulty: its energy cost, up to five enemy
	/// waves (character templates with their levels as text) and its rewards.
	/// </summary>
	public class ZoneLevelModel
	{
		/// <summary>
		/// The characters of one wave and their levels, index by index.
		/// </summary>
		public class WaveData
		{
			public string[] waveCharacters;
			public string[] waveLevels;
		}

		public string id;
		public string zone;
		public RingsGameStaticModel.DIFFICULT_TYPE difficult;
		public int cost;
		public string[] wave1_characters;
		public string[] wave1_levels;
		public string[] wave2_characters;
		public string[] wave2_levels;
		public string[] wave3_characters;
		public string[] wave3_levels;
		public string[] wave4_characters;
		public string[] wave4_levels;
		public string[] wave5_characters;
		public string[] wave5_levels;
		public string[] reward_characters;
		public string[] reward_items;

		/// <summary>
		/// The waves that have characters, in order.
		/// </summary>
		public List<WaveData> GetWavesData()
		{
			var waves = new List<WaveData>();
			AddWave(waves, wave1_characters, wave1_levels);
			AddWave(waves, wave2_characters, wave2_levels);
			AddWave(waves, wave3_characters, wave3_levels);
			AddWave(waves, wave4_characters, wave4_levels);
			AddWave(waves, wave5_characters, wave5_levels);
			return waves;
		}

		private static void AddWave(List<WaveData> waves, string[] characters, string[] levels)
		{
			if (characters != null && characters.Length > 0)
			{
				waves.Add(new WaveData { waveCharacters = characters, waveLevels = levels });
			}
		}
	}
}
