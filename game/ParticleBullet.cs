/*
 * Turns particle collisions into hits: monsters take damage through MonsterController and the hero
 * through HeroController, with a chance to double it. Update reopens a damage window every 0.09
 * seconds and OnParticleCollision consumes it, so at most one hit lands per window however many
 * particles collide. While emission is on, Update also plays the attack sound at most every 0.13
 * seconds; PlayEx primes that timer so the sound fires on the next frame. StopEx and PlayEx toggle
 * emission, and SetAtkSpeed caps the particle count.
 */
using UnityEngine;

public class ParticleBullet : MonoBehaviour
{
    public Object m_objEndEffect;

    public float m_AtkPower;
    public float m_CriticalRate;

    private bool m_bCritical;

    public ParticleSystem m_ps;

    private int m_nMaxParticle;

    private float m_fEmittRate;

    private float m_fSetDamageDelayTime = 0.09f;
    private float m_fNowDamageDelayTime = 0.09f;

    public bool m_bSetDamage= true;

    private float m_fSetFxDelayTime = 0.13f;
    private float m_fNowFxDelayTime = 0.9f;

	public void SetAtkSpeed( int nSpeed )
	{
        if (m_ps == null)
        {
            m_ps = GetComponent<ParticleSystem>();
        }
		m_ps.maxParticles = nSpeed;
	}

	void Awake ()
    {
        m_ps = GetComponent<ParticleSystem>();
        m_ps.Play();
	}

	void Start ()
    {
	     
	}

    // Update is called once per frame
    void Update()
    {
        if (MainGameManager.GetClass().m_bPause)
        {
            return;
        }

        // Window reopens once the timer reaches 0.09 seconds, then counting restarts from 0.
        if (m_fSetDamageDelayTime <= m_fNowDamageDelayTime)
        {
            m_bSetDamage = true;
            m_fNowDamageDelayTime = 0.0f;
        }
        m_fNowDamageDelayTime += Time.deltaTime;

        if (m_ps.enableEmission)
        {// 이미션이 켜져있으면
            if (m_fSetFxDelayTime <= m_fNowFxDelayTime)
            {
                m_fNowFxDelayTime = 0.0f;

                SoundFXManager.GetClass().PlayFx((int)E_INGAME_FX_KIND.HERO_ATTACK, true);
            }

            m_fNowFxDelayTime += Time.deltaTime;
        }
    }


	void OnParticleCollision ( GameObject other )
	{
        if( !m_bSetDamage )
        {// 데미지를 넣을수가 없으면
            return;
        }

        m_bSetDamage = false;

		// Integer Random.Range excludes 100, giving 0 to 99; a rate of 25 crits on rolls 0 to 24,
		// so 25 percent, after truncating the rate to int.
		int nRandom = Random.Range( 0, 100 );
		if( nRandom < (int)m_CriticalRate )
		{// 치명타 발생
			m_bCritical = true;
		}

		float fAtkPower = m_AtkPower;
		if( m_bCritical )
		{// 치명타 처리
			fAtkPower *= 2.0f;
		}

		if( other.gameObject.layer == (int)E_LAYER_KIND.MONSTER )
		{// 몬스터와 충돌시
            MonsterController monster = other.gameObject.GetComponent<MonsterController>();

            if (monster == null)
            {
                // Falls back to the parent when the collider sits on a child object.
                monster = other.gameObject.transform.parent.gameObject.GetComponent<MonsterController>();
            }

			monster.SetDamage(null, fAtkPower, transform.forward, true, m_bCritical);

            if (m_objEndEffect)
            {
                Vector3 fxPos = other.transform.position;
                // Hit effect placed half the model height above the monster's position.
                fxPos.y += monster.GetModelHeight() / 2f;

                Instantiate(m_objEndEffect, fxPos, Quaternion.identity);
            }
        }

		if( other.gameObject.layer == (int)E_LAYER_KIND.HERO )
		{// 히어로와 충돌시
			HeroController.GetClass().AddDamage( fAtkPower, true );
		}


		// Reset so the next hit rolls again.
		m_bCritical = false;
	}

	public void StopEx()
	{
        if (m_ps == null)
        {
            m_ps = GetComponent<ParticleSystem>();
        }

		m_ps.enableEmission = false;
	}

	public void PlayEx()
	{
        if (m_ps == null)
        {
            m_ps = GetComponent<ParticleSystem>();
        }

        // Any value over 0.13 makes the first emitting frame play the sound.
        m_fNowFxDelayTime = 999.0f;
		m_ps.enableEmission = true;
	}
}
