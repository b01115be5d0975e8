// Stand-in for the game's ranking server (a game's server is not rebuilt): plain HTTP on 127.0.0.1,
// scores kept in memory. POST ranking/send `score=N[&name=X]` -> "OK"; GET ranking/list -> one line
// per player, best first: rank<TAB>name<TAB>score<TAB>track_record (track_record = scores sent).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class RankingServer : IDisposable
{
	class Entry { public string Name; public int Score, Sent, Order; }

	readonly HttpListener m_Listener = new HttpListener();
	readonly Dictionary<string, Entry> m_Entries = new Dictionary<string, Entry>();

	//! Base URL ending with '/', e.g. http://127.0.0.1:8080/
	public string Url { get; private set; }

	//! Starts listening on 127.0.0.1:port (0 picks a free port).
	public static RankingServer Start(int port)
	{
		if (port == 0)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
		}
		RankingServer server = new RankingServer { Url = "http://127.0.0.1:" + port + "/" };
		server.m_Listener.Prefixes.Add(server.Url);
		server.m_Listener.Start();
		Task.Run(server.Loop);
		return server;
	}

	public void Stop() { if (m_Listener.IsListening) m_Listener.Close(); }

	public void Dispose() { Stop(); }

	async Task Loop()
	{
		while (m_Listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = await m_Listener.GetContextAsync(); }
			catch (Exception) { return; }
			try { Handle(ctx); } catch (Exception) { }
		}
	}

	void Handle(HttpListenerContext ctx)
	{
		string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
		int status = 200;
		string body;
		if (ctx.Request.HttpMethod == "POST" && path.EndsWith("/ranking/send"))
		{
			Dictionary<string, string> form = ParseForm(new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd());
			string name;
			int score;
			if (form.TryGetValue("score", out string s) && int.TryParse(s, out score) && score >= 0)
			{
				if (!form.TryGetValue("name", out name) || name.Length == 0) name = "player";
				lock (m_Entries)
				{
					if (!m_Entries.TryGetValue(name, out Entry e)) m_Entries[name] = e = new Entry { Name = name, Score = -1 };
					e.Sent++;
					if (score > e.Score) { e.Score = score; e.Order = m_Entries.Values.Sum(x => x.Sent); }
				}
				body = "OK";
			}
			else { status = 400; body = "bad score"; }
		}
		else if (ctx.Request.HttpMethod == "GET" && path.EndsWith("/ranking/list"))
		{
			StringBuilder sb = new StringBuilder();
			lock (m_Entries)
			{
				int rank = 0, prev = int.MinValue, n = 0;
				foreach (Entry e in m_Entries.Values.OrderByDescending(x => x.Score).ThenBy(x => x.Order))
				{
					n++;
					if (e.Score != prev) { rank = n; prev = e.Score; }
					sb.Append(rank).Append('\t').Append(e.Name).Append('\t').Append(e.Score).Append('\t').Append(e.Sent).Append('\n');
				}
			}
			body = sb.ToString();
		}
		else { status = 404; body = "not found"; }
		byte[] bytes = Encoding.UTF8.GetBytes(body);
		ctx.Response.StatusCode = status;
		ctx.Response.ContentType = "text/plain; charset=utf-8";
		ctx.Response.ContentLength64 = bytes.Length;
		ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
		ctx.Response.Close();
	}

	static Dictionary<string, string> ParseForm(string text)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			form[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
		}
		return form;
	}

	static string Decode(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')).Replace('\t', ' ').Replace('\n', ' ').Trim(); }

	//! Console entry: --port N (default 8080); runs until standard input closes or the process is killed.
	public static void Main(string[] args)
	{
		int port = 8080;
		for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--port") port = int.Parse(args[i + 1]);
		using (RankingServer server = Start(port))
		{
			Console.WriteLine("ranking server on " + server.Url);
			while (Console.In.ReadLine() != null) { }
		}
	}
}
