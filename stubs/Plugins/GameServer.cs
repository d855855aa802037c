// Stand-in for the game's HTTP server (the one Network posts to): a small HTTP server on 127.0.0.1, at a
// free port, serving the six paths of Network.URL. The body "szData=..." is a form field, URL-decoded:
// for SESSION the base64 of the request's data, for the later commands a session key this
// server gave, then the base64. Each command is answered with the base64 of a JSON reply computed from the
// request, "error" being one of Network's API error codes:
//   game/times                     {"error":"0","time":the Unix time of the request} (the client sends no data)
//   game/init                      {"error":"0","session":SHA1 of the data and the number of keys given}
//   shop/product                   {"error":"0","payload":SHA1 of the session key and the data}
//   shop/buy_android, shop/buy_ios {"error":"10"}: it checks no store receipt, so it confirms no purchase
//   game/reward                    {"error":"7"}: it holds no event codes
// The last four answer {"error":"4"} when "hash" is not the SHA1 of the other values joined by "|".
// It answers an HTTP error when asked something it can't answer: another path or method (404), no or
// bad szData (400), a session key it did not give (403).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

public class GameServer
{
	public readonly string Address;
	public int Refused;

	private static readonly string[] PATH =
	{
		"common-games/game/times",
		"common-games/game/init",
		"common-games/shop/product",
		"common-games/shop/buy_android",
		"common-games/shop/buy_ios",
		"common-games/game/reward"
	};

	private HttpListener m_listener = new HttpListener();
	private List<string> m_listSession = new List<string>();

	public GameServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Address = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();

		m_listener.Prefixes.Add(Address);
		m_listener.Start();
		Thread thread = new Thread(Serve);
		thread.IsBackground = true;
		thread.Start();
	}

	public void Stop()
	{
		m_listener.Close();
	}

	private void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = m_listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}

			string path = context.Request.Url.AbsolutePath.TrimStart('/');
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			string reply = string.Empty;
			int status = Answer(context.Request.HttpMethod, path, body, ref reply);
			Console.WriteLine("[server] " + context.Request.HttpMethod + " " + path + ": " + status);

			byte[] bytes = Encoding.ASCII.GetBytes(reply);
			context.Response.StatusCode = status;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}

	private int Answer(string method, string path, string body, ref string reply)
	{
		if (method != "POST" || Array.IndexOf(PATH, path) < 0)
			return Refuse(404);

		Dictionary<string, object> answer = new Dictionary<string, object>();
		answer["error"] = "0";
		if (path == PATH[0])
			answer["time"] = ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString();
		else
		{
			string data = body.StartsWith("szData=") ? WebUtility.UrlDecode(body.Substring("szData=".Length)) : null;
			if (data == null)
				return Refuse(400);
			string key = path == PATH[1] ? string.Empty : m_listSession.FirstOrDefault(k => data.StartsWith(k));
			if (key == null)
				return Refuse(403);

			string text;
			Dictionary<string, object> fields = null;
			try
			{
				text = Encoding.UTF8.GetString(Convert.FromBase64String(data.Substring(key.Length)));
				if (path != PATH[1])
					fields = new JavaScriptSerializer().DeserializeObject(text) as Dictionary<string, object>;
			}
			catch (Exception)
			{
				return Refuse(400);
			}

			if (path == PATH[1])
			{
				key = Sha1(text + "|" + m_listSession.Count);
				m_listSession.Add(key);
				answer["session"] = key;
			}
			else
			{
				if (fields == null)
					return Refuse(400);
				object hash;
				fields.TryGetValue("hash", out hash);
				string values = string.Join("|", fields.Where(p => p.Key != "hash" && p.Value is string).Select(p => (string)p.Value).ToArray());
				if (!Equals(hash, Sha1(values)))
					answer["error"] = "4";
				else if (path == PATH[2])
					answer["payload"] = Sha1(key + "|" + text);
				else
					answer["error"] = path == PATH[5] ? "7" : "10";
			}
		}

		reply = Convert.ToBase64String(Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(answer)));
		return 200;
	}

	private int Refuse(int status)
	{
		Interlocked.Increment(ref Refused);
		return status;
	}

	private static string Sha1(string text)
	{
		byte[] hash = new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(text));
		return string.Concat(hash.Select(b => b.ToString("x2")).ToArray());
	}
}
