/*
 * Runs Request objects through Network's background worker against a local GameServer. It checks
 * the parsed replies, the JSON sent, the retry and error path, and Crypt. Each test gets its own
 * server, whose address the constructor hands to Network. Dispose stops the worker thread by
 * reflection, clears the send list and stops the server, so the next test's Network starts its own
 * worker. Tests wait for replies by stepping frames and sleeping, which gives the worker time to
 * send.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using SimpleJSON;
using UnityEngine;
using Xunit;

// Request through Network's worker to the game server stand-in, Crypt, and the
// rules they rest on.
public class ServerTests : IDisposable
{
	/// <summary>
	/// A fixed key and IV of 32 characters each, shared by the two cipher tests.
	/// </summary>
	const string KEY = "0123456789abcdef0123456789abcdef";
	const string IV = "fedcba9876543210fedcba9876543210";

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets a new server.
	/// </summary>
	GameServer m_server = new GameServer();

	public ServerTests()
	{
		GameWorld.Reset();
		Network.GetPtr().m_szHttps = m_server.Address;
	}

	// Engine.Reset destroys the Network, but its worker runs on and a new Network starts none:
	// stop the worker (through Network's own stop flag) so that the next test's Network starts its own.
	public void Dispose()
	{
		BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
		FieldInfo stop = typeof(Network).GetField("m_StopThread", flags);
		FieldInfo thread = typeof(Network).GetField("m_Thread", flags);
		// Once the flag is set, Join waits for the worker to see it and exit. The flag is then
		// cleared and the thread field emptied, since otherwise the next Network would find its
		// worker stopping or still present.
		stop.SetValue(null, true);
		((Thread)thread.GetValue(null)).Join();
		stop.SetValue(null, false);
		thread.SetValue(null, null);
		Network.GetPtr().CleanBuf();
		m_server.Stop();
	}

	static Request NewRequest(List<JSONNode> replies)
	{
		Request req = new GameObject("Request").AddComponent<Request>();
		// Each reply's parsed JSON is appended in the order the replies arrive.
		req.RecvFun = r => replies.Add(((Request)r).GetRecvBuf());
		return req;
	}

	static void FramesUntil(Func<bool> done)
	{
		// Allows up to 1000 frames with a 10 ms sleep each, about ten seconds, before failing with
		// "timed out".
		for (int n = 0; !done(); n++)
		{
			Assert.True(n < 1000, "timed out");
			Engine.Frame();
			Thread.Sleep(10);
		}
	}

	[Fact]
	public void AskAndJsonAskReachTheServerThroughTheWorkerAndTheRepliesReachRecvFun()
	{
		List<JSONNode> replies = new List<JSONNode>();
		Request time = NewRequest(replies);
		time.Ask(Network.CMD.GET_TIME);
		Request session = NewRequest(replies);
		session.JsonInsertString("player-1", "id");
		session.JsonAsk(Network.CMD.SESSION);
		FramesUntil(() => replies.Count == 2);

		long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
		// GET_TIME answers with Unix seconds, which must fall within the five seconds up to now.
		Assert.InRange(long.Parse(replies[0]["time"]), now - 5, now);
		Assert.Equal(40, ((string)replies[1]["session"]).Length);
		// After its reply each Request is destroyed, which the overloaded equality shows as null.
		Assert.True(time == null && session == null);
	}

	[Fact]
	public void ACommandAfterSessionIsSentBehindTheSessionKeyTheServerGave()
	{
		List<JSONNode> replies = new List<JSONNode>();
		// The name's base64 holds a '+', which the form body must escape.
		Request session = NewRequest(replies);
		session.JsonInsertString("\u52C7\u8005", "id");
		session.JsonAsk(Network.CMD.SESSION);
		FramesUntil(() => replies.Count == 1);
		// The session key from the reply is set on Network before the next command, which the
		// server answers with error "0" and a 40-character payload.
		Network.GetPtr().SetSessionKey(replies[0]["session"]);

		Request product = NewRequest(replies);
		product.JsonInsertString("gold_1000", "product");
		product.JsonAsk(Network.CMD.PAYLOAD_REQUEST);
		FramesUntil(() => replies.Count == 2);
		Assert.Equal("0", (string)replies[1]["error"]);
		Assert.Equal(40, ((string)replies[1]["payload"]).Length);
	}

	[Theory]
	[InlineData(Network.CMD.GET_TIME, "")]
	[InlineData(Network.CMD.SESSION, "")]
	[InlineData(Network.CMD.PURCHASE_CONFIRM_IOS, "f9f1cd3ba21af977e69e180fe331e875b4df4767")]
	public void JsonAskHashesTheInsertedValuesOfTheCommandsPastSession(Network.CMD cmd, string hash)
	{
		Request req = NewRequest(new List<JSONNode>());
		req.JsonInsertInt(7, "n");
		req.JsonInsertFloat(1.5f, "f");
		req.JsonInsertString("abc", "s");
		req.JsonAsk(cmd);

		JSONNode sent = JSONNode.Parse(req.GetSendBuf());
		// The float is written as "1.5" because GameWorld.Reset sets the invariant culture.
		Assert.Equal("1.5", (string)sent["f"]);
		// GET_TIME and SESSION are sent with an empty hash; the purchase command carries a
		// 40-character hash over the inserted values.
		Assert.Equal(hash, (string)sent["hash"]);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void ARefusedCommandIsTriedSixTimesThenEndsInServerDown(bool listening)
	{
		if (!listening)
			m_server.Stop();
		List<JSONNode> replies = new List<JSONNode>();
		Request req = NewRequest(replies);
		req.JsonInsertString("A1B2C3", "code");
		req.JsonAsk(Network.CMD.EVENT_CODE);
		FramesUntil(() => req.GetState() == (int)Network.NETWORK_STATE.ERROR && Network.GetPtr().GetSendListCount() == 0);
		// One more frame, so that a destroy following the error would have run before the check.
		Engine.Frame();

		// A listening server refuses and counts all six tries, while a stopped one counts none.
		// Either way the request ends in ERROR with nothing queued and no reply, and it is not
		// destroyed.
		Assert.Equal(listening ? 6 : 0, m_server.Refused);
		Assert.Empty(replies);
		Assert.True(req != null);
	}

	// A send that fails before any answer (an address without its scheme) ends in server down too.
	[Fact]
	public void ASendThatFailsBeforeAnyAnswerEndsInServerDown()
	{
		// Dropping the scheme leaves an address on which the send fails before any answer comes.
		Network.GetPtr().m_szHttps = m_server.Address.Substring("http://".Length);
		Request req = NewRequest(new List<JSONNode>());
		req.Ask(Network.CMD.GET_TIME);
		FramesUntil(() => req.GetState() == (int)Network.NETWORK_STATE.ERROR && Network.GetPtr().GetSendListCount() == 0);
	}

	// Ask's key-value buffer keeps a value with '&' and '=' whole.
	[Fact]
	public void AskValuesWithAnAmpersandOrAnEqualsSignStayWhole()
	{
		Request req = NewRequest(new List<JSONNode>());
		req.InsertString("Tom & Jerry = 2", "name");
		req.InsertInt(3, "level");
		Assert.Equal("Tom & Jerry = 2", req.GetParmeter("name"));
		Assert.Equal("3", req.GetParmeter("level"));
	}

	[Fact]
	public void CryptRoundTripsRijndael256WithKeyAndIvAndHashesAndEncodes()
	{
		string text = "{\"gold\":\"1000\",\"name\":\"\uC601\uC6C5\"}";
		Crypt.SetKey(KEY);
		Crypt.SetIv(IV);
		Assert.Equal(text, Crypt.DecryptRJ256(Crypt.EncryptRJ256(text)));
		// The expected value is the well-known SHA-1 digest of "abc".
		Assert.Equal("a9993e364706816aba3e25717850c26c9cd0d89d", Crypt.SHA1_HASH("abc"));
		Assert.Equal(text, Crypt.DecodeFrom64(Crypt.EncodeTo64(text)));
	}

	[Fact]
	public void Rijndael256UnderMonoEncryptsIn32ByteBlocksAndTheKeyedFormsAgree()
	{
		string text = new string('x', 33);
		Crypt.SetKey(KEY);
		Crypt.SetIv(IV);
		string cipher = Crypt.EncryptRJ256FromKey(text, KEY, IV);
		// 33 one-byte characters fill one 32-byte block and spill into a second, so the cipher is
		// 64 bytes long.
		Assert.Equal(64, Convert.FromBase64String(cipher).Length);
		// With the same key and IV, the keyed form and the set-key form give the same cipher.
		Assert.Equal(cipher, Crypt.EncryptRJ256(text));
		Assert.Equal(text, Crypt.DecryptRJ256FromKey(cipher, KEY, IV));
	}
}
