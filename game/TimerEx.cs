/*
 * Runs delayed callbacks, held as TimerExInfo entries, through one shared instance that persists
 * across scene loads. New entries wait in a buffer. Update, skipped while MainGameManager is
 * paused, moves them into the live list and removes entries flagged for deletion. FixedUpdate,
 * skipped while this object's own m_bPause is set, calls UpdateEx on each live entry. Deleting
 * only sets a flag and adding only touches the buffer, so neither changes the live list while
 * FixedUpdate enumerates it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TimerEx : MonoBehaviour{
	public bool m_bPause = false;

	//지연 실행 리스트
	public List<TimerExInfo> m_listTimerExInfo = new List<TimerExInfo>();
	public List<TimerExInfo> m_listTimerExInfoBuffer = new List<TimerExInfo>();
	
	
	//////////
	// Inherited functions
	//////////
	#region Inherited functions
	
	//////////
	// Singletone pattern
	//////////
	private static TimerEx s_Instance = null;

	public static TimerEx GetClass(){
		// Reuses any instance already in the scene, or else creates one that survives scene loads.
		// Awake also assigns s_Instance, so the last component to awaken becomes the instance.
		if (s_Instance == null) { s_Instance = GameObject.FindObjectOfType(typeof(TimerEx)) as TimerEx; }
		if (s_Instance == null){
			GameObject _gObj = new GameObject("TimerEx");
			s_Instance = _gObj.AddComponent(typeof(TimerEx)) as TimerEx;
			DontDestroyOnLoad(_gObj);
			Debug.Log("Create TimerEx");
		}
		return s_Instance;
	}
	
	//일시 정지
	public void SetPause(bool bPause)
	{
		m_bPause = bPause;
	}
	
	//정보 리셋
	public void ClearData()
	{
		m_listTimerExInfo	 	.Clear();
		m_listTimerExInfoBuffer	.Clear();
	}
	
	/// <summary>
	/// Only flags the entry, live or still in the buffer; Update removes it, so this is callable
	/// while FixedUpdate is iterating.
	/// </summary>
	public void DelTimerExInfo(TimerExInfo _info)
	{
		foreach (TimerExInfo _info2 in m_listTimerExInfo.Concat(m_listTimerExInfoBuffer)) {
			if(_info2 == _info)
			{
				_info2.m_bDestory = true;
			}
		}
	}

	/// <summary>
	/// Flags every entry whose callback equals func, using delegate equality.
	/// </summary>
	public void DelTimerExInfo(DeleFuncVoid func)
	{
		foreach (TimerExInfo _info in m_listTimerExInfo.Concat(m_listTimerExInfoBuffer)) {
			if(_info.m_OnCallBack == func)
			{
				_info.m_bDestory = true;
			}
		}
	}
	
	public TimerExInfo AddTimerExInfo(float fDelayTime, int nMaxCallCount, DeleFuncVoid func)
	{
		TimerExInfo _info = new TimerExInfo();
		_info.m_fDelayTime 		= fDelayTime;
		_info.m_nMaxCallCount 	= nMaxCallCount;
		_info.m_OnCallBack 		= func;
		AddTimerExInfo(_info);
		// The returned entry can later be passed to DelTimerExInfo to cancel it.
		return _info;
	}
	
	public void AddTimerExInfo(TimerExInfo info)
	{
		if(info == null) return;
		m_listTimerExInfoBuffer.Add(info);
		// This also keeps a scene-placed instance alive across scene loads once anything is
		// scheduled.
		DontDestroyOnLoad(this.gameObject);
	}
	#endregion

	//////////
	// Start/Stop functions
	//////////
	#region Start/Stop functions

	void Awake(){
		s_Instance = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// This pause flag is not the one FixedUpdate checks, so a MainGameManager pause stops
		// merging and removal while callbacks still tick.
		if(MainGameManager.GetClass().m_bPause) return;

		
		//버퍼에서 추가
		for( int _nIdx = 0 ; _nIdx < m_listTimerExInfoBuffer.Count ; _nIdx++ )
		{
			m_listTimerExInfo.Add(m_listTimerExInfoBuffer[_nIdx]);
		}
		m_listTimerExInfoBuffer.Clear();
		
		//제거 처리
		for( int _nIdx = 0 ; _nIdx < m_listTimerExInfo.Count ; _nIdx++ )
		{
			if( m_listTimerExInfo[_nIdx].m_bDestory )
			{
				m_listTimerExInfo.Remove(m_listTimerExInfo[_nIdx]);
				_nIdx = 0;
			}
		}
	}

	void FixedUpdate()
	{
		if(m_bPause) return;

		//업데이트
		foreach (TimerExInfo _info in m_listTimerExInfo) {
			_info.UpdateEx();
		}
	}

	#endregion
};
