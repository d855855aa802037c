using System;
using System.Threading;
using UnityEngine;

// The start of the game's server client (Network, Request): starts the game server stand-in, points
// Network at it, sends GET_TIME (Ask) and SESSION (JsonAsk), runs the engine stand-in's frames until each
// reply reaches RecvFun and prints it, then shows the error path once: a command sent before any session
// key is set, which the server refuses.
public static class Program
{
	public static void Main()
	{
		Engine.Reset();
		GameServer server = new GameServer();
		Network.GetPtr().m_szHttps = server.Address;
		Console.WriteLine("Network.m_szHttps = " + server.Address);

		Request time = NewRequest("GET_TIME");
		time.Ask(Network.CMD.GET_TIME);
		Request session = NewRequest("SESSION");
		session.JsonInsertString("player-1", "id");
		session.JsonInsertInt(Network.VERSION, "version");
		session.JsonAsk(Network.CMD.SESSION);
		Console.WriteLine("SESSION sends " + session.GetSendBuf());
		FramesUntil(() => time.RecvFun == null && session.RecvFun == null);

		Request code = NewRequest("EVENT_CODE");
		code.JsonInsertString("A1B2C3", "code");
		code.JsonAsk(Network.CMD.EVENT_CODE);
		Console.WriteLine("EVENT_CODE (no session key set) sends " + code.GetSendBuf());
		FramesUntil(() => code.GetState() == (int)Network.NETWORK_STATE.ERROR && Network.GetPtr().GetSendListCount() == 0);
		Engine.Frame();
		Console.WriteLine("EVENT_CODE: refused " + server.Refused + " times, state " + (Network.NETWORK_STATE)code.GetState()
			+ ", RecvFun " + (code.RecvFun == null ? "called" : "not called") + ", request " + (code == null ? "destroyed" : "kept (server down)"));

		server.Stop();
		// Network's worker thread runs for the program's life; a player ends it on quit.
		Environment.Exit(0);
	}

	static Request NewRequest(string name)
	{
		Request req = new GameObject(name).AddComponent<Request>();
		req.RecvFun = r =>
		{
			Console.WriteLine(name + " reply: " + req.GetRecvBuf().ToString());
			req.RecvFun = null;
		};
		return req;
	}

	static void FramesUntil(Func<bool> done)
	{
		int n = 0;
		for (; !done() && n < 1000; n++)
		{
			Engine.Frame();
			Thread.Sleep(10);
		}
		Console.WriteLine("(" + n + " frames)");
	}
}
