/*
 * Fetches the player's location with one GET on the settings' geo-IP URL. The request runs as a
 * coroutine on the web-call engine, so Localize returns at once and one of the two callbacks is
 * called later.
 */
using System;
using System.Collections;
using zaltanix.json;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace zaltanix.coreserver.calls
{
    /// <summary>
    /// Asks the geo-IP service where the player is.
    /// </summary>
    public class CallGeoIp : ICallGeoIp
    {
        [Inject]
        private CoreServerSettings _settings;
        [Inject]
        private IJsonSystem _json;
        [Inject]
        private engine.WebCallJsonEngine _engine;

        public void Localize(Action<GeoIpResult> onOk, Action onFail)
        {
            _engine.StartCoroutine(Request(onOk, onFail));
        }

        private IEnumerator Request(Action<GeoIpResult> onOk, Action onFail)
        {
            UnityWebRequest request = UnityWebRequest.Get(_settings.geoIpURL);
            yield return request.Send();
            GeoIpResult result = null;
            if (!request.isError)
            {
                try
                {
                    result = _json.DeserializeObject<GeoIpResult>(request.downloadHandler.text);
                }
                catch (Exception e)
                {
                    Debug.LogError("Unable to read the geo-IP reply: " + e.Message);
                }
            }
            // A network error, an exception while parsing, or a reply that parses to null all
            // leave result null. Each of these ends in onFail, so the caller is told of every
            // failure the same way.
            if (result != null)
                onOk(result);
            else
                onFail();
        }
    }
}
