/*
 * After RunEnd sets the flag, Update shrinks the effect every frame until it reaches zero.
 * CompleteEnd then clears the flag, hides the object, stops its particles and resets its scale to
 * 0.5 so it can be reused.
 */
using UnityEngine;

public class FxGuardBall : MonoBehaviour {

    public bool m_bRunEnd;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Each axis loses 1 per second, so starting from the 0.5 reset scale the ball disappears
        // after about 0.5 seconds.
        if(m_bRunEnd == true)
        {
            Vector3 scale = transform.localScale;
            scale.x -= Time.deltaTime * 1f;
            scale.y -= Time.deltaTime * 1f;
            scale.z -= Time.deltaTime * 1f;

            // Only x is tested, and the zeroed scale is not written back, because CompleteEnd sets
            // the scale itself.
            if(scale.x <= 0)
            {
                scale.x = 0;
                scale.y = 0;
                scale.z = 0;
                CompleteEnd();
                return;
            }

            transform.localScale = scale;
        }
	}

    public void RunEnd()
    {
        m_bRunEnd = true;
    }

    public void CompleteEnd()
    {
        m_bRunEnd = false;
        gameObject.SetActive(false);
        // Passing true also stops child particle systems.
        gameObject.particleSystem.Stop(true);  
        gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    public void RunStart()
    {
        
    }
}
