using System;
using UnityEngine;
using VideoAds;

namespace zaltanix.video
{
    /// <summary>
    /// Video ads through the ad network: a video is preloaded, then shown at a placement; showing with
    /// none preloaded loads one first. Each result is logged and handed to the callback, if any.
    /// </summary>
    public class VideoAdSystem : MonoBehaviour
    {
        /// <summary>
        /// Calls back whether a video is ready to show.
        /// </summary>
        public void PreloadVideo(Action<bool> onLoaded)
        {
            AdNetwork.Load(loaded =>
            {
                Debug.Log("Video ad preload: " + (loaded ? "video ready" : "no video"));
                if (onLoaded != null)
                    onLoaded(loaded);
            });
        }

        /// <summary>
        /// Calls back whether a video was watched to its end at that placement.
        /// </summary>
        public void ShowVideo(string placement, Action<bool> onFinished = null)
        {
            if (!AdNetwork.IsLoaded)
            {
                PreloadVideo(loaded =>
                {
                    if (loaded)
                        ShowVideo(placement, onFinished);
                    else if (onFinished != null)
                        onFinished(false);
                });
                return;
            }
            Debug.Log("Video ad " + placement + ": playing");
            AdNetwork.Show(placement, watched =>
            {
                Debug.Log("Video ad " + placement + ": " + (watched ? "watched" : "not shown"));
                if (onFinished != null)
                    onFinished(watched);
            });
        }
    }
}
