/*
 * Plays one-shot effects by index from a 150-slot clip table and enforces a per-index minimum gap
 * between plays. PlayFx checks the enable flag, the clip and the gap, and optionally whether the
 * same index is already active. It then spawns a SoundFX object and tracks it in m_NowPlayList.
 * Update destroys tracked objects that have started and finished, and advances each index's gap
 * timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundFXManager : MonoBehaviour {

	public AudioSource 		m_AudioSource;
    public AudioClip[] 		m_FxClip = new AudioClip[150];
	
	//	지연시간 관련
	public float[] 			m_FxDelayTimes = new float[150];		//	재생 지연시간
    public float[] 			m_FxNowDelayTimes = new float[150];		//	현재 누적시간

	public List<SoundFX>	m_NowPlayList = new List<SoundFX>();	//	재생중문 사운드소스 리스트

	public bool		m_bEnableFx		= true;
	private static	SoundFXManager s_Instance = null;

	public void SetEnableFx(bool _bEnable)
	{
		m_bEnableFx = _bEnable;
	}
	
	/// <summary>
	/// Slot 0 and slots above 24 hold no clip, so PlayFx ignores those indexes.
	/// </summary>
	public void AddAudioRes()
	{
		m_FxClip[1] = Resources.Load( "Sound/fx/Loop 8 - 85 bpm - end") as AudioClip;
		m_FxClip[2] = Resources.Load( "Sound/fx/Rifle_fire") as AudioClip;
		m_FxClip[3] = Resources.Load( "Sound/fx/PlasmaRifle_fire") as AudioClip;
		m_FxClip[4] = Resources.Load( "Sound/fx/fx_stage_clear") as AudioClip;
		m_FxClip[5] = Resources.Load( "Sound/fx/fx_die") as AudioClip;
		m_FxClip[6] = Resources.Load( "Sound/fx/Health_Pickup") as AudioClip;
		m_FxClip[7] = Resources.Load( "Sound/fx/fx_hero_die") as AudioClip;
		m_FxClip[8] = Resources.Load( "Sound/fx/fx_hero_hit") as AudioClip;
		m_FxClip[9] = Resources.Load( "Sound/fx/fx_roll") as AudioClip;
		m_FxClip[10] = Resources.Load( "Sound/fx/fx_hero_1_view_select") as AudioClip;
		m_FxClip[11] = Resources.Load( "Sound/fx/fx_hero_2_view_select") as AudioClip;
		m_FxClip[12] = Resources.Load( "Sound/fx/fx_hero_3_view_select") as AudioClip;
		m_FxClip[13] = Resources.Load( "Sound/fx/fx_stun_punch") as AudioClip;
		m_FxClip[14] = Resources.Load( "Sound/fx/fx_hero_3_skill_2") as AudioClip;
		m_FxClip[15] = Resources.Load( "Sound/fx/fx_power_cannon") as AudioClip;
		m_FxClip[16] = Resources.Load( "Sound/fx/fx_get_coin") as AudioClip;
		m_FxClip[17] = Resources.Load( "Sound/fx/fx_hero_skill_start") as AudioClip;
		m_FxClip[18] = Resources.Load( "Sound/fx/fx_bossApare") as AudioClip;
		m_FxClip[19] = Resources.Load( "Sound/fx/fx_hero_die_2") as AudioClip;
		m_FxClip[20] = Resources.Load( "Sound/fx/fx_Chaingun_fire") as AudioClip;
		m_FxClip[21] = Resources.Load( "Sound/fx/fx_hero_3_bossApare") as AudioClip;
		m_FxClip[22] = Resources.Load( "Sound/fx/fx_hero_3_die_1") as AudioClip;
		m_FxClip[23] = Resources.Load( "Sound/fx/fx_hero_3_die_2") as AudioClip;
		m_FxClip[24] = Resources.Load( "Sound/fx/fx_hero_3_hit") as AudioClip;
		
		//딜레이 참조 테이블
		m_FxDelayTimes[3] = 0.22f;
		// Example: index 8 has 0.4 s, so another PlayFx(8) within 0.4 s of the last one is
		// dropped.
		m_FxDelayTimes[1] = 0.05f;
		m_FxDelayTimes[8] = 0.4f;
		m_FxDelayTimes[16] = 0.05f;
		m_FxDelayTimes[24] = 0.4f;
	}

	void Awake()
	{
		s_Instance = this;
	    DontDestroyOnLoad(this);
	}
	
	public static SoundFXManager GetClass()
	{
		if( s_Instance == null )
			s_Instance = FindObjectOfType( typeof(SoundFXManager)) as SoundFXManager;

		if( s_Instance == null )
		{
		    GameObject container = new GameObject("SoundFXManager");
		    s_Instance = container.AddComponent(typeof(SoundFXManager)) as SoundFXManager;
			s_Instance.AddAudioRes();
			Debug.Log( "create SoundFXManager" );
		}
		else
		{
			// AddAudioRes runs on every GetClass call, including for an instance placed in the
			// scene, and that is how such an instance gets its clips.
			s_Instance.AddAudioRes();
		}
		
		return s_Instance;
	}

	public void PlayFx(int nFxIndex, bool bDuplicate = true)
	{
		if(!m_bEnableFx)
			return;
		
		if(m_FxClip[nFxIndex] == null)
			return;

		if(!CheckDelayTime(nFxIndex))
			return;
		
		// With bDuplicate false, any tracked entry of the same index blocks the call, including
		// one that has finished but that Update has not yet removed.
		if(!bDuplicate && GetNowPlayingFxCount(nFxIndex) != 0)
			return;
		
		// Restarts this index's gap timer from zero.
		m_FxNowDelayTimes[nFxIndex] = 0;
				
		GameObject container    = new GameObject("SoundFX");
		SoundFX soundFX     = container.AddComponent(typeof(SoundFX)) as SoundFX;
		soundFX.InitSoundFX(nFxIndex);

		m_NowPlayList.Add(soundFX);
	}

	public void StopFx(int nFxIndex)
	{
		for( int i=0; i<m_NowPlayList.Count; ++i )
		{
			if(m_NowPlayList[i].m_nFXIndex == nFxIndex)
			{
				m_NowPlayList[i].m_AudioSource.Stop();
			}
		}
	}
	
	public int GetNowPlayingFxCount(int nFxIndex)
	{
		int nCnt = 0;

		for( int i=0; i<m_NowPlayList.Count; ++i )
		{
			if(m_NowPlayList[i].m_nFXIndex == nFxIndex)
				++nCnt;
		}
		
		return nCnt;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		for( int i=0; i<m_NowPlayList.Count; ++i )
		{
			// 현재 재생이 되고 있는데. 오디오 소스 재생이 종료. 리스트에서 제거.		
			if( m_NowPlayList[i].m_bInitSoundFX && !m_NowPlayList[i].audio.isPlaying )
			{
				Destroy(m_NowPlayList[i].gameObject);
				// List.Remove shifts the later entries down, so the index is reset after each
				// removal.
				m_NowPlayList.Remove(m_NowPlayList[i]);
				i=0;
			}
		}
		
		//	딜레이타임 관련
		for(int i=0; i<150; ++i)
		{
			m_FxNowDelayTimes[i] += Time.deltaTime;
			// Each timer stops at its delay value, so CheckDelayTime stays true and the float
			// never grows without bound.
			if(m_FxNowDelayTimes[i] >= m_FxDelayTimes[i])
			{
				m_FxNowDelayTimes[i] = m_FxDelayTimes[i];
			}
		}
	}

	public void ClearSoundList()
	{
		// Drops the references only; the SoundFX objects are not destroyed here, and Update no
		// longer removes them.
		m_NowPlayList.Clear();
	}
	
	public bool CheckDelayTime(int nFxIndex)
	{
		if(m_FxNowDelayTimes[nFxIndex] >= m_FxDelayTimes[nFxIndex])
			return true;
		else
			return false;
	}
}
