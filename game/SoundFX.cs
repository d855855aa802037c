/*
 * Plays one sound effect on its own GameObject. SoundFXManager.PlayFx creates the object and calls
 * InitSoundFX, which adds a non-looping AudioSource with that index's clip and a per-index volume
 * and pitch. Update starts playback on the first frame and sets m_bInitSoundFX; the manager waits
 * for that flag before destroying the finished object.
 */
using UnityEngine;

public class SoundFX : MonoBehaviour {

	public AudioSource m_AudioSource;
	
	//	이펙트 재생 관련 토픽.
	public bool m_bInitSoundFX = false;
	
	//	체크용 인덱스
	public int m_nFXIndex = -1;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Once playback has started this object does nothing more; the manager handles the end of
		// playback.
		if( m_bInitSoundFX )
			return;
		
		if( !audio.isPlaying )
		{
			m_bInitSoundFX = true;
			audio.Play();
		}
	}
	
	public void InitSoundFX( int nFXIndex )
	{
		// The stored index lets the manager count and stop effects of one kind.
		m_nFXIndex		= nFXIndex;
		
		m_AudioSource	= gameObject.AddComponent(typeof(AudioSource)) as AudioSource;	

		m_AudioSource.playOnAwake	= false;
		m_AudioSource.clip			= SoundFXManager.GetClass().m_FxClip[nFXIndex];
		m_AudioSource.loop			= false;
		// Indexes not listed below keep pitch 1 and get volume 0.6.
		if(nFXIndex == 1)
		{
			m_AudioSource.volume	= 0.7f;
			m_AudioSource.pitch		= 1.3f;
		}
		else if(nFXIndex == 2)
		{
			m_AudioSource.volume	= 0.4f;
		}
		else if(nFXIndex == 3)
		{
			m_AudioSource.volume	= 0.4f;
			m_AudioSource.pitch		= 1.1f;
		}
		else if(nFXIndex == 7)
		{
			m_AudioSource.volume	= 0.8f;
		}
		else if(nFXIndex == 8)
		{			
			m_AudioSource.volume	= 0.9f;
			m_AudioSource.pitch		= 1.1f;
		}
		else if(nFXIndex == 9)
		{			
			m_AudioSource.volume	= 1.2f;
		}
		else if(nFXIndex == 14)
		{			
			m_AudioSource.volume	= 0.6f;
			m_AudioSource.pitch		= 1.3f;
		}
		else if(nFXIndex == 16)
		{			
			m_AudioSource.volume	= 3f;
		}
		else if(nFXIndex == 17)
		{			
			m_AudioSource.volume	= 0.7f;
		}
		else if(nFXIndex == 18)
		{			
			m_AudioSource.volume	= 1f;
			m_AudioSource.pitch		= 0.9f;
		}
		else if(nFXIndex == 19)
		{			
			m_AudioSource.volume	= 0.5f;
			m_AudioSource.pitch		= 1f;
		}
		else if(nFXIndex == 20)
		{			
			m_AudioSource.volume	= 0.4f;
		}
		else if(nFXIndex == 21)
		{			
			m_AudioSource.volume	= 1f;
			m_AudioSource.pitch		= 0.9f;
		}
		else if(nFXIndex == 22)
		{			
			m_AudioSource.volume	= 0.8f;
		}
		else if(nFXIndex == 23)
		{			
			m_AudioSource.volume	= 0.5f;
			m_AudioSource.pitch		= 1f;
		}
		else if(nFXIndex == 24)
		{			
			m_AudioSource.volume	= 0.9f;
			m_AudioSource.pitch		= 1.1f;
		}
		else
		{
			m_AudioSource.volume	= 0.6f;
		}
	}
}
