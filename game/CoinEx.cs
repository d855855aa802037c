/*
 * Drives a dropped gold coin through three phases chosen each frame by flags: a pop-out arc from
 * the spawn point, an idle wait on the ground, and a pull toward the hero that ends by crediting
 * m_nGold through InGameManager. Start computes the arc's three control points once. Update
 * advances m_fNowMoveingStep from 0 to 1 in both moving phases and resets it when the pull begins.
 * Once m_bDestoryMode is set, Update does nothing more while the object is destroyed, and pause
 * freezes every phase.
 */
using UnityEngine;

public class CoinEx : MonoBehaviour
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

    public int m_nGold;

    private float m_fNowLifeTime;
    private float m_fLifeTime = 25.0f;


	// Use this for initialization
	void Start ()
    {
        m_startScele = transform.localScale;

        // Random horizontal direction; after normalizing, the landing point lies exactly 1.5 units
        // from spawn on the XZ plane, e.g. (0.6,0,0.8)*1.5 = (0.9,0,1.2).
        Vector3 vecDir = new Vector3( Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f) );
        vecDir.Normalize();

        m_posStart = transform.position;

        m_posEnd = m_posStart + (vecDir * 1.5f);

        // Middle control point sits above the flat midpoint and 3 units higher, so the curve rises
        // before ending 2 units below spawn height.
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

            // At 1.2 per second the arc takes about 0.83 seconds; the step is clamped to 1 once it
            // passes.
            m_fNowMoveingStep += (Time.deltaTime * 1.2f);
            if (m_fNowMoveingStep > 1f)
            {
                m_objShadow.SetActive( true );

                m_fNowMoveingStep = 1f;
                m_bStartMoveing = false;

                GetComponent<ParticleFX03.Rotating>().rotationSpeed = new Vector3(0f, 300f, 0f);
            }
        }
        else if (m_bGetMoveing)
        {// 먹으러 이동
            // Target is re-read every frame, so the coin follows the hero while it moves.
            Vector3 vecPos = Vector3.Lerp(m_posStart, HeroController.GetClass().transform.position, m_fNowMoveingStep);
            transform.position = vecPos;

            m_fNowMoveingStep += (Time.deltaTime * 1.2f);
            if( m_fNowMoveingStep > 1f )
            {
                // Gold is credited here only; destroy mode then stops Update from reaching this
                // branch again before the object is gone.
                InGameManager.GetClass().AddInGameGetGold( m_nGold );

                m_bGetMoveing = false;
                m_bDestoryMode = true;

                OnEnd();

                SoundFXManager.GetClass().PlayFx( (int)E_INGAME_FX_KIND.LOOT, true );
            }
        }
        else
        {
            m_objShadow.SetActive(false);

            float fDistance = UtilityEx.GetDistance( transform.position, HeroController.GetClass().transform.position );
            // Pull starts within 100 units, and m_posStart is reset so the lerp begins from where
            // the coin lies.
            if( fDistance <= 100f )
            {
                m_posStart = transform.position;
                m_fNowMoveingStep = 0f;
                m_bGetMoveing = true;

                iTween.ScaleTo( gameObject, new Vector3(0.45f, 0.45f, 0.45f), 1.5f );

                return;
            }


            // Lifetime counts only while idle and out of range; destroy mode is set before the
            // 0.15-second one-shot timer so later frames do not schedule it again.
            m_fNowLifeTime += Time.deltaTime;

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
