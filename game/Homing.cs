/*
 * Steers the Bullet on the same object toward the hero. Each unpaused frame it takes the bearing
 * to the hero on the XZ plane, wraps the difference into -180 to 180 so the turn goes the short
 * way, and turns at most m_fASpeed degrees per second.
 */
using UnityEngine;

public class Homing : MonoBehaviour
{
	public float	m_fASpeed;

	private Bullet	m_bullet;

	void Awake()
	{
		m_bullet = GetComponent<Bullet>();
	}

	void Update()
	{
		if ( MainGameManager.GetClass().m_bPause )
		{
			return;
		}

		Vector3 vPos = transform.position;
		Vector3 vHero = HeroController.GetClass().transform.position;

		float fTarget = UtilityEx.GetDegree( UtilityEx.GetRadian( vPos.x, vPos.z, vHero.x, vHero.z ) );
		float fDiff = fTarget - UtilityEx.GetDirection( m_bullet.m_fDirection );

		// For example, a bearing of 350 against a heading of 10 gives 340, which wraps to -20, a
		// 20-degree turn the other way.
		if ( fDiff > 180.0f )
		{
			fDiff -= 360.0f;
		}
		else if ( fDiff < -180.0f )
		{
			fDiff += 360.0f;
		}

		float fTurn = m_fASpeed * Time.deltaTime;

		m_bullet.m_fDirection += Mathf.Clamp( fDiff, -fTurn, fTurn );
	}
}
