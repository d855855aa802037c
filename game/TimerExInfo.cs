/*
 * One repeating timer entry. Each UpdateEx adds frame time while the game is unpaused, and once
 * m_fDelayTime is reached it restarts from zero, counts a call and invokes both callbacks.
 */
using UnityEngine;

public class TimerExInfo
{
	public float			m_fDelayTime;
	public int				m_nMaxCallCount;
	public DeleFuncVoid		m_OnCallBack;
	public DeleFuncObject	m_OnCallBackForObject;
	public object			m_objectForCallBack;
	public bool				m_bDestory;

	private float			m_fNowTime;
	private int				m_nNowCallCount;


	public void UpdateEx()
	{
		if( m_bDestory )
			return;

		if( MainGameManager.GetClass().m_bPause )
			return;

		m_fNowTime += Time.deltaTime;

		if( m_fNowTime < m_fDelayTime )
			return;

		m_fNowTime = 0.0f;
		m_nNowCallCount++;

		// Marked destroyed before the callbacks run, so a max count of 0 or 1 still gives exactly
		// one call.
		if( m_nNowCallCount >= m_nMaxCallCount )
			m_bDestory = true;

		if( m_OnCallBack != null )
			m_OnCallBack();

		if( m_OnCallBackForObject != null )
			m_OnCallBackForObject( m_objectForCallBack );
	}
}
