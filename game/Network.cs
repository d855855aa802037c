/*
 * Singleton HTTP client that sends queued Request objects one at a time from a background thread
 * and hands results back to the main thread. Request.Ask or JsonAsk pushes a request, and the
 * worker polls the queue head every 100 ms and posts it with a blocking HttpWebRequest. The body
 * is stored in m_szRecvData, and Update passes it to the request, which marks itself RECV so the
 * worker's next pass removes it. Failures take the same route: the worker marks ERROR and raises
 * m_NetError, then Update reports the error and destroys the request. Only m_SendList is locked;
 * the other hand-off fields are plain fields written by one thread and read by the other.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Net.Security;
using System.Threading;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

public class Network : MonoBehaviour 
{
	public const int VERSION = 10003;

#region API_ERROR
	public const int NO_ERROR                  = 0;
	public const int METHOD_NOT_ALLOW          = 1;
	public const int PARAMETER_FIELD_EMPTY     = 2;
	public const int PARAMETER_VALUE_INVALID   = 3;
	public const int PARAMETER_HASH_INVALID    = 4;
	public const int UNKNOWN_GAMEID            = 5;
	public const int SESSION_INVALID           = 6;
	public const int NOT_FOUND_COUPON          = 7;
	public const int NOT_FOUND_PRODUCT         = 8;
	public const int NOT_FOUND_BILLING_ID      = 9;
	public const int GOOGLE_RECEIPT_FAIL       = 10;
	public const int HACKING_USER			   = 11;
	public const int USED_COUPON			   = 12;
#endregion

	public const int NOT_HTTPS     = 98;
	public const int NOT_POST      = 99;
	public const int SERVER_DONW   = 20000;
	public const int CLIENT_DECRYPT_ERROR = 10000;

	public enum NETWORK_STATE
	{
		WAIT = 0,
		SEND,
		RECV,
		ERROR
	}

	public enum CMD
	{
		GET_TIME = 0,
		SESSION,
		PAYLOAD_REQUEST,
		PURCHASE_CONFIRM_ANDROID,
		PURCHASE_CONFIRM_IOS,
        EVENT_CODE,
	}

	public enum MARKET
	{
		GOOGLE = 0,
		APPLE,
		TSTORE
	}

	public string APP_ID = "YOUR_APP_ID";

	public string m_szHttps = "https://web1.gameserver.example:443/";

	/// <summary>
	/// PostSend indexes this by m_nCmd, so the entries must stay in the order of the CMD values.
	/// </summary>
	string[] URL =
    {
        "common-games/game/times",
        "common-games/game/init",
        "common-games/shop/product",
        "common-games/shop/buy_android",
        "common-games/shop/buy_ios",
        "common-games/game/reward"
    };

	private static List<Request> m_SendList;
	private static bool m_StopThread = false;
	private Request m_Req;
	private Request m_ErrReq;
	private string m_szRecvData;
	private bool   m_NetError = false;
	private int    m_ErrorCode;
	private int    m_ErrorCnt = 0;
	private string m_szSessionKey;
	private string m_ErrorMsg;

	private static Network m_Ptr = null;

	/// <summary>
	/// Finds an existing Network or creates a persistent one, and only a newly created instance
	/// runs Init to start the worker thread. Each call also sets the process-wide certificate
	/// callback, which accepts a server certificate only when there are no SSL policy errors.
	/// </summary>
	public static Network GetPtr()
	{
		if (m_Ptr == null)
		{
			m_Ptr = FindObjectOfType(typeof(Network)) as Network;
		}
		if(m_Ptr == null)
		{
			GameObject ob = new GameObject("Network");
			m_Ptr = ob.AddComponent(typeof(Network)) as Network;
			DontDestroyOnLoad(ob);
			m_Ptr.Init();
		}

		if (m_Ptr == null)
			Debug.Log("Fail to Network Instance");
        
        System.Net.ServicePointManager.ServerCertificateValidationCallback = delegate(System.Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {return sslPolicyErrors == SslPolicyErrors.None;};

        return m_Ptr;
	}

    public string GetSessionKey()
    {
        return m_szSessionKey;
    }
    public void SetSessionKey(string key)
    {
        m_szSessionKey = key;
    }

	private void Init()
	{
		if (null == m_SendList)
		{
			m_SendList = new List<Request>();
		}

		// The list and the thread are both static, so each is created at most once per process.
		if (null == m_Thread)
		{
			m_Thread = new Thread(new ThreadStart(Run));
			m_Thread.Start();
		}
	}

	// Use this for initialization
	void Start ()
	{

	}

	// Quitting (or leaving play mode) ends the worker thread.
	void OnApplicationQuit()
	{
		m_StopThread = true;
	}

	// Update is called once per frame
	void Update () 
	{
		// An empty body counts as an error: the request is marked ERROR, and the worker reports it
		// on its next pass.
		if (m_szRecvData != null)
		{
			if (m_szRecvData.Length <= 0)
			{
				m_Req.SetState((int)NETWORK_STATE.ERROR);
			}
			else
			{
				// A successful receive resets the retry counter that PostSend shares across all
				// requests.
				m_ErrorCnt = 0;

				m_Req.RecvData(m_szRecvData);

				Destroy(m_Req.transform.gameObject);
			}

			m_szRecvData = null;
		}

		if (m_NetError)
		{
			m_NetError = false;
			switch(m_ErrorCode)
			{
                case SERVER_DONW:
                    NetErrorFromDisConnect(m_ErrorMsg);
                    break;

                default:
                    NetError(m_ErrorCode);
                    Destroy(m_ErrReq.transform.gameObject);
                    break;
			}
		}
	}

	static Thread m_Thread = null;
	private void Run()
	{
		// The stop flag is checked after each sleep, so quitting can take up to one 100 ms pause
		// plus any send in progress.
		while (true)
		{
			CheckSendList();
			System.Threading.Thread.Sleep(100);
			if (m_StopThread)
				break;
		}
		m_Thread.Abort();
	}

	// The main thread and the worker share m_SendList: each use of it holds its lock.
	public void Push(Request request)
	{
		lock (m_SendList)
		{
			// A request whose command is already queued is not added and so is never sent. For
			// example, a second PAYLOAD_REQUEST pushed while the first one waits is dropped.
			if( IsEmptyCmd( request.m_nCmd ) )
				m_SendList.Add(request);
		}
	}

	private bool IsEmptyCmd(int cmd)
	{
		foreach (Request req in m_SendList)
		{
			if(req.m_nCmd == cmd)
				return false;
		}
		return true;
	}

	public int GetSendListCount()
	{
		return m_SendList.Count;
	}

	public void ClearSendList()
	{
		lock (m_SendList)
		{
			// Walks backwards so that RemoveAt never shifts an entry not yet visited. Only WAIT
			// requests are removed, since the worker or Update still owns requests in other
			// states. This destroys GameObjects, so it must run on the main thread.
			for (int i = m_SendList.Count - 1; i >= 0; i--)
			{
				Request req = m_SendList[i];
				if (req.GetState() == (int)NETWORK_STATE.WAIT)
				{
					Destroy(req.transform.gameObject);	
					m_SendList.RemoveAt(i);
				}
			}
		}
	}

	private void CheckSendList()
	{
		lock (m_SendList)
		{
			if (GetSendListCount() <= 0)
				return;
			// Only the head is handled, so requests go out strictly one at a time in push order.
			m_Req = m_SendList[0];
		}
		switch ((NETWORK_STATE)m_Req.GetState())
		{
		case NETWORK_STATE.WAIT:
			m_Req.SetState((int)NETWORK_STATE.SEND);
			PostSend(m_Req);
			break;

		// PostSend runs on this thread and returns before the next check. SEND here therefore
		// means a body is stored and is waiting for Update to mark the request RECV.
		case NETWORK_STATE.SEND:
                break;

		case NETWORK_STATE.RECV:
				lock (m_SendList) m_SendList.Remove(m_Req);
			break;

		case NETWORK_STATE.ERROR:
			// Update destroys the failed request once the worker has moved on to the next one.
			m_ErrReq = m_Req;
			m_NetError = true;
            lock (m_SendList) m_SendList.Remove(m_Req);
		    break;
		}
	}

	private void PostSend(Request request)
	{
        string str = null;
        string szSendBuf = request.GetSendBuf();
        string url = null;

        url = m_szHttps + URL[request.m_nCmd];

        switch (request.m_nCmd)
		{
			case (int)CMD.GET_TIME:
                str = string.Empty;
		        break;

            case (int)CMD.SESSION:
                {
                    // SESSION sends only the Base64 buffer, while every other command except
                    // GET_TIME puts the session key in front of it. The whole value is
                    // URL-escaped, so a buffer of "a=1&" is sent as szData=YT0xJg%3D%3D.
                    str = "szData=" + System.Uri.EscapeDataString(Crypt.EncodeTo64(szSendBuf));
                }
		        break;

            default:
                {
                    str = "szData=" + System.Uri.EscapeDataString(m_szSessionKey + Crypt.EncodeTo64(szSendBuf));
                }
		        break;
		}

		try
		{
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);
			byte[] sendData = System.Text.Encoding.UTF8.GetBytes(str);

			webRequest.ContentType = "application/x-www-form-urlencoded; charset=UTF-8";
			webRequest.Method = "POST";
			webRequest.Proxy = null;
			// The timeout is in milliseconds, so a send waits up to 30 seconds.
			webRequest.Timeout = 30000;
			webRequest.ContentLength = sendData.Length;

			Stream postDataStream = webRequest.GetRequestStream();
			postDataStream.Write(sendData, 0, sendData.Length);
			postDataStream.Flush();
			postDataStream.Close();

			HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
			if ((int)response.StatusCode == 200 || (int)response.StatusCode == 302)
			{
				StreamReader sr = new StreamReader(response.GetResponseStream(), System.Text.Encoding.GetEncoding("UTF-8"));
				m_szRecvData = sr.ReadToEnd();
				sr.Close();
				response.Close();
			}
			else
			{
				m_ErrorCode = System.Convert.ToInt32(response.StatusCode);
				request.SetState((int)NETWORK_STATE.ERROR);
			}
		}
		catch(WebException ex)
		{
			request.SetState((int)NETWORK_STATE.ERROR);
            // Messages containing 2001 to 2004 keep that number as the error code and are not
            // retried.
            if (ex.Message.Contains("2001"))
            {
                m_ErrorCode = 2001;
            }
            else if (ex.Message.Contains("2002"))
            {
                m_ErrorCode = 2002;
            }
            else if (ex.Message.Contains("2003"))
            {
                m_ErrorCode = 2003;
            }
            else if (ex.Message.Contains("2004"))
            {
                m_ErrorCode = 2004;
            }
            else
            {
                // Other web errors put the request back to WAIT for a resend. Failures 1 to 5 are
                // retried; the sixth failure in a row without a successful receive sets
                // SERVER_DONW and leaves the request in ERROR.
                if (m_ErrorCnt++ < 5)
                {
                    request.SetState((int)NETWORK_STATE.WAIT);
                }
                else
                {
                    m_ErrorCode = Network.SERVER_DONW;
                }
            }
		}
        catch(System.Exception)
        {
            request.SetState((int)NETWORK_STATE.ERROR);
            m_ErrorCode = Network.SERVER_DONW;
        }
    }

	public void NetErrorFromString(string msg)
	{
	}

	public void NetErrorFromDisConnect(string msg)
	{
	}

	private void ReSendErrorPacket()
	{
		m_Req.SetState((int)NETWORK_STATE.WAIT);
		lock (m_SendList) m_SendList.Add(m_Req);
	}

	public void NetError(int code)
	{
    }

	private void GoTitleFromNetError()
	{
		System.GC.Collect();
		Application.LoadLevel("title");
	}

	private void ExitGameFromNetError()
	{
		Application.Quit();
	}

	/// <summary>
	/// Unlike ClearSendList, this drops every entry whatever its state and destroys nothing.
	/// </summary>
	public void CleanBuf()
	{
		lock (m_SendList) m_SendList.Clear();
	}
}
