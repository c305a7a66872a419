/*
 * Downloads the asset bundles that the static model lists for the platform, lowest priority value
 * first. In PlayerPrefs it records which bundle holds each asset and the last hash processed for
 * each bundle. A bundle whose stored hash matches is skipped, and a failed request shows its error
 * on the splash screen before moving on to the next bundle. UpdateProgress writes a request's
 * downloaded byte count to the same splash text until the request is done.
 */
using System.Collections;
using System.Collections.Generic;
using zaltanix.game.ui;
using zaltanix.corebase;
using zaltanix.taskmanager;
using Prime31;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;
using static zaltanix.ErrorCodes;

namespace zaltanix.kernel {
    public class TaskLoadBundles : Task {
        public SplashScreen splashScreen;
        [Inject]
        private IGameStaticModel gameModel;
        [Inject]
        private Zaltanix.Messaging.IMessageBus bus;
        /// <summary>
        /// A bundle is loaded only if its lowercased name ends with this text.
        /// </summary>
        private string platform = "android";
        protected override void DoStart()
        {
            Complete();
        }
        private IEnumerator DownloadBundles() {
            // Waits frame by frame until Unity's cache is ready before any cached download is
            // requested.
            while(!Caching.ready) {
                yield return null;
            }
            List<BundleModel> bundles = new List<BundleModel>();
            foreach (string bundleName in gameModel.Bundles) {
                string lowerBundleName = bundleName.ToLower();
                if(lowerBundleName.EndsWith(platform)){
                    BundleModel bundleModel = gameModel.GetBundleModel(bundleName);
                    bundles.Add(bundleModel);
                }
            }
            // Ascending order: a bundle with priority 1 is fetched before one with priority 3.
            bundles.Sort((x,y)=> x.priority-y.priority);
            foreach (BundleModel model in bundles) {
                // PlayerPrefs keyed by bundle name stores the last hash, once its bundle is mapped;
                // an equal hash means this version is already handled.
                var isSameVersion = PlayerPrefs.GetString(model.name, string.Empty).Equals(model.hash);
                if (isSameVersion)
                    continue;
                UnityWebRequest request;
                // A URL containing "local" in any letter case switches to the project's
                // Bundles/Build/Android folder, using the bundle name as the file name.
                if(model.URL.ToLower().Contains("local"))
                {
                    string path = "file:///" + Application.dataPath + "/Bundles/Build/Android/" + model.name;
                    request = UnityWebRequest.GetAssetBundle(path, model.HASH, model.CRC);
                }
                else
                {
                    request = UnityWebRequest.GetAssetBundle(model.URL, model.HASH, model.CRC);
                }
                yield return request.Send();
                if (request.isError) {
                    splashScreen.downloadingText.text = "Error " + request.error;
                    request.Dispose();
                    // A failed bundle keeps its old stored hash, so it is tried again on the next
                    // run.
                    continue;
                }
                AssetBundle bundle = ((DownloadHandlerAssetBundle)request.downloadHandler).assetBundle;
                var allAssets = bundle.GetAllAssetNames();
                for(int i=0;i<allAssets.Length;i++)
                {
                    // An asset path "assets/ui/icon.png" gives the key "icon", which is mapped to
                    // this bundle's name; a later bundle overwrites the key for a repeated name.
                    string[] allPath = allAssets[i].Split('/');
                    string fullName = allPath[allPath.Length-1];
                    string assetName = fullName.Substring(0, fullName.LastIndexOf('.'));
                    PlayerPrefs.SetString(assetName, model.name);
                }
                bundle.Unload(false);
                request.Dispose();
                // The hash is stored last, so a bundle counts as handled only after all of its
                // assets are mapped.
                PlayerPrefs.SetString(model.name, model.hash);
            }
            Complete();
        }

        private IEnumerator UpdateProgress(string bundleName, UnityWebRequest request) {
            while(!request.isDone) {
                splashScreen.downloadingText.text = string.Concat("Downloading: ", bundleName, " : ", request.downloadedBytes);
                yield return null;
            }
        }
    }
}
