/*
 * Orbit camera that eases its distance, angles and focus point toward target values each frame and
 * sits behind the focus, with an optional timed random shake. Setting the public next* fields or
 * TargetObject steers it.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
	public GameObject	TargetObject;

	public float		nextDistance = 9.0f;
	public float		nextCamAngleH;
	public float		nextCamAngleV;
	public float		fOffsetZ;
	public float		moveDamping = 5.0f;

	private float		m_fDistance;
	private float		m_fCamAngleH;
	private float		m_fCamAngleV;
	private Vector3		m_posFocus;
	private float		m_fShakeTime;

	void Start()
	{
		m_fDistance = nextDistance;
		m_fCamAngleH = nextCamAngleH;
		m_fCamAngleV = nextCamAngleV;

		if ( TargetObject != null )
		{
			m_posFocus = TargetObject.transform.position;
		}
	}

	void Update()
	{
		// This is the share of the remaining gap closed this frame: damping 5 at 0.02 s closes
		// 10%, and Clamp01 caps long frames at a full jump.
		float fRate = Mathf.Clamp01( moveDamping * Time.deltaTime );

		m_fDistance = Mathf.Lerp( m_fDistance, nextDistance, fRate );
		m_fCamAngleH = Mathf.Lerp( m_fCamAngleH, nextCamAngleH, fRate );
		m_fCamAngleV = Mathf.Lerp( m_fCamAngleV, nextCamAngleV, fRate );

		if ( TargetObject != null )
		{
			m_posFocus = Vector3.Lerp( m_posFocus, TargetObject.transform.position, fRate );
		}

		Quaternion vRot = Quaternion.Euler( m_fCamAngleV, m_fCamAngleH, 0.0f );
		// fOffsetZ moves the focus along the horizontal heading only. The camera then backs off
		// m_fDistance along its full view direction.
		Vector3 vPos = m_posFocus + Quaternion.Euler( 0.0f, m_fCamAngleH, 0.0f ) * new Vector3( 0.0f, 0.0f, fOffsetZ );

		vPos -= vRot * Vector3.forward * m_fDistance;

		if ( m_fShakeTime > 0.0f )
		{
			m_fShakeTime -= Time.deltaTime;

			// Each axis jitters by up to 0.2 units per frame until the shake time runs out.
			vPos += new Vector3( Random.Range( -0.2f, 0.2f ), Random.Range( -0.2f, 0.2f ), Random.Range( -0.2f, 0.2f ) );
		}

		transform.rotation = vRot;
		transform.position = vPos;
	}

	public void RunShakeCam( float fTime )
	{
		m_fShakeTime = fTime;
	}
}
