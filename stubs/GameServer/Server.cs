// Stand-in for the game's server: an HTTP listener on 127.0.0.1 answering the client's signed calls.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	/// <summary>Listens on a free 127.0.0.1 port; POST Url + command with form fields data and data2 (the signature).</summary>
	public class Server : IDisposable
	{
		/// <summary>The secret shared with the client (CoreServerSettings.signKey).</summary>
		public const string SignKey = "zaltanix-stand-in-sign-key";

		/// <summary>The server's clock in Unix seconds; the host runs it with the game's time.</summary>
		public static Func<long> Clock = () => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

		private readonly GameData _data;
		private readonly Commands _commands;
		private readonly HttpListener _listener = new HttpListener();

		private Server(GameData data, int port)
		{
			_data = data;
			_commands = new Commands(data);
			Url = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add(Url);
			_listener.Start();
			new Thread(Listen) { IsBackground = true, Name = "GameServer" }.Start();
		}

		/// <summary>The server URL the commands are appended to, e.g. Url + "User/Login".</summary>
		public string Url { get; }

		/// <summary>The geo-IP stand-in's URL.</summary>
		public string GeoIpUrl
		{
			get { return Url + "geoip/json.gp"; }
		}

		/// <summary>Loads the data folder (default: AppContext.BaseDirectory/GameServerData) and starts listening.</summary>
		public static Server Start(string dataFolder = null)
		{
			var data = new GameData(dataFolder ?? Path.Combine(AppContext.BaseDirectory, "GameServerData"));
			return new Server(data, FreePort());
		}

		/// <summary>Stops listening.</summary>
		public void Dispose()
		{
			_listener.Close();
		}

		private static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			var port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		private void Listen()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = _listener.GetContext();
				}
				catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
				{
					return;
				}
				ThreadPool.QueueUserWorkItem(_ => Answer(context));
			}
		}

		private void Answer(HttpListenerContext context)
		{
			try
			{
				var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/');
				var reply = path == "geoip/json.gp" ? GeoIp() : Call(path, ReadBody(context.Request));
				var bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
				context.Response.StatusCode = 200;
				context.Response.ContentType = "application/json; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("GameServer: " + e.Message);
				context.Response.Abort();
			}
		}

		private JObject GeoIp()
		{
			return new JObject { ["geoplugin_countryCode"] = _data.Country, ["geoplugin_continentCode"] = "EU" };
		}

		/// <summary>Checks the signature of the form's data, then runs the command with its parameters.</summary>
		private JObject Call(string command, string body)
		{
			var form = HttpUtility.ParseQueryString(body);
			var data = form["data"];
			if (data == null || form["data2"] != Sign(data))
			{
				return Commands.Error(3);
			}
			JObject parameters;
			try
			{
				parameters = JsonConvert.DeserializeObject<JObject>(data, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
			}
			catch (JsonException)
			{
				return Commands.Error(2);
			}
			return _commands.Run(command, parameters ?? new JObject());
		}

		private static string ReadBody(HttpListenerRequest request)
		{
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
			{
				return reader.ReadToEnd();
			}
		}

		private static string Sign(string data)
		{
			using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(SignKey)))
			{
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
			}
		}
	}
}
