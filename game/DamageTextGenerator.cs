/*
 * A lazily found or created singleton that spawns text labels at world positions. Update raises
 * each label by m_fRiseSpeed units per second and destroys it once m_fLifeTime has passed. The two
 * lists are parallel, index i of the times being the age of label i, so they are always added and
 * removed together.
 */
using UnityEngine;
using System.Collections.Generic;

public class DamageTextGenerator : MonoBehaviour
{
	private static DamageTextGenerator s_Instance = null;

	public float			m_fLifeTime		= 0.8f;
	public float			m_fRiseSpeed	= 1.5f;

	private List<UILabel>	m_listLabel		= new List<UILabel>();
	private List<float>		m_listNowTime	= new List<float>();

	public static DamageTextGenerator GetClass()
	{
		if( s_Instance == null )
			s_Instance = FindObjectOfType( typeof(DamageTextGenerator) ) as DamageTextGenerator;

		if( s_Instance == null )
		{
			GameObject go = new GameObject( "DamageTextGenerator" );
			s_Instance = go.AddComponent( typeof(DamageTextGenerator) ) as DamageTextGenerator;
		}

		return s_Instance;
	}

	public void ShowHeroMsgBoard( Vector3 pos, string strMsg, Color color )
	{
		UILabel label = CreateBoard( pos, strMsg );
		// Only the colour's alpha is applied.
		label.alpha = color.a;
	}

	public void ShowDamageBoard( Vector3 pos, float fDamage, bool bCritical )
	{
		// The damage is truncated, so 12.9 shows "12"; a critical is drawn at 1.5 times the size.
		UILabel label = CreateBoard( pos, ( (int)fDamage ).ToString() );

		if( bCritical )
			label.transform.localScale = new Vector3( 1.5f, 1.5f, 1.5f );
	}

	private UILabel CreateBoard( Vector3 pos, string strText )
	{
		GameObject go = new GameObject( "DamageText" );
		go.transform.position = pos;

		UILabel label = go.AddComponent<UILabel>();
		label.text = strText;

		m_listLabel.Add( label );
		m_listNowTime.Add( 0.0f );

		return label;
	}

	void Update()
	{
		for( int i = m_listLabel.Count - 1; i >= 0; i-- )
		{
			UILabel label = m_listLabel[i];
			m_listNowTime[i] += Time.deltaTime;

			// Labels destroyed elsewhere are dropped too; the backward loop keeps RemoveAt from
			// skipping entries.
			if( label == null || m_listNowTime[i] >= m_fLifeTime )
			{
				if( label != null )
					Destroy( label.gameObject );

				m_listLabel.RemoveAt( i );
				m_listNowTime.RemoveAt( i );
				continue;
			}

			Vector3 vPos = label.transform.position;
			vPos.y += m_fRiseSpeed * Time.deltaTime;
			label.transform.position = vPos;
		}
	}
}
