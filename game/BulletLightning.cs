/*
 * A player projectile that chains between monsters. While it has a target it turns each frame to
 * face it on the XZ plane; otherwise it flies straight, and it expires at its lifetime. Each hit
 * uses Bullet's critical roll and spawns the end effect. If hits remain, it remembers the monster
 * and asks the current wave for the nearest other one as its next target.
 */
using UnityEngine;

public class BulletLightning : MonoBehaviour
{
	public float		m_fLifeTime;
	public float		m_fDirection;
	public float		m_fSpeed;
	public float		m_AtkPower;
	public int			m_nTargetingCount;

	public GameObject	m_objTarget;

	public Object		m_objEndEffect;

	private GameObject	m_objLastHit;
	private float		m_fNowTime;
	private bool		m_bDestory;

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

		if ( m_objTarget != null )
		{
			Vector3 vPos = transform.position;
			Vector3 vTarget = m_objTarget.transform.position;

			m_fDirection = UtilityEx.GetDegree( UtilityEx.GetRadian( vPos.x, vPos.z, vTarget.x, vTarget.z ) );
		}

		transform.rotation = Quaternion.Euler( 0.0f, m_fDirection, 0.0f );
		transform.position += transform.forward * m_fSpeed * Time.deltaTime;

		m_fNowTime += Time.deltaTime;

		if ( m_fNowTime >= m_fLifeTime )
		{
			m_bDestory = true;
			Destroy( gameObject );
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if ( m_bDestory )
		{
			return;
		}

		if ( other.gameObject.layer != (int)E_LAYER_KIND.MONSTER )
		{
			return;
		}

		MonsterController monster = other.gameObject.GetComponent<MonsterController>();

		if ( monster == null && other.transform.parent != null )
		{
			monster = other.transform.parent.gameObject.GetComponent<MonsterController>();
		}

		// Skipping the last monster hit stops a retrigger on the same body from counting as a new
		// hit.
		if ( monster == null || monster.gameObject == m_objLastHit )
		{
			return;
		}

		bool bCritical = Random.Range( 0, 100 ) < (int)HeroController.GetClass().m_heroStatus.m_fCriticalRate;
		float fDamage = m_AtkPower;

		if ( bCritical )
		{
			fDamage *= 2.0f;
		}

		monster.SetDamage( null, fDamage, transform.forward, true, bCritical );

		if ( m_objEndEffect != null )
		{
			Instantiate( m_objEndEffect, transform.position, Quaternion.identity );
		}

		// Checked before the decrement, so a count of 2 allows three hits in all.
		if ( m_nTargetingCount <= 0 )
		{
			m_bDestory = true;
			Destroy( gameObject );
			return;
		}

		m_nTargetingCount--;
		m_objLastHit = monster.gameObject;
		m_objTarget = AreaManager.GetClass().GetNowMonsterWaveController().GetShortestDistanceMonster( transform.position, m_fDirection, 360.0f, m_objLastHit );
	}
}
