/*
 * Animates a dropped health pickup that arcs from its spawn point onto the ground, waits, and when
 * the hero comes within 2 units plays a loot sound and flies to the hero, adding m_fHp on arrival.
 * Update chooses one phase per frame from m_bStartMoveing and m_bGetMoveing, and both moving
 * phases drive m_fNowMoveingStep from 0 to 1 at 1.2 per second. Setting m_bDestoryMode makes every
 * later Update return at once, whether the item was collected or its 500-second idle lifetime ran
 * out.
 */
using UnityEngine;

public class DropHpItem : MonoBehaviour
{
     public Vector3 m_posStart = Vector3.zero;
	public Vector3 m_posMiddle = Vector3.zero;
	public Vector3 m_posEnd = Vector3.zero;

	public bool m_bGetMoveing = false;
	public bool m_bDestoryMode = false;

	public bool m_bStartMoveing = true;
	public float m_fNowMoveingStep;
    public Vector3 m_startScele = Vector3.zero;

    public GameObject m_objShadow;

    public float m_fHp;

    private float m_fNowLifeTime;
    private float m_fLifeTime = 500.0f;
   
	// Use this for initialization
	void Start ()
    {
        m_startScele = transform.localScale;

        Vector3 vecDir = new Vector3( Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f) );
        vecDir.Normalize();

        m_posStart = transform.position;

        // Landing target is 1.5 units out horizontally and ends 2 units below spawn; the middle
        // control point is 3 units above the flat midpoint, giving an upward arc.
        m_posEnd = m_posStart + (vecDir * 1.5f);

        m_posMiddle = Vector3.Lerp( m_posStart, m_posEnd, 0.5f );
        m_posMiddle.y += 3f;

        m_posEnd = m_posEnd;
        m_posEnd.y -= 2f;

        m_objShadow.SetActive( false );
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (MainGameManager.GetClass().m_bPause)
        {
            return;
        }

        if (m_bDestoryMode)
        {
            return;
        }

        if (m_bStartMoveing)
        {
            Vector3 vecPos = UtilityEx.GetVector3Bezier3Curve(m_posStart, m_posMiddle, m_posEnd, m_fNowMoveingStep);
            transform.position = vecPos;

            m_fNowMoveingStep += (Time.deltaTime * 1.2f);
            // The step passes 1 after about 0.83 seconds; clamping it keeps the final position on
            // the curve's end.
            if (m_fNowMoveingStep > 1f)
            {
                m_objShadow.SetActive(true);

                m_fNowMoveingStep = 1f;
                m_bStartMoveing = false;

                GetComponent<ParticleFX03.Rotating>().rotationSpeed = new Vector3(0f, 300f, 0f);
            }
        }
        else if (m_bGetMoveing)
        {// 먹으러 이동
            // Moves from where the pull began toward the hero's current position, so a moving hero
            // is still reached when the step hits 1.
            Vector3 vecPos = Vector3.Lerp(m_posStart, HeroController.GetClass().transform.position, m_fNowMoveingStep);
            transform.position = vecPos;

            m_fNowMoveingStep += (Time.deltaTime * 1.2f);
            if( m_fNowMoveingStep > 1f )
            {
                // Heal is applied once; destroy mode set next keeps this branch from running
                // again.
                HeroController.GetClass().AddHp( m_fHp );

                m_bGetMoveing = false;
                m_bDestoryMode = true;

                OnEnd();
            }
        }
        else
        {
            m_objShadow.SetActive(false);

            float fDistance = UtilityEx.GetDistance( transform.position, HeroController.GetClass().transform.position );
            // Pickup radius is 2 units, and the sound plays as the pull starts rather than on
            // arrival.
            if( fDistance <= 2f )
            {
                // 사운드 플레이
                SoundFXManager.GetClass().PlayFx((int)E_INGAME_FX_KIND.ITEM_LOOT, false);

                m_posStart = transform.position;
                m_fNowMoveingStep = 0f;
                m_bGetMoveing = true;

                iTween.ScaleTo( gameObject, new Vector3(0.45f, 0.45f, 0.45f), 1.5f );

                return;
            }


            // Idle time accumulates only while the hero stays out of range.
            m_fNowLifeTime += Time.deltaTime;

            if (m_fNowLifeTime >= m_fLifeTime)
            {
                m_bDestoryMode = true;
                iTween.ScaleTo(gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.1f);

                // One-shot 0.15-second timer lets the 0.1-second shrink finish before the object
                // is destroyed.
                TimerEx.GetClass().AddTimerExInfo( 0.15f, 1, OnEnd );
            }
        }
    }

	public void OnEnd()
	{
		DestroyObject( gameObject );
	}
}
