/*
 * Slides this object to a target local x over about a third of a second. RunScroll records the
 * start and the target, then Update advances the step each frame until it snaps to the target and
 * stops.
 */
using UnityEngine;

public class CtrlStagePage : MonoBehaviour {

	public bool		m_bMoveing = false;
	private float	m_fTargetPosX;
	private float	m_fStartPosX;
	private float	m_fNowStep;

	public CtrlStagePage()
	{
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if( m_bMoveing)
		{
			float fNowPosX = UtilityEx.GetStepValue( m_fStartPosX, m_fTargetPosX,m_fNowStep);
			Vector3 posNow = transform.localPosition;
			posNow.x = fNowPosX;
			transform.localPosition = posNow;
			m_fNowStep += Time.deltaTime * 3;
			if( m_fNowStep >= 1)
			{
				posNow.x = m_fTargetPosX;
				transform.localPosition = posNow;
				m_bMoveing = false;
			}
		}

	}
	public void RunScroll( float fTargetPosX)
	{
		// A scroll requested while one is running is dropped, not queued, so the first target
		// always finishes.
		if( m_bMoveing)
			return;

		m_fTargetPosX = fTargetPosX;
		m_bMoveing = true;
		m_fStartPosX = transform.localPosition.x;
		m_fNowStep = 0;
	}
}
