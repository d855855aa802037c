/*
 * Drives the hero from a virtual stick. Each Update, unless paused, reads one input source, turns
 * it into a stick vector clamped to [-1, 1] per axis, and derives an angle with ContAngle,
 * measured counter-clockwise from up. That angle rotates this transform, and its negation goes to
 * HeroController.RunMove. On a device, ProcTouches latches one finger by fingerId until that
 * finger ends; in the editor, axes, WASD or the mouse take its place. When input stops after being
 * active, the axis and angle are zeroed and the hero is set idle, unless it is in skill, roll, hit
 * or level-up state or is stunned.
 */
using UnityEngine;

public class CJoyPad : MonoBehaviour {
	private Vector2 axisPosition = Vector2.zero;
	
	public float axisDegree;
	private float axisDegreeBefore;
	
	private bool isTouched = false;
	private Vector3 pressPosition;
	private Rect touchZone;
	
	public bool bJoystickModeActive;
	public float TouchAreaSize_X;
	public float TouchAreaSize_Y;
	
	public float TouchSize_X;
	public float TouchSize_Y;
	public float TouchLength;

	public Camera UICamera;
	
	//우리 변수
	public int m_nTouchIdx 	= -1;
	/// <summary>
	/// fingerId of the latched touch, or -1 when there is none. m_nTouchIdx above holds that
	/// touch's index in Input.touches for the current frame, which can differ from frame to frame,
	/// so both are kept.
	/// </summary>
	public int m_nTouchId 	= -1;
	
	/// <summary>
	/// Cleared at the start of each unpaused Update; true means the stick should drive the hero
	/// this frame.
	/// </summary>
	private bool shouldLatchFinger	= false;
	private bool mode_Joystick 		= true;
	private bool mode_KeyPress		= false;
	private bool mode_MouseDown		= false;
	
	public bool	m_bPress 			= false;
	public bool m_bPause 			= false;


	void Start () 
	{
		axisPosition = Vector2.zero;
		isTouched = false;
		
		// TouchSize_X and TouchSize_Y, the divisors that scale finger offsets, are copied from the
		// touch-area size only when a UISprite is present; otherwise the inspector values stay.
		UISprite _spr = this.GetComponent<UISprite> ();
		if (_spr != null) {
			this.TouchSize_X  = TouchAreaSize_X;
			this.TouchSize_Y  = TouchAreaSize_Y;
			this.touchZone 			  = new Rect (0, 0, TouchAreaSize_X, TouchAreaSize_Y);
			this.touchZone.x += _spr.transform.position.x - TouchAreaSize_X / 2;
			this.touchZone.y += _spr.transform.position.y - TouchAreaSize_Y / 2;
		}
	}
	
	//신규 프로세스 - 터치 처리 루틴
	void ProcTouches( ) 
	{
		// First drop the latch if its finger is no longer among the touches or has reached Ended
		// or Canceled, so a lifted finger frees the stick.
		if(m_nTouchIdx != -1) //이전에 처리하고 있던 터치라면.
		{
			bool bChkExist = false;
			for(int i=0; i<Input.touchCount; ++i) 
			{
				if( Input.GetTouch(i).fingerId == this.m_nTouchId )
				{
					bChkExist = true;
					if( Input.GetTouch(i).phase == TouchPhase.Canceled || Input.GetTouch(i).phase == TouchPhase.Ended ) 
					{
						m_nTouchIdx 	= -1;
						m_nTouchId 		= -1;
						bChkExist 		= false;
					}
					break;
				}
			}
			if( bChkExist == false )
			{
				m_nTouchIdx 	= -1;
				m_nTouchId 		= -1;
			}
		}
		
		if( m_nTouchIdx == -1 ) 
		{
			// With no latch, take the first touch whose screen ray hits this object's collider;
			// touches that begin elsewhere are ignored.
			for(int i=0; i<Input.touchCount; ++i) 
			{
				Vector3 _vTouchPos = Input.touches[i].position;
				_vTouchPos.z = this.transform.position.z;
				shouldLatchFinger = this.IsRectPosition(_vTouchPos );
				if( shouldLatchFinger == true ) 
				{
					m_nTouchId	= Input.GetTouch(i).fingerId;
					m_nTouchIdx = i;
					break;
				}
			}
		}
		else 
		{
			// A latched finger keeps driving even after it slides outside the pad, because the hit
			// test is used only to start a latch.
			shouldLatchFinger = true;	
		}
		
		// Refresh the index by fingerId, because the order of Input.touches can change between
		// frames.
		for(int i=0; i<Input.touchCount; ++i) 
		{
			if( Input.GetTouch(i).fingerId == this.m_nTouchId )
			{
				m_nTouchId				= Input.GetTouch(i).fingerId;
				m_nTouchIdx				= i;
				break;
			}
		}
		
		if(shouldLatchFinger == true) 
		{
			this.m_bPress 	= true;
			isTouched 		= true;
			
			// Offset of the finger from the pad's center, in UI-camera world space.
			Vector3 _o = this.UICamera.camera.ScreenToWorldPoint( Input.GetTouch(m_nTouchIdx).position ) - this.transform.position;
			
			// Scale, then clamp. With TouchSize_X = 1, an offset of 16 gives _x = 32 and a stick x
			// of 32 / 64 = 0.5; full deflection needs an offset of 32 × TouchSize_X.
			float _x = _o.x * 2.0f / TouchSize_X;
			float _y = _o.y * 2.0f / TouchSize_Y;
			
			Vector3 _stick = new Vector3(Mathf.Clamp(_x / 64, -1, 1), Mathf.Clamp(_y / 64, -1, 1), 0);
			
			axisPosition = new Vector2(_stick.x, _stick.y);
			// Angle of the stick from up, counter-clockwise positive: stick (-1, 0) gives 90 and
			// (1, 0) gives 270, so RunMove receives -90 or -270.
			axisDegree 	 = this.ContAngle( new Vector3(0, 1, 0), _stick );
			
			this.transform.rotation = Quaternion.AngleAxis( axisDegree, Vector3.forward  );
			HeroController.GetClass().RunMove( axisDegree * -1 );
		}
		else if(isTouched == true)
		{
			// The release branch runs once, on the first frame without a latch after the pad was
			// touched.
			this.m_bPress 	= false;
			isTouched 		= false;
			axisPosition 	= Vector2.zero;
			axisDegree = 0;
			
			//히어로 액션 상태 체크
			if(HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.SKILL && HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.ROLL && 
			   HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.HIT   && HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.LV_UP &&
			   HeroController.GetClass().GetHealthState( E_HEALTH_STATE.STUN )  == null ) 
			{
				HeroController.GetClass().SetCharActionState(E_HERO_ACTION_STATE.IDEL);
			}
		}
	}
	
