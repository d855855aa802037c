/*
 * A lazily found or created singleton listing bullets added through AddBullet. ClearBulletTarget
 * drops a given target from every BulletLightning aiming at it, which then flies straight on.
 * Update prunes entries whose objects were destroyed, walking backwards so RemoveAt skips none.
 */
using UnityEngine;
using System.Collections.Generic;

public class BulletManager : MonoBehaviour
{
	private static BulletManager	s_instance = null;

	public List<GameObject>			m_listBullet = new List<GameObject>();

	public static BulletManager GetClass()
	{
		if ( s_instance == null ) { s_instance = GameObject.FindObjectOfType( typeof(BulletManager) ) as BulletManager; }
		if ( s_instance == null )
		{
			GameObject _gObj = new GameObject( "BulletManager" );
			s_instance = _gObj.AddComponent( typeof(BulletManager) ) as BulletManager;
		}
		return s_instance;
	}

	public void AddBullet( GameObject objBullet )
	{
		m_listBullet.Add( objBullet );
	}

	public void ClearBulletTarget( GameObject objTarget )
	{
		foreach ( GameObject objBullet in m_listBullet )
		{
			// Destroyed bullets not yet pruned compare equal to null and are skipped.
			if ( objBullet == null )
			{
				continue;
			}

			BulletLightning bullet = objBullet.GetComponent<BulletLightning>();

			if ( bullet != null && bullet.m_objTarget == objTarget )
			{
				bullet.m_objTarget = null;
			}
		}
	}

	void Update()
	{
		for ( int i = m_listBullet.Count - 1; i >= 0; i-- )
		{
			if ( m_listBullet[i] == null )
			{
				m_listBullet.RemoveAt( i );
			}
		}
	}
}
