using System.Collections.Generic;

namespace Zaltanix.Rings.Utils
{
	/// <summary>
	/// Small helpers shared by the Rings game code.
	/// </summary>
	public static class RingsUtils
	{
		/// <summary>
		/// Puts the list's entries in a random order, in place.
		/// </summary>
		public static void ShuffleList<T>(List<T> list)
		{
			for (int i = list.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				T entry = list[i];
				list[i] = list[j];
				list[j] = entry;
			}
		}
	}
}
