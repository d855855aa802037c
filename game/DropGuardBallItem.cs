/*
 * Animates a dropped guard-ball pickup that arcs out from its spawn point, waits on the ground,
 * and on pickup gives the hero a timed guard-ball health state. Update picks one phase per frame
 * from m_bStartMoveing and m_bGetMoveing, sharing m_fNowMoveingStep as a 0-to-1 progress value
 * that the pull phase resets to 0. The pickup sound plays when the hero comes within 2 units, not
 * when the item arrives. After m_bDestoryMode is set, Update returns early until the object is
 * destroyed.
 */
using UnityEngine;

public class DropGuardBallItem : MonoBehaviour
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

    public float m_fGuardLifeTime;

    private float m_fNowLifeTime;
    private float m_fLifeTime = 500.0f;
   
	// Use this for initialization
	void Start ()
    {
        m_startScele = transform.localScale;

        Vector3 vecDir = new Vector3( Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f) );
        vecDir.Normalize();

        m_posStart = transform.position;

        // Landing point is 1.5 units away horizontally and, after the later y change, 2 units
        // lower; the middle control point lies 3 units above the flat midpoint.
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

            // Progress rises 1.2 per second, so the arc lasts about 0.83 seconds before clamping
            // at 1.
            m_fNowMoveingStep += (Time.deltaTime * 1.2f);
            if (m_fNowMoveingStep > 1f)
            {
                m_objShadow.SetActive( true );

                m_fNowMoveingStep = 1f;
                m_bStartMoveing = false;

                // Starts spinning the item about the vertical axis once it has landed.
                GetComponent<ParticleFX03.Rotating>().rotationSpeed = new Vector3(0f, 300f, 0f);
            }
        }
        else if (m_bGetMoveing)
        {// 먹으러 이동
            // Lerps from the pickup point toward the hero's current position, re-read every frame.
            Vector3 vecPos = Vector3.Lerp(m_posStart, HeroController.GetClass().transform.position, m_fNowMoveingStep);
            transform.position = vecPos;

            m_fNowMoveingStep += (Time.deltaTime * 1.2f);
            if( m_fNowMoveingStep > 1f )
            {
                // A new state is built for each pickup; its duration comes from m_fGuardLifeTime
                // and the active rate is fixed at 100.
                HealthState GuardBallState = new HealthState();
                GuardBallState.m_fLifeTime = m_fGuardLifeTime;
                GuardBallState.m_fActiveRate = 100f;
                GuardBallState.m_healthState = E_HEALTH_STATE.GUARD_BALL;

                HeroController.GetClass().AddHealtState(GuardBallState);

                m_bGetMoveing = false;
                m_bDestoryMode = true;

                OnEnd();
            }
        }
        else
        {
            m_objShadow.SetActive(false);

            float fDistance = UtilityEx.GetDistance( transform.position, HeroController.GetClass().transform.position );
            if( fDistance <= 2f )
            {
                // 사운드 플레이
                SoundFXManager.GetClass().PlayFx((int)E_INGAME_FX_KIND.ITEM_LOOT, false);

                // Restarting from the current position with step 0 makes the pull a fresh
                // 0.83-second lerp.
                m_posStart = transform.position;
                m_fNowMoveingStep = 0f;
                m_bGetMoveing = true;

                iTween.ScaleTo( gameObject, new Vector3(0.45f, 0.45f, 0.45f), 1.5f );

                return;
            }


            m_fNowLifeTime += Time.deltaTime;

            // After 500 idle seconds the item shrinks to 0.1 scale and a one-shot 0.15-second
            // timer destroys it; destroy mode blocks rescheduling.
            if (m_fNowLifeTime >= m_fLifeTime)
            {
                m_bDestoryMode = true;
                iTween.ScaleTo(gameObject, new Vector3(0.1f, 0.1f, 0.1f), 0.1f);

                TimerEx.GetClass().AddTimerExInfo( 0.15f, 1, OnEnd );
            }
        }
    }

	public void OnEnd()
	{
		DestroyObject( gameObject );
	}
}