	void Update ()	
	{
		// Pausing drops the latch and isTouched but leaves axisPosition, axisDegree and m_bPress
		// as they were, and sends nothing to the hero.
		if( m_bPause )
		{
			m_nTouchIdx = -1;
			m_nTouchId 	= -1;
			isTouched 	= false;
			return;
		}
		
		this.shouldLatchFinger = false;
		
		// Devices use real touches; in the editor, joystick axes, WASD or the left mouse button
		// emulate them.
		if (!Application.isEditor)
		{
			this.ProcTouches();
		}
		else 
		{
				mode_Joystick = bJoystickModeActive;
				mode_KeyPress 	= false;
				mode_MouseDown 	= false;
				
				if (mode_Joystick == true) 
				{
					if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) 
					{
						isTouched 	= true;
						// Axis values lie in [-1, 1], so dividing by 64 gives at most ±0.015625.
						// axisPosition therefore stays small here, while the angle depends only on
						// direction.
						Vector3 _stick = new Vector3(Mathf.Clamp(Input.GetAxis("Horizontal") / 64, -1, 1), Mathf.Clamp(Input.GetAxis("Vertical") / 64, -1, 1), 0);
						
						axisPosition = new Vector2(_stick.x, _stick.y);
						axisDegree 	 = this.ContAngle( new Vector3(0, 1, 0), _stick );
						this.transform.rotation = Quaternion.AngleAxis( axisDegree, Vector3.forward  );
						HeroController.GetClass().RunMove( axisDegree * -1 );
					}
					else 
					{
						isTouched 	 	= false; 
						axisPosition 	= Vector2.zero;
						axisDegree 		= 0;
						
						//히어로 액션 상태 체크
						if(HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.SKILL && HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.ROLL && 
						   HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.HIT   && HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.LV_UP &&
						   HeroController.GetClass().GetHealthState( E_HEALTH_STATE.STUN )  == null ) 
						{
							HeroController.GetClass().SetCharActionState(E_HERO_ACTION_STATE.IDEL);
						}
					}
					
					// Joystick mode ends the frame here, skipping the keyboard and mouse paths and
					// the axisDegreeBefore assignment.
					return;
				}
				else if(mode_Joystick == false) 
				{
					// Holding any of W, S, A or D selects keyboard input, which also skips the
					// mouse check below.
					if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
					{
						this.shouldLatchFinger 	= true;
						mode_KeyPress				= true;
					}
					else
					{
						this.shouldLatchFinger 	= false;
						mode_KeyPress			= false;
					}
				}
					
				if (mode_KeyPress == false) 
				{
					if (Input.GetMouseButton(0))
					{
						
						Vector3 _vTouchPos = Input.mousePosition;
						_vTouchPos.z = this.transform.position.z;
						// A mouse press counts only while the cursor is over this pad. There is no
						// latch as there is for touches, so dragging off the pad releases the
						// stick.
						this.shouldLatchFinger 	= this.IsRectPosition(_vTouchPos );
						mode_MouseDown				= true;
					}
					else
					{
						this.shouldLatchFinger 	= false;
						mode_MouseDown 			= false;
					}
				}
				
				if (this.shouldLatchFinger == true) 
				{
					if ( ( this.mode_KeyPress == true ) && ( this.mode_MouseDown == false ) ) 
					{
						isTouched = true;
						
						// The key path reads the Horizontal and Vertical axes rather than the keys
						// themselves, with the same /64 scaling as the joystick path.
						Vector3 _stick 				= new Vector3(Mathf.Clamp(Input.GetAxis("Horizontal") / 64, -1, 1), Mathf.Clamp(Input.GetAxis("Vertical") / 64, -1, 1), 0);
						axisPosition 	= new Vector2(_stick.x, _stick.y);
						axisDegree 	 	= this.ContAngle( new Vector3(0, 1, 0), _stick );
						this.transform.rotation = Quaternion.AngleAxis( axisDegree, Vector3.forward  );
						
						HeroController.GetClass().RunMove( axisDegree * -1 );
					}
					else if ( ( this.mode_KeyPress == false ) && ( this.mode_MouseDown == true ) ) 
					{
						isTouched = true;
						
						Vector3 _o = this.UICamera.camera.ScreenToWorldPoint( Input.mousePosition ) - this.transform.position;
						
						float _x = _o.x * 2.0f / TouchSize_X;
						float _y = _o.y * 2.0f / TouchSize_Y;
						
						Vector3 _stick = new Vector3(Mathf.Clamp(_x / 64, -1, 1), Mathf.Clamp(_y / 64, -1, 1), 0);
						
						axisPosition = new Vector2(_stick.x, _stick.y);
						axisDegree 	 = this.ContAngle( new Vector3(0, 1, 0), _stick );
						
						
						this.transform.rotation = Quaternion.AngleAxis( axisDegree, Vector3.forward  );
						HeroController.GetClass().RunMove( axisDegree * -1 );
					}
				}
				else if(isTouched == true)
				{
					isTouched = false;	axisPosition = Vector2.zero;	axisDegree = 0;
					
					//히어로 액션 상태 체크
					if(HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.SKILL && HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.ROLL && 
					   HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.HIT   && HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.LV_UP &&
					   HeroController.GetClass().GetHealthState( E_HEALTH_STATE.STUN )  == null ) 
					{
						HeroController.GetClass().SetCharActionState(E_HERO_ACTION_STATE.IDEL);
					}		
				}
		}
		
