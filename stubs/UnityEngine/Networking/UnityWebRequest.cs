// Stand-in for UnityEngine.Networking: real HTTP through HttpClient; the request runs while coroutines wait on it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequest request;

		public UnityWebRequest webRequest { get { return request; } }

		public override bool isDone { get { return request.isDone; } }
	}

	public class DownloadHandler
	{
		public byte[] data { get; internal set; } = new byte[0];

		public string text { get { return Encoding.UTF8.GetString(data); } }
	}

	public class DownloadHandlerBuffer : DownloadHandler { }

	public class DownloadHandlerAssetBundle : DownloadHandler
	{
		/// <summary>No bundle format is read here: the bundle holds no assets.</summary>
		public AssetBundle assetBundle { get { return new AssetBundle(); } }
	}

	public class UnityWebRequest : IDisposable
	{
		/// <summary>
		/// Every request here times out after 20 seconds, while Unity's UnityWebRequest sets no
		/// timeout by default.
		/// </summary>
		private static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

		private Task _task;
		private HttpContent _content;

		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
		public long responseCode { get; private set; }
		public string error { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError { get { return responseCode >= 400; } }
		public bool isError { get { return isNetworkError || isHttpError; } }
		public bool isDone { get { return _task != null && _task.IsCompleted; } }
		public ulong downloadedBytes { get { return (ulong)downloadHandler.data.Length; } }

		public UnityWebRequest(string url, string method)
		{
			this.url = url;
			this.method = method;
		}

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET"); }

		public static UnityWebRequest Post(string uri, WWWForm form)
		{
			return new UnityWebRequest(uri, "POST") { _content = new FormUrlEncodedContent(form.fields) };
		}

		public static UnityWebRequest GetAssetBundle(string uri, Hash128 hash, uint crc)
		{
			// The hash and crc arguments are ignored, so there is no caching or CRC check as in
			// Unity.
			return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerAssetBundle() };
		}

		public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			_task = Run();
			Engine.Track(_task);
			return new UnityWebRequestAsyncOperation { request = this };
		}

		private async Task Run()
		{
			try
			{
				if (url.StartsWith("file://"))
				{
					downloadHandler.data = File.ReadAllBytes(new Uri(url).LocalPath);
					responseCode = 200;
					return;
				}
				var message = new HttpRequestMessage(new HttpMethod(method), url) { Content = _content };
				using (HttpResponseMessage response = await _client.SendAsync(message).ConfigureAwait(false))
				{
					responseCode = (long)response.StatusCode;
					downloadHandler.data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					if (isHttpError)
						error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				isNetworkError = true;
				error = e.GetBaseException().Message;
			}
		}

		/// <summary>
		/// Dispose does nothing in this stub.
		/// </summary>
		public void Dispose() { }
	}
}
