/*
 * Sends server calls as signed form posts and writes each response back onto the call object.
 * Calls marked PRIORITY_NOW get their own coroutine at once; all others go to the injected
 * scheduler, which a polling coroutine drains one call at a time. On network error a call is
 * resent until its tries run out, then finishes with result 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Zaltanix.Core.Analytics;
using zaltanix.security;
using Zenject;
using zaltanix.json;

namespace zaltanix.coreserver.engine
{
    public class WebCallJsonEngine : MonoBehaviour,  IWebCallEngine
    {
        [HideInInspector]
        [Inject]
        public IWebCallScheduler _scheduler;
        [HideInInspector]
        [Inject]
        public ISecuritySigner signer;
        [HideInInspector]
        [Inject]
        public CoreServerSettings settings;
        [HideInInspector]
        [Inject]
        public IJsonSystem json;
        [HideInInspector]
        [Inject]
        public IAnalyticsProvider _analyticsProvider;


        private Coroutine _sendCallsCoroutine;

        void Start()
        {
            InitEngine();
        }

        public void AddNewCall(zaltanix.coreserver.calls.CallBase newCall)
        {
            // With three tries, errors bring leftTries down to 2 and 1, resending each time; at 0
            // the call finishes with result 0.
            newCall.leftTries = 3;
            DoProcessCall(newCall);            
        }

        private void DoProcessCall(zaltanix.coreserver.calls.CallBase call)
        {
            // Retries also come back through here, so a PRIORITY_NOW call is resent at once, not
            // on the next poll.
            if (call.priority == zaltanix.coreserver.calls.CallBase.ePriority.PRIORITY_NOW)
            {
                StartCoroutine(ProcessCall(call));
            }
            else
            {
                this._scheduler.AddRequest(call);
            }
        }

        public void InitEngine()
        {
            // Stopping the old loop first keeps only one SendCalls loop polling the scheduler.
            if (_sendCallsCoroutine != null)
            {
                StopCoroutine(_sendCallsCoroutine);
            }
            _sendCallsCoroutine = StartCoroutine(SendCalls());
        }

        public void Stop()
        {
            // Queued calls and every running coroutine, in-flight immediate calls included, are
            // dropped; the polling loop is then restarted so later calls still run.
            _scheduler.Clear();
            StopAllCoroutines();
            _sendCallsCoroutine = null;
            InitEngine();
        }

        IEnumerator SendCalls()
        {
            while (true)
            {
                yield return null;
                zaltanix.coreserver.calls.CallBase nextCall = this._scheduler.GetNextCallToProcess();
                if (nextCall != null)
                {
                    // Waiting for the nested coroutine means scheduled calls never overlap.
                    yield return StartCoroutine(ProcessCall(nextCall));
                }
            }
        }

        IEnumerator ProcessCall(zaltanix.coreserver.calls.CallBase call)
        {
            string sign = string.Empty;
            WWWForm sendData = new WWWForm();
            string data = json.SerializeObject(call.callParameters);
            // The signature covers the exact JSON string sent as "data" and goes alongside it as
            // "data2".
            sign = signer.Sign(data);
            sendData.AddField("data", data);
            sendData.AddField("data2", sign);
            string command = call.command;
            // One leading slash is removed, so "/login" is appended to serverURL as "login".
            if (command.StartsWith("/"))
            {
                command = command.Substring(1);
            }
            Debug.Log(settings.serverURL + command.Replace("//","/"));
            Debug.Log(data);
            var webCall = UnityWebRequest.Post(settings.serverURL + command, sendData);

            yield return webCall.Send();

            Debug.Log(webCall.downloadHandler.text);
            if (webCall.isError)
            {
                call.leftTries--;
                if (call.leftTries > 0)
                {
                    this.DoProcessCall(call);
                }
                else
                {
                    call.result = 0;
                    call.ProcessResult();
                }
            }
            else
            {
                try
                {
                    // Response fields are written straight onto the call, result included.
                    json.PopulateObject(webCall.downloadHandler.text,call);
                }
                catch (Exception e)
                {
                    Debug.LogError("Unable to deserialize call result: " + e);
                    _analyticsProvider.SendEvent(new ErrorEvent("UNABLE TO DESERIALIZE " + (settings.serverURL + command), ErrorEvent.ESeverity.Critical, sendData.ToString()  + " Result:" + webCall.downloadHandler.text));
                    // A response that can't be read still finishes the call, with result 0.
                    call.result = 0;
                }
                call.ProcessResult();
            }
            webCall.Dispose();
        }
    }
}
