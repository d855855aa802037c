/*
 * Holds one network call's payload, callbacks and state on a GameObject, so Network can destroy it
 * when the call is finished. Insert* builds a form-style key=value& buffer that Ask sends.
 * JsonInsert* builds a JSON object that JsonAsk sends, replacing the buffer with the JSON text.
 * Network moves the state through sending and errors, and on a reply it calls RecvData.
 */
using UnityEngine;
using System.Collections.Generic;


public class Request : MonoBehaviour
{
	public int m_nCmd;
	//아래는 상태 리퀘스트의 상태, 이값을 바꿔주는 것으로 NetError와 Packet 처리를  네트워크에게 맡김
	private int m_nState;
	
	private string m_szSendBuf;
	private string m_szRecvBuf;
	private List<string> m_szHash;

	private SimpleJSON.JSONNode m_RecvJson;
	private SimpleJSON.JSONNode m_Json = new SimpleJSON.JSONClass();

	public delegate void DeleFunc(object req);
	public DeleFunc RecvFun;

	public delegate void DoneFunc(int nErrIndex, string errDesc);
	public DoneFunc DoneFun;

	public Request()
	{
		m_szSendBuf = null;
		m_szRecvBuf = null;
		m_szHash = new List<string>();
	}
	~Request()
	{
	}

	public string GetSendBuf()
    {
	    return m_szSendBuf;
	}

	public SimpleJSON.JSONNode GetRecvBuf()
	{
	    return m_RecvJson;
	}

	public void SetState(int state)
	{
		m_nState = state;
	}

	public int GetState()
	{
		return m_nState;
	}

	/// <summary>
	/// Each call appends one pair to a buffer that starts as null, which concatenates as empty
	/// text. InsertInt(3, "lv") followed by InsertBool(true, "on") gives "lv=3&amp;on=1&amp;".
	/// </summary>
	public void InsertBool(bool nValue, string key)
	{
	    if (nValue)
	        m_szSendBuf += key + "=1&";
	    else
	        m_szSendBuf += key + "=0&";
	}
    public void InsertInt(int nValue, string key)
	{
	    m_szSendBuf += key + "=" + nValue + "&";
	}

	public void InsertFloat(float fValue, string key)
	{
	    m_szSendBuf += key + "=" + fValue + "&";
	}

    public void InsertDouble(double dValue, string key)
	{
		m_szSendBuf += key + "=" + dValue + "&";
	}

	public void InsertString(string szValue, string key)
	{
	    m_szSendBuf += key + "=" + System.Uri.EscapeDataString(szValue) + "&";
	}

	public void Ask(Network.CMD nCmd)
	{
	    m_nCmd = (int) nCmd;
	    m_nState = (int)Network.NETWORK_STATE.WAIT;

	    Network.GetPtr().Push(this);
	}

    public void JsonInsertInt(int nValue, string key)
    {
         m_Json[key] = nValue.ToString(); 
         // Values are collected for the hash in insertion order; JsonInsertJson adds none.
         m_szHash.Add(nValue.ToString());
    }

    public void JsonInsertFloat(float fValue, string key)
    {
         m_Json[key] = fValue.ToString();
         m_szHash.Add(fValue.ToString());
    }

    public void JsonInsertDouble(double dValue, string key)
    {
         m_Json[key] = dValue.ToString();
         m_szHash.Add(dValue.ToString());
    }

    public void JsonInsertString(string szValue, string key)
	{
         m_Json[key] = szValue;
         m_szHash.Add(szValue.ToString());
    }

    public void JsonInsertJson(SimpleJSON.JSONNode node, string key)
    { 
        m_Json[key] = node; 
    }

    public void JsonAsk(Network.CMD nCmd)
    {
        m_nCmd = (int)nCmd;
        m_nState = (int)Network.NETWORK_STATE.WAIT;

        switch (nCmd)
        {
            case  Network.CMD.GET_TIME:
            case Network.CMD.SESSION:
                break;

            default:
                // The hash covers only the values, joined with "|": inserting int 3 and then
                // string "x" hashes "3|x" with SHA-1. GET_TIME and SESSION carry no hash.
                string hash = Crypt.SHA1_HASH(string.Join("|", m_szHash.ToArray()));
                m_Json["hash"] = hash;
                break;
        }

        m_szSendBuf = m_Json.ToString();

        Network.GetPtr().Push(this);
    }

	public void RecvData(string str)
	{
        m_szRecvBuf = Crypt.DecodeFrom64(str);
       m_RecvJson = SimpleJSON.JSONNode.Parse(m_szRecvBuf);

        // RecvFun must be set before the reply arrives. RECV is set only after it returns, so the
        // worker removes the request only once the callback has run.
        RecvFun(this);
        SetState((int)Network.NETWORK_STATE.RECV);
    }

    public string GetParmeter(string str)
	{
	    // Reads a value back from a form-style buffer and returns the first match, unescaped. With
	    // "id=a%20b&", the key "id" returns "a b"; a missing key gives null.
	    var szParts = m_szSendBuf.Split('?');
	    var szParams = szParts[0].Split('&');
	    foreach (string szParam in szParams)
	    {
	        if (szParam.StartsWith(str + "="))
	        {
	            return System.Uri.UnescapeDataString(szParam.Substring(str.Length + 1));
	        }
	    }
        return null;
	}
}
