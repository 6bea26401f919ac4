// Stand-in for the game's push-notification server (its HTTP side, on the two ports the game asks): a small server
// on this machine that hands out player ids and records the players' registrations. It sends no notifications.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Threading;

public static class PushServer
{
	static readonly int[] PORTS = { 2534, 2535 };

	/// <summary>Its address: one of its own on the loopback network, so that runs side by side on this machine don't meet.</summary>
	public static readonly string Host = "127.0." + (Environment.ProcessId / 250 % 250 + 1) + "." + (Environment.ProcessId % 250 + 1);
	/// <summary>Each registration as it came: id, platform, name.</summary>
	public static readonly List<string[]> Registrations = new List<string[]>();
	/// <summary>The ids handed out so far; the last one is the number.</summary>
	public static int IdsGiven;
	static HttpListener s_Listener;

	/// <summary>Starts serving, unless it already does.</summary>
	public static void Start()
	{
		if (s_Listener != null) return;
		HttpListener listener = new HttpListener();
		foreach (int port in PORTS) listener.Prefixes.Add("http://" + Host + ":" + port + "/");
		listener.Start();
		s_Listener = listener;
		Thread serve = new Thread(() => Serve(listener));
		serve.IsBackground = true;
		serve.Start();
	}

	public static void Stop()
	{
		if (s_Listener == null) return;
		s_Listener.Close();
		s_Listener = null;
	}

	/// <summary>"getid=1" is answered with a new id ("id=" and the id, a newline); "id", "platform", "name" register a player.</summary>
	static void Serve(HttpListener listener)
	{
		while (true)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (Exception) { return; }
			System.Collections.Specialized.NameValueCollection query = context.Request.QueryString;
			string answer = string.Empty;
			lock (Registrations)
			{
				if (query["getid"] == "1") answer = "id=" + (++IdsGiven) + "\n";
				else if (query["id"] != null) Registrations.Add(new string[] { query["id"], query["platform"], query["name"] });
			}
			byte[] body = Encoding.UTF8.GetBytes(answer);
			// No connection is kept open after the answer: closing the listener answers an idle one with an empty 200.
			context.Response.KeepAlive = false;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
