/*
 * Keeps a lobby hero view animating: whenever nothing plays it crossfades to idle, so the select
 * clip started by PlaySelectAni returns to idle when it ends.
 */
using UnityEngine;

public class HeroSelectViewAni : MonoBehaviour
{
	private Animation	m_animation;

	void Awake()
	{
		m_animation = GetComponent<Animation>();
	}

	void Update()
	{
		if ( m_animation.isPlaying == false )
		{
			m_animation.CrossFade( "idle" );
		}
	}

	public void PlaySelectAni()
	{
		m_animation.Stop();
		m_animation.Play( "select" );
	}
}
