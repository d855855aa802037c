/*
 * Sine and cosine lookup tables at tenth-of-a-degree steps, built once when GetClass is first
 * called.
 */
using UnityEngine;

public class SinCosTables
{
	private static SinCosTables s_Instance = null;

	private const int	STEPS_PER_DEGREE	= 10;
	private const int	TABLE_SIZE			= 360 * STEPS_PER_DEGREE;

	private float[]		m_fSins = new float[TABLE_SIZE];
	private float[]		m_fCoss = new float[TABLE_SIZE];

	public static SinCosTables GetClass()
	{
		if( s_Instance == null )
			s_Instance = new SinCosTables();

		return s_Instance;
	}

	public SinCosTables()
	{
		for( int i = 0; i < TABLE_SIZE; i++ )
		{
			float fRadian = ( (float)i / STEPS_PER_DEGREE ) * Mathf.Deg2Rad;
			m_fSins[i] = Mathf.Sin( fRadian );
			m_fCoss[i] = Mathf.Cos( fRadian );
		}
	}

	public float GetSin( float fDegree )
	{
		return m_fSins[ GetIndex( fDegree ) ];
	}

	public float GetCos( float fDegree )
	{
		return m_fCoss[ GetIndex( fDegree ) ];
	}

	private int GetIndex( float fDegree )
	{
		// Rounds to the nearest tenth of a degree and wraps into 0 to 3599. For example, 370.3
		// degrees gives 3703 % 3600 = 103, and -90 gives -900 + 3600 = 2700, which is 270 degrees.
		int nIndex = (int)System.Math.Round( fDegree * STEPS_PER_DEGREE ) % TABLE_SIZE;
		if( nIndex < 0 )
			nIndex += TABLE_SIZE;
		return nIndex;
	}
}
