/*
 * Plays looping background music on one AudioSource and crossfades between tracks. PlayBgm only
 * records the request and sets flags. Update then does the fading each frame: it fades the current
 * clip down to 0, swaps in the next clip, and fades that clip up to 0.6. GetClass finds or creates
 * one static instance, which survives scene loads. Muting pauses the source but keeps the track
 * ID.
 */
using UnityEngine;
using System.Collections;

public class SoundBGMManager : MonoBehaviour {

	public AudioSource	m_BgmAudioSource;		//	배경음악 재생기

	private bool		m_bNowBgmPlay;
	public bool			m_bEnableBGMSound	= true;

	private bool		m_bChangeing;			//	배경음악 음량조절 중
	/// <summary>
	/// While m_bChangeing is true, Update changes the volume every frame; this flag picks between
	/// fading out toward a clip swap and fading in toward 0.6.
	/// </summary>
	private bool		m_bVolumeDown;

 	/// <summary>
 	/// Nine slots, indexed by the BGM ID passed to PlayBgm; they stay null until AddAudioComponet
 	/// fills them.
 	/// </summary>
 	private AudioClip[] m_BgmClip = new AudioClip[9];
	private static SoundBGMManager s_Instance = null;

	/// <summary>
	/// -1 means no track has been requested yet; m_nNextPlayBgmID holds the track waiting for the
	/// fade-out to finish.
	/// </summary>
	private int m_nNowPlayBgmID = -1;
	private int m_nNextPlayBgmID = -1;

	public void SetEnableBGMSound( bool bEnable )
	{
		if(m_bEnableBGMSound == bEnable)
			return;

		m_bEnableBGMSound = bEnable;

		// Unmuting replays the remembered track through PlayBgm; the source is paused rather than
		// playing, so it restarts from the top at volume 0 and fades in.
		if(!m_bEnableBGMSound)
			StopBGM();
		else if(m_nNowPlayBgmID != -1)
			PlayBgm(m_nNowPlayBgmID);
	}

	public void AddAudioComponet()
	{
		// 라이브러리 형식으로
		m_BgmClip = new AudioClip[9];
		m_BgmClip[0] = Resources.Load( "Sound/bgm/Loop 1 - 87.5 bpm - loop") as AudioClip;//game
		m_BgmClip[1] = Resources.Load( "Sound/bgm/Loop 2 - 83 bpm - loop") as AudioClip;//main
		m_BgmClip[2] = Resources.Load( "Sound/bgm/Loop 3 - 95 bpm - loop") as AudioClip;//easy
		m_BgmClip[3] = Resources.Load( "Sound/bgm/Loop 4 - 85 bpm - loop") as AudioClip;//normal
		m_BgmClip[4] = Resources.Load( "Sound/bgm/Loop 5 - 165 bpm - loop") as AudioClip;//hard     
		m_BgmClip[5] = Resources.Load( "Sound/bgm/Loop 6 - 165 bpm - loop") as AudioClip;//vehard
		m_BgmClip[6] = Resources.Load( "Sound/bgm/Loop 7 - 165 bpm - loop") as AudioClip;//extreme
		m_BgmClip[7] = Resources.Load( "Sound/bgm/Loop 10 - 105 bpm - loop") as AudioClip;//score
		m_BgmClip[8] = Resources.Load( "Sound/bgm/Loop 16 - 145 bpm - loop") as AudioClip;
		
		// The source starts silent with clip 0; Update's fade raises the volume once PlayBgm sets
		// the flags.
		m_BgmAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;

		m_BgmAudioSource.playOnAwake	= false;
		m_BgmAudioSource.loop			= true;
		m_BgmAudioSource.clip			= m_BgmClip[0];
		m_BgmAudioSource.volume			= 0.0f;
	}

	void Awake()
	{
		s_Instance = this;
		DontDestroyOnLoad(this);
	}
	
	public static SoundBGMManager GetClass()
	{
		if( s_Instance == null )
		{
			s_Instance = FindObjectOfType( typeof(SoundBGMManager)) as SoundBGMManager;
		}
		
		if( s_Instance == null )
		{
		    GameObject container = new GameObject("SoundManager");
		    s_Instance = container.AddComponent(typeof(SoundBGMManager)) as SoundBGMManager;
			Debug.Log( "create SoundBGMManager" );
		}

		//	여기는 없이 생성 안했을수 있으니까 이리두고...
		
		SoundFXManager.GetClass();
		
		return s_Instance;
	}
	
