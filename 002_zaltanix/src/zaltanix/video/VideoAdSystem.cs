using System;
using UnityEngine;

namespace zaltanix.video
{
    /// <summary>
    /// Video ads. No ad network is here, so no video ever loads or plays: each request is logged and
    /// answered with false.
    /// </summary>
    public class VideoAdSystem
    {
        /// <summary>
        /// Calls back whether a video is ready to show.
        /// </summary>
        public void PreloadVideo(Action<bool> onLoaded)
        {
            Debug.Log("Video ad preload: no video available");
            if (onLoaded != null)
                onLoaded(false);
        }

        /// <summary>
        /// Calls back whether a video was watched to its end at that placement.
        /// </summary>
        public void ShowVideo(string placement, Action<bool> onFinished = null)
        {
            Debug.Log("Video ad " + placement + ": no video available");
            if (onFinished != null)
                onFinished(false);
        }
    }
}
