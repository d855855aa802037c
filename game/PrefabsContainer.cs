/*
 * Holds prefab and buffer references behind a static accessor set in Awake. On its first Update it
 * deactivates every object in m_buffers once, and m_bStartInit stops later frames from repeating
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabsContainer : MonoBehaviour {

	static PrefabsContainer s_instance;
	public Object[]	 	m_monsterPrefab;
	private bool		m_bStartInit;
	public GameObject[]	m_buffers;

	private List<GameObject >	m_listMobList = new List<GameObject>();
	
	public static PrefabsContainer GetClass()
	{ return s_instance; }
	
	void Awake()
	{
		// The last instance to wake replaces any earlier one, and GetClass returns null before any
		// Awake.
		s_instance = this;
	}
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if( !m_bStartInit )
		{
			foreach(GameObject buffer in m_buffers)
				buffer.SetActive(false);
			m_bStartInit = true;
			
		}
	}
}