		axisDegreeBefore = axisDegree;
	}
	
	public bool IsRectPosition(Vector3 pos) 
	{
		//Get Touch Collider
		Ray ray = this.UICamera.ScreenPointToRay( pos );
		// Every collider within 1000 units along the ray is checked. A match is by GameObject
		// name, so another object with this name also counts as a hit.
		RaycastHit[] hits = Physics.RaycastAll(ray, 1000);
		
		foreach(RaycastHit hit in hits) 
		{
			if( hit.collider.gameObject.name == this.gameObject.name )
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns a counter-clockwise-positive angle in [0, 360): Vector3.Angle gives 0..180, and for
	/// clockwise targets (AngleDir -1) the result is 360 minus it.
	/// </summary>
	public float ContAngle( Vector3 fwd, Vector3 targetDir )
    {
        var angle = Vector3.Angle( fwd, targetDir );
        if ( AngleDir( fwd, targetDir, Vector3.forward ) == -1 )
        {
			angle = 360 - angle;
			// A clockwise angle of nearly 0 would give nearly 360; this folds it back to a tiny,
			// slightly negative value.
			if(angle > 359.9999f) angle -= 360;
	        return angle;
		}
        return angle;
    }
	
	public int AngleDir( Vector3 fwd, Vector3 targetDir, Vector3 up)
    {
        // Sign of the cross product along up. With fwd = (0,1,0) and up = forward, a target to the
        // left gives 1, one to the right gives -1, and a parallel or opposite target gives 0,
        // which ContAngle leaves as 0 or 180.
        Vector3 perp = Vector3.Cross(fwd, targetDir);
        float dir = Vector3.Dot(perp, up);

        if (dir > 0.0) return  1;
        if (dir < 0.0) return -1;
        else  return 0;
	}
	
	public Vector2 GetAxis()
	{
		return axisPosition;	
	}
	
	public float GetDegree() {
		
		return axisDegree;
	}
	
	public bool IsTouched()
	{
		return isTouched;
	}
}