	public void PlayBgm(int nBGM_ID)
	{
		// Clips are loaded only here, the first time the object has no AudioSource; nBGM_ID must
		// be 0 to 8 or the array index throws.
		if(GetComponent<AudioSource>() == null)
			AddAudioComponet();

		if(m_BgmClip[nBGM_ID] == null)
			return;

		if(!m_bEnableBGMSound)
		{
			// While muted, a new track still becomes the current ID so that unmuting can start it,
			// then the source is paused straight away.
			if(m_nNowPlayBgmID != nBGM_ID)
			{
				m_nNowPlayBgmID			= nBGM_ID;
				audio.clip				= m_BgmClip[m_nNowPlayBgmID];
				audio.loop				= true;
				audio.volume			= 0.0f;
				
				audio.Play();
				
				m_bNowBgmPlay = true;
				m_bVolumeDown = false;
				m_bChangeing = true;
			}

			StopBGM();

			return;
		}

		// A different track requested while one plays is deferred: Update fades the current one
		// out, then swaps to m_nNextPlayBgmID. Asking for the track already playing does nothing.
		if(audio.isPlaying)
		{
			if(m_nNowPlayBgmID == nBGM_ID)
				return;

			m_nNextPlayBgmID		= nBGM_ID;
			m_bChangeing			= true;
			m_bVolumeDown			= true;
		}
		else
		{
			m_nNowPlayBgmID			= nBGM_ID;
			audio.clip				= m_BgmClip[m_nNowPlayBgmID];
			audio.loop				= true;
			audio.volume			= 0.0f;

			audio.Play();
			
			m_bNowBgmPlay = true;
			m_bVolumeDown = false;
			m_bChangeing = true;
		}
	}

	public void StopBGM()
	{
		if(audio == null)
			return;
			
		if(audio.isPlaying)
			audio.Pause();
	}
	
	public void RePlayBgm()
	{
		// Resuming keeps the current volume and does no fade.
		if (m_bNowBgmPlay)
		{
			audio.Play();
		}
		else
		{
			PlayBgm(0);
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if( m_bChangeing )
		{
			// Half a volume unit per second, so a full fade between 0 and 0.6 takes 1.2 s, about
			// 72 frames at 60 fps.
			float fChangeSpeed = Time.deltaTime * 0.5f;
			if( m_bVolumeDown )
			{
				audio.volume -= fChangeSpeed;
				if( audio.volume <= 0.0f )
				{
					m_bVolumeDown = false;
					audio.volume = 0.0f;
					
					//			오디오소스 플레이 다시.
					m_nNowPlayBgmID			= m_nNextPlayBgmID;
					audio.Stop();
					audio.clip				= m_BgmClip[m_nNowPlayBgmID];
					// m_bChangeing stays true and m_bVolumeDown is now false, so the next frames
					// fade the new clip up. Muted meanwhile, it waits for SetEnableBGMSound(true).
					if( m_bEnableBGMSound )
						audio.Play();
					
					m_bNowBgmPlay = true;
				}
			}
			else
			{
				audio.volume += fChangeSpeed;
				if( audio.volume >= 0.6f )
				{
					audio.volume = 0.6f;
					m_bChangeing = false;
					m_bVolumeDown = false;
				}
			}
		}

	}

	public void SetBgmVolume( float fVolume )
	{
		if( audio != null )
		{
			// While a fade is running, Update keeps changing the volume and overrides this value.
			audio.volume = fVolume;
		}
	}
	
	public int GetNowGameStateBGMID()
	{
		int nBGM_ID = 0;

		return nBGM_ID;
	}
	
	public void PlayBgmNowGameState()
	{
		StartCoroutine(CourotinePlayBgmNowGameState());
	}
	
	IEnumerator CourotinePlayBgmNowGameState()
	{
		// Polls every 0.1 s until no level is loading, then plays the state's track once.
		while( true )
		{
			if(!Application.isLoadingLevel)
			{
				GetClass().PlayBgm(GetNowGameStateBGMID());

				break;
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	void OnApplicationPause(bool pause) {

		// Any pause or resume event while muted keeps the source paused.
		if(!m_bEnableBGMSound)
			StopBGM();
	}
}
