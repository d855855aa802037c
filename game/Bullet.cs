/*
 * Moves a straight-flying projectile along its yaw each unpaused frame and ends it at its lifetime
 * or on a hit. A player bullet damages a MonsterController found on the hit collider or its parent
 * on the monster layer; an enemy bullet damages the hero. RunDestory is the single ending path: it
 * sets m_bDestory so later Update and trigger calls return at once, spawns the end effect, deals
 * any splash, then destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bullet : MonoBehaviour
{
	public float	m_fLifeTime;
	public float	m_fDirection;
	public float	m_fSpeed;
	public float	m_AtkPower;

	public bool		m_bOwnerPlayer = true;
	public bool		m_bEffectLinkParent = true;
	public bool		m_bAutoTargeting;

	public bool		m_bEndEffectBullet;
	public float	m_fEndEffectBulletAtkPower;
	public float	m_fEndEffectBulletAtkRange;

	public Object	m_objEndEffect;

	private float	m_fNowTime;
	private bool	m_bDestory;

	void Update()
	{
		if ( MainGameManager.GetClass().m_bPause )
		{
			return;
		}

		if ( m_bDestory )
		{
			return;
		}

		transform.rotation = Quaternion.Euler( 0.0f, m_fDirection, 0.0f );
		transform.position += transform.forward * m_fSpeed * Time.deltaTime;

		m_fNowTime += Time.deltaTime;

		if ( m_fNowTime >= m_fLifeTime )
		{
			RunDestory( null );
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if ( m_bDestory )
		{
			return;
		}

		if ( m_bOwnerPlayer && other.gameObject.layer == (int)E_LAYER_KIND.MONSTER )
		{
			MonsterController monster = other.gameObject.GetComponent<MonsterController>();

			if ( monster == null && other.transform.parent != null )
			{
				monster = other.transform.parent.gameObject.GetComponent<MonsterController>();
			}

			if ( monster == null )
			{
				return;
			}

			// End-effect bullets deal no direct hit; their damage comes only from the splash in
			// RunDestory.
			if ( m_bEndEffectBullet == false )
			{
				// Random.Range(0, 100) yields 0 to 99 and the rate is truncated, so a rate of 25.7
				// lets 0 to 24 through: a 25% chance of double damage.
				bool bCritical = Random.Range( 0, 100 ) < (int)HeroController.GetClass().m_heroStatus.m_fCriticalRate;
				float fDamage = m_AtkPower;

				if ( bCritical )
				{
					fDamage *= 2.0f;
				}

				monster.SetDamage( null, fDamage, transform.forward, true, bCritical );
			}

			RunDestory( monster.transform );
		}
		else if ( m_bOwnerPlayer == false && other.gameObject.layer == (int)E_LAYER_KIND.HERO )
		{
			HeroController.GetClass().AddDamage( m_AtkPower, true );

			RunDestory( HeroController.GetClass().transform );
		}
	}

	private void RunDestory( Transform victim )
	{
		m_bDestory = true;

		if ( m_objEndEffect != null )
		{
			GameObject objEffect = Instantiate( m_objEndEffect, transform.position, Quaternion.identity ) as GameObject;

			// Parenting makes the effect follow the victim; on timeout the victim is null and the
			// effect stays in place.
			if ( m_bEffectLinkParent && victim != null )
			{
				objEffect.transform.parent = victim;
			}
		}

		if ( m_bEndEffectBullet )
		{
			// Every monster of the current wave within range of the impact point takes the splash,
			// never as a critical.
			List<MonsterController> listMonster = AreaManager.GetClass().GetNowMonsterWaveController().GetDistanceMonsterList( transform.position, m_fEndEffectBulletAtkRange );

			foreach ( MonsterController item in listMonster )
			{
				item.SetDamage( null, m_fEndEffectBulletAtkPower, transform.forward, true, false );
			}
		}

		Destroy( gameObject );
	}
}
