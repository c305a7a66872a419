// Stand-in for a video ad network's SDK: no ad network can be had, so a load finds a video at once, and a video
// shown plays for its length of game time and is then reported watched to its end.
using System;
using System.Collections;
using UnityEngine;

namespace VideoAds
{
	/// <summary>One video at a time: a load readies it, showing plays it, and the next show needs a new load.</summary>
	public static class AdNetwork
	{
		/// <summary>Seconds of game time a video plays.</summary>
		public const float VideoLength = 5f;

		public static bool IsLoaded { get; private set; }

		public static void Load(Action<bool> onLoaded)
		{
			IsLoaded = true;
			onLoaded(true);
		}

		/// <summary>Plays the loaded video at that placement, then calls back true; with none loaded, calls back false.</summary>
		public static void Show(string placement, Action<bool> onFinished)
		{
			if (!IsLoaded)
			{
				onFinished(false);
				return;
			}
			IsLoaded = false;
			AdPlayer player = new GameObject("AdVideo " + placement).AddComponent<AdPlayer>();
			player.StartCoroutine(player.Play(onFinished));
		}
	}

	/// <summary>The video on screen while it plays.</summary>
	public class AdPlayer : MonoBehaviour
	{
		internal IEnumerator Play(Action<bool> onFinished)
		{
			yield return new WaitForSeconds(AdNetwork.VideoLength);
			Destroy(gameObject);
			onFinished(true);
		}
	}
}
