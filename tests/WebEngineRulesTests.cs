/*
 * Checks CallBase's rules through the echo call and checks SecuritySigner. Calls marked
 * PRIORITY_NOW go out at once, while normal ones run one at a time in order. A network error is
 * tried until no tries are left, and a reply that cannot be parsed fails without a retry.
 * StartProject rebuilds the project context and can repoint the server URL before the first frame
 * runs.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Host;
using UnityEngine;
using Xunit;
using zaltanix.coreserver;
using zaltanix.coreserver.calls;
using zaltanix.security;
using Zenject;

public class WebEngineRulesTests
{
	private static DiContainer Project { get { return ProjectContext.Instance.Container; } }

	/// <summary>
	/// The URL is set before the first frame, so calls made by the test go to it.
	/// </summary>
	private static void StartProject(string serverUrl = null)
	{
		Engine.Reset();
		Game.CreateProjectContext();
		if (serverUrl != null)
			Project.Resolve<CoreServerSettings>().serverURL = serverUrl;
		Engine.Frame();
	}

	private static CallEcho Echo(string voice, CallBase.ePriority priority, List<string> done)
	{
		var call = Project.Resolve<CallEcho>();
		call.voice = voice;
		call.priority = priority;
		// Success records the voice with the frame it finished on, so both order and timing can be
		// compared.
		call.Call(c => done.Add(voice + "@" + Time.frameCount), c => done.Add("failed " + voice));
		return call;
	}

	[Fact]
	public void ImmediateCallsGoAtOnceAndQueuedOnesOneAfterAnother()
	{
		StartProject();
		var done = new List<string>();
		Echo("A", CallBase.ePriority.PRIORITY_NORMAL, done);
		Echo("B", CallBase.ePriority.PRIORITY_NORMAL, done);
		// Made last, C still finishes first.
		Echo("C", CallBase.ePriority.PRIORITY_NOW, done);
		Engine.RunFor(1f);

		Assert.Equal(3, done.Count);
		Assert.StartsWith("C@", done[0]);
		Assert.StartsWith("A@", done[1]);
		Assert.StartsWith("B@", done[2]);
		// B finishes on a later frame than A, so the two normal calls ran one after another.
		Assert.True(int.Parse(done[1].Substring(2)) < int.Parse(done[2].Substring(2)));
	}

	[Fact]
	public void ANetworkErrorIsTriedThreeTimesThenEndsWithResultZero()
	{
		StartProject("http://127.0.0.1:9/");
		var done = new List<string>();
		CallEcho call = Echo("A", CallBase.ePriority.PRIORITY_NORMAL, done);
		Engine.RunFor(2f);

		Assert.Equal(new[] { "failed A" }, done);
		Assert.Equal(0, call.result);
		// The call's retries count leftTries down to 0 before the single failure callback.
		Assert.Equal(0, call.leftTries);
	}

	[Fact]
	public void AnUnparsableReplyEndsWithResultZeroWithoutRetrying()
	{
		// Binding port 0 lets the system pick a free port, and stopping the listener frees it for
		// HttpListener to use.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		using (var http = new HttpListener())
		{
			http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			http.Start();
			// Answers one request with an HTML body in place of the expected reply.
			Task.Run(() =>
			{
				HttpListenerContext context = http.GetContext();
				byte[] body = Encoding.UTF8.GetBytes("<html>maintenance</html>");
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			});
			StartProject("http://127.0.0.1:" + port + "/");
			var done = new List<string>();
			CallEcho call = Echo("A", CallBase.ePriority.PRIORITY_NOW, done);
			Engine.RunFor(1f);

			Assert.Equal(new[] { "failed A" }, done);
			Assert.Equal(0, call.result);
			// leftTries is still 3, so the parse failure ended the call without spending a try.
			Assert.Equal(3, call.leftTries);
		}
	}

	[Fact]
	public void TheSignatureChecksOnlyTheSignedTextWithTheSameKey()
	{
		// A signature checks only against the exact signed text and the same key; changing either
		// fails the check.
		var signer = new SecuritySigner("key");
		string sign = signer.Sign("{\"voice\":\"a\"}");

		Assert.True(signer.Check("{\"voice\":\"a\"}", sign));
		Assert.False(signer.Check("{\"voice\":\"b\"}", sign));
		Assert.False(new SecuritySigner("other").Check("{\"voice\":\"a\"}", sign));
	}
}
