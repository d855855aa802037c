/*
 * Spawns one effect object after a delay, placed at StartTransform plus m_posAdd and optionally
 * parented to a given transform. AddEffect arms a countdown and checks it at once, so a zero
 * delayTime creates immediately; otherwise each Update starts a coroutine that checks it again
 * before its first yield. When m_bAlwaysCreate is false, an already buffered instance stops
 * another from being made. DestoryEffect destroys the buffered instance and cancels any pending
 * creation.
 */
using UnityEngine;
using System.Collections;

public class EffectData : MonoBehaviour
{
	public GameObject effectObject;
	public float delayTime;
	float addTime;
	bool startUpdate = false;
	public Transform StartTransform;
	public bool isBullet = false;

    public bool linkParent = true;
    public bool m_bAlwaysCreate = true;

    public GameObject m_ObjBufferEffect;

    public string m_strName = string.Empty;

    public Vector3 m_posAdd = Vector3.zero;

	// Use this for initialization
	void Start ()
	{


	}
	void Awake ()
	{
		
	}

    public void InitEffectData()
    {
    }

	// Update is called once per frame
	void Update ()
	{
        StartCoroutine(CoUpdate());
	}

    IEnumerator CoUpdate()
    {
		ProcCreateFx();

        yield return null;
    }

	public void StopCreateFx()
	{
		m_bCreate = false;
		m_fNowCreateTime = 0f;
	}

	private bool m_bCreate = false;
	private float m_fNowCreateTime = 0f;
	private Transform m_pCreateTransform = null;

	private void ProcCreateFx()	
	{
		if( m_bCreate )
		{
			// Creation fires on the first check where elapsed time reaches delayTime, then
			// disarms.
			m_fNowCreateTime += Time.deltaTime;

			if( m_fNowCreateTime >= delayTime )
			{
				CreateEffect( m_pCreateTransform );

				StopCreateFx();
			}
		}
	}

	public void AddEffect( Transform pTransform )
	{
		if( effectObject == null )
		{
			return;
		}

		// Bullet effects are not spawned through this path.
		if( isBullet )
		{
			return;
		}

		// Calling again while armed restarts the countdown with the new parent.
		m_pCreateTransform = pTransform;
		m_bCreate = true;
		m_fNowCreateTime = 0f;

		ProcCreateFx();
	}

	private void CreateEffect( Transform pTransform )
	{
        GameObject tempObj = null;

        if (!m_bAlwaysCreate)
        {
            tempObj = m_ObjBufferEffect;
        }

        if (tempObj == null)
        {
            Vector3 fxPos = m_posAdd + StartTransform.position;

            tempObj = Instantiate(effectObject, fxPos, StartTransform.rotation) as GameObject;

            if (linkParent)
            {
                tempObj.transform.parent = pTransform;
            }
            else
            {
                tempObj.transform.parent = null;
            }

           
            // Forward is set after parenting so the instance faces StartTransform's forward.
            tempObj.transform.forward = StartTransform.forward;

            // Kept so DestoryEffect can remove it and reuse mode can skip creating again.
            m_ObjBufferEffect = tempObj;
        }

	}

    public void DestoryEffect()
    {
        if (m_ObjBufferEffect != null)
        {
            Destroy(m_ObjBufferEffect);
            m_ObjBufferEffect = null;
        }

        m_bCreate = false;
    }
}
