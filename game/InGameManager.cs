/*
 * A scene singleton for one battle's state and totals. In infinity mode, Start restores gold, time
 * and counters from the saved record; it then shows the gold, starts the wave and enters PLAY.
 * Update adds play time only while playing, not ended and unpaused. SaveInfinityModeInfo writes
 * the hero, wave and totals back to that record and saves it.
 */
using UnityEngine;

public class InGameManager : MonoBehaviour
{
	private static InGameManager	s_instance;

	public E_INGAME_STATE			m_nowGameState = E_INGAME_STATE.READY;
	public bool						m_bEndPlay;
	public bool						m_bCamDirection;

	public int						m_fNowGetGold;
	public float					m_fPlayTime;
	public int						m_nUseSkillCount;
	public int						m_nUseRollCount;

	public static InGameManager GetClass()
	{
		return s_instance;
	}

	void Awake()
	{
		s_instance = this;
	}

	void Start()
	{
		MainGameManager mainGame = MainGameManager.GetClass();

		if( mainGame.m_bSelectInfinityMode )
		{
			PlayerInfinityInfo info = mainGame.m_playerInfinityInfo;
			m_fNowGetGold		= info.m_nGold;
			m_fPlayTime			= info.m_fPlayTime;
			m_nUseSkillCount	= info.m_nUseSkillCount;
			m_nUseRollCount		= info.m_nUseRollCount;
		}

		InGameUIManager.GetClass().SetGold( m_fNowGetGold );

		AreaManager.GetClass().StartWave();

		SetGameState( E_INGAME_STATE.PLAY );
	}

	void Update()
	{
		if( m_nowGameState != E_INGAME_STATE.PLAY || m_bEndPlay )
			return;

		if( MainGameManager.GetClass().m_bPause )
			return;

		m_fPlayTime += Time.deltaTime;
	}

	public void SetGameState( E_INGAME_STATE state )
	{
		// Setting the current state again does nothing, so the result popup is created once per
		// change into RESULT.
		if( m_nowGameState == state )
			return;

		m_nowGameState = state;

		if( m_nowGameState == E_INGAME_STATE.RESULT )
			InGameUIManager.GetClass().CreatePopupResult();
	}

	public void AddInGameGetGold( int nGold )
	{
		// The GOLD_GUN_MAN hero doubles every pickup, e.g. 15 adds 30.
		if( MainGameManager.GetClass().m_playInfo.m_nowSelectHero == E_HERO_TYPE.GOLD_GUN_MAN )
			nGold *= 2;

		m_fNowGetGold += nGold;

		InGameUIManager.GetClass().SetGold( m_fNowGetGold );
	}

	public void SaveInfinityModeInfo()
	{
		PlayerInfinityInfo info = MainGameManager.GetClass().m_playerInfinityInfo;
		MonsterWaveController waveCtrl = AreaManager.GetClass().GetNowMonsterWaveController();

		// The record takes the hero type and current HP from the live hero and the wave and kill
		// counts from the current wave controller.
		info.m_nowSelectHero	= HeroController.GetClass().m_heroStatus.m_heroType;
		info.m_fNowHp			= HeroController.GetClass().m_heroStatus.m_fNowHp;
		info.m_nNowWaveCount	= waveCtrl.m_nNowWaveCount;
		info.m_nKillCount		= waveCtrl.m_nNowKillCount;
		info.m_nGold			= m_fNowGetGold;
		info.m_fPlayTime		= m_fPlayTime;
		info.m_nUseSkillCount	= m_nUseSkillCount;
		info.m_nUseRollCount	= m_nUseRollCount;

		info.SaveData();
	}
}
