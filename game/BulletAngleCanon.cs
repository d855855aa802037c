/*
 * Flies an enemy shell along UtilityEx's curve from start through middle to end, with m_fStep
 * growing by m_fSpeed per second, so the flight lasts 1/m_fSpeed seconds. On arrival it snaps to
 * the end, spawns the effect, damages the hero only if within m_fAtkRange of the end point, and
 * destroys itself.
 */
using UnityEngine;

public class BulletAngleCanon : MonoBehaviour
{
	public float	m_fAtkPower;
	public float	m_fAtkRange;
	public float	m_fSpeed;

	public Vector3	m_posStart;
	public Vector3	m_posMiddle;
	public Vector3	m_posEnd;

	public Object	m_objEndEffect;

	private float	m_fStep;

	void Update()
	{
		if ( MainGameManager.GetClass().m_bPause )
		{
			return;
		}

		m_fStep += m_fSpeed * Time.deltaTime;

		if ( m_fStep < 1.0f )
		{
			transform.position = UtilityEx.GetVector3Bezier3Curve( m_posStart, m_posMiddle, m_posEnd, m_fStep );
			return;
		}

		transform.position = m_posEnd;

		if ( m_objEndEffect != null )
		{
			Instantiate( m_objEndEffect, m_posEnd, Quaternion.identity );
		}

		if ( UtilityEx.GetDistance( m_posEnd, HeroController.GetClass().transform.position ) <= m_fAtkRange )
		{
			HeroController.GetClass().AddDamage( m_fAtkPower, true );
		}

		Destroy( gameObject );
	}
}
