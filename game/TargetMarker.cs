/*
 * Animates a marker: it drops onto the ground through its CharacterController, spins about Y and
 * pulses its scale each frame. After RunDestory it shrinks toward zero and destroys itself. Awake
 * switches spin and pulse on once, based on the inspector values.
 */
using UnityEngine;

public class TargetMarker : MonoBehaviour
{
	//	shrink = 위축시키다
	private bool    m_bDown           = true;
	private bool    m_bEndProc        = true;

	public bool     m_bRunDownMode    = true;
	public float    spinRate          = 80.0f;
	public float    scalePulseAmount  = 0.1f;
	public float    scalePulseSpeed   = 5f;
	public float    initialScale      = 2.0f;
	private  bool   scalePulseRing    = true;
	public float    shrinkDelay       = 1.0f;
	public float    shrinkRate        = 7.0f;

	private  UnityEngine.CharacterController m_charController;
	
	private bool    canSpin;
	private bool    canScale;
	private float   currentScale;
	private bool    shrinkAway;
	private float   shrinkScale;

	private void Awake()
	{
		shrinkScale = initialScale;
		currentScale = initialScale;

		// Is spinning used 	
		if ( spinRate != 0.0f )
		{
			canSpin = true;
		}

		// Is scale pulsing used
		if ( scalePulseAmount != 0.0f && scalePulseSpeed != 0.0f )
		{
			canScale = true;
		}
	}
	
	void Start ()
	{
		m_charController = gameObject.GetComponent<CharacterController>();	
	}

	void Update()
	{
		if(m_bRunDownMode)
		{
			if(m_bDown)
			{
				// Falls at 100 units per second until the controller first reports grounded; after
				// that m_bDown stays false and the fall is never checked again.
				setGravity(100);
			}
		}
	
		// Rotate
		if ( canSpin )
		{
			transform.Rotate( 0f , spinRate * Time.deltaTime, 0f );
		}

		// Scale
		if ( canScale )
		{
			// Example: initialScale 2, amount 0.1 and speed 5 give a scale between 1.9 and 2.1
			// that repeats about every 1.26 s.
			currentScale = Mathf.Sin( Time.time * scalePulseSpeed ) * scalePulseAmount + initialScale;
			
			Vector3 scale = new Vector3( currentScale,
										 currentScale,
										 currentScale );
			transform.localScale = scale;
			
		}
		
		// Delayed Destroy
		if ( shrinkAway )
		{
			// Runs after the pulse, so the shrink scale wins within the same frame. At 60 fps with
			// shrinkRate 7 the scale loses about 12% per frame and falls from 2 to under 0.01 in
			// about 0.7 s.
			shrinkScale = Mathf.Lerp ( shrinkScale, 0, Time.deltaTime * shrinkRate );
			
			if ( shrinkScale > 0.01 )
			{
				Vector3 scale = new Vector3( shrinkScale,
											 shrinkScale,
											 shrinkScale );
				
				transform.localScale = scale;
			}
			else
			{
				shrinkAway = false;
				Destroy (gameObject);		
			}
		}
	}

	public void RunDestory()
	{
		shrinkAway = true;	
	}

	void setGravity(int nFallSpeed)
	{
		// A disabled controller skips the fall but leaves m_bDown set, so falling resumes once the
		// controller is enabled.
		if(!m_charController.enabled)
			return;

		if(!m_charController.isGrounded)
		{
			float fFallDistance = -(nFallSpeed * Time.deltaTime);
			Vector3 vF = new Vector3(0, fFallDistance, 0);
			m_charController.Move(vF);
		}
		else
		{
			m_bDown = false;
		}
	}
}
