/*
 * A lingering area attack that strikes on its first unpaused frame and then once a second until
 * its lifetime ends, or only once in m_bOnlyOnceMode. A player-owned area damages each monster of
 * the current wave in range. An enemy-owned one checks the hero's distance and deals damage only
 * when it is positive. The optional health state is copied fresh for each target.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletStayRange : MonoBehaviour
{
	public float		m_fLifeTime;
	public float		m_fAtkDSP;
	public float		m_fAtkRange;

	public bool			m_bOnlyOnceMode;
	public bool			m_bOwnerPlayer = true;
	public bool			m_bShakeCam;

	public bool			m_bSubEffectActive;
	public HealthState	m_subEffectHealthState;

	private float		m_fNowTime;
	private float		m_fNowAtkTime;
	private bool		m_bAtkDone;

	void Update()
	{
		if ( MainGameManager.GetClass().m_bPause )
		{
			return;
		}

		if ( m_bAtkDone == false )
		{
			m_fNowAtkTime -= Time.deltaTime;

			// The timer starts at 0, so a lifetime of 3.5 s gives strikes at about 0, 1, 2 and 3
			// seconds.
			if ( m_fNowAtkTime <= 0.0f )
			{
				m_fNowAtkTime = 1.0f;
				m_bAtkDone = m_bOnlyOnceMode;

				RunAtk();
			}
		}

		m_fNowTime += Time.deltaTime;

		if ( m_fNowTime >= m_fLifeTime )
		{
			Destroy( gameObject );
		}
	}

	private void RunAtk()
	{
		if ( m_bShakeCam )
		{
			Camera.main.GetComponent<MoveCamera>().RunShakeCam( 0.2f );
		}

		if ( m_bOwnerPlayer )
		{
			List<MonsterController> listMonster = AreaManager.GetClass().GetNowMonsterWaveController().GetDistanceMonsterList( transform.position, m_fAtkRange );

			foreach ( MonsterController item in listMonster )
			{
				item.SetDamage( null, m_fAtkDSP, transform.forward, true, false );

				if ( m_bSubEffectActive )
				{
					item.AddHealtState( GetSubEffectHealthState() );
				}
			}
		}
		else
		{
			HeroController hero = HeroController.GetClass();

			if ( UtilityEx.GetDistance( transform.position, hero.transform.position ) > m_fAtkRange )
			{
				return;
			}

			if ( m_fAtkDSP > 0.0f )
			{
				hero.AddDamage( m_fAtkDSP, true );
			}

			if ( m_bSubEffectActive )
			{
				hero.AddHealtState( GetSubEffectHealthState() );
			}
		}
	}

	private HealthState GetSubEffectHealthState()
	{
		// Each target gets its own HealthState rather than the serialized field's object.
		HealthState state = new HealthState();

		state.m_healthState = m_subEffectHealthState.m_healthState;
		state.m_fApplyRate = m_subEffectHealthState.m_fApplyRate;
		state.m_fActiveRate = m_subEffectHealthState.m_fActiveRate;
		state.m_fLifeTime = m_subEffectHealthState.m_fLifeTime;

		return state;
	}
}
