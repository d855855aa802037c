/*
 * Loads comma-separated text tables bundled as Unity resources into lists and dictionaries of row
 * objects, and answers lookups on them for hero upgrade stats, monster stats, AI, skills, wave
 * layouts and wave modifiers. LocalDataLoad starts one coroutine per table, and each coroutine
 * loads the text and passes it to a parser. The parser skips the header row, turns every remaining
 * line into one row object, appends it and increments the shared completion counter. Update checks
 * that counter every frame and sets m_bDownloadComplete once it equals
 * m_nMaxDownloadCompleteCount, after which StartLoadDataTables does nothing. GetClass hands out
 * one shared instance that survives scene loads, and a few helpers read and write whole text files
 * in a folder derived from the application data path.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/*
 * 게임 데이터 매니저
 */
public class GameDataManager : MonoBehaviour 
{
	/*
	 * 변수
	 */
	// 데이터 테이블
	public List<DTHeroBaseATKPower>	m_listDTHeroBaseAtkPower;
	/// <summary>
	/// The hero tables are looked up by the level in their first column, so row order only matters
	/// when two rows share a level. The mob AI and mob base lists are read by row position instead,
	/// so their CSV row order decides which row a given index returns.
	/// </summary>
	public List<DTHeroBaseATKSpeed>	m_listDTHeroBaseATKSpeed;
	public List<DTHeroCriticalRate>	m_listDTHeroCriticalRate;
	public List<DTHeroHp>			m_listDTHeroHp;
	public List<DTHeroLightningCycle> m_listDTHeroLightningCycle;
	public List<DTHeroMoveSpeed>	m_listDTHeroMoveSpeed;
	public List<DTHeroPowerCannon>	m_listDTHeroPowerCannon;
	public List<DTHeroRollSpeed>	m_listDTHeroRollSpeed;
	public List<DTHeroStunPunch>	m_listDTHeroStunPunch;
	/// <summary>
	/// Read by list position rather than by the m_nIndex column parsed into each row.
	/// </summary>
	public List<DTInfinityModeWaveStateInfo> m_listDTInfinityModeWaveStateInfo;
	public List<DTMobAIInfo>		m_listDTMobAIInfo;
	public List<DTMobBaseInfo>		m_listDTMobBaseInfo;
	public List<DTMobSkillInfo>		m_listDTMobSkillInfo;
	/// <summary>
	/// The wave info dictionary is keyed by the stage number in CSV column 1. The wave state
	/// dictionary is keyed by load order instead: the table from StageModeWaveStateInfo_1 gets key
	/// 0, and the one from _40 gets key 39.
	/// </summary>
	public Dictionary<int, List<DTStageModeWaveInfo>>		m_dicDTStageModeWaveInfo;
	public Dictionary<int, List<DTStageModeWaveStateInfo>>	m_dicDTStageModeWaveStateInfo;
	public List<DTWaveBulletInfo>	m_listDTWaveBulletInfo;

	// 다운로드 컴플리트 여부
	public bool m_bDownloadComplete;

	// 다운로드할 최대 갯수
	public int m_nMaxDownloadCompleteCount;

	// 다운로드 된 갯수
	public int m_nNowDownloadCompleteCount;

	/*
	 * 데이터 테이블 로드 파서 함수
	 */
	public GameDataManager()
	{
		// Each container is created here, before any parser runs, because the parsers only call
		// Add on them and never create them. A parser running against a container that had not
		// been created would throw a NullReferenceException.
		m_listDTHeroBaseATKSpeed = new List<DTHeroBaseATKSpeed>();
		m_listDTHeroCriticalRate = new List<DTHeroCriticalRate>();
		m_listDTHeroHp = new List<DTHeroHp>();
		m_listDTHeroLightningCycle = new List<DTHeroLightningCycle>();
		m_listDTHeroMoveSpeed = new List<DTHeroMoveSpeed>();
		m_listDTHeroPowerCannon = new List<DTHeroPowerCannon>();
		m_listDTHeroRollSpeed = new List<DTHeroRollSpeed>();
		m_listDTHeroStunPunch = new List<DTHeroStunPunch>();
		m_listDTInfinityModeWaveStateInfo = new List<DTInfinityModeWaveStateInfo>();
		m_listDTMobAIInfo = new List<DTMobAIInfo>();
		m_listDTMobBaseInfo = new List<DTMobBaseInfo>();
		m_listDTMobSkillInfo = new List<DTMobSkillInfo>();
		m_dicDTStageModeWaveInfo = new Dictionary<int, List<DTStageModeWaveInfo>>();
		m_dicDTStageModeWaveStateInfo = new Dictionary<int, List<DTStageModeWaveStateInfo>>();
		m_listDTWaveBulletInfo = new List<DTWaveBulletInfo>();
		m_listDTHeroBaseAtkPower = new List<DTHeroBaseATKPower>();
	}
	/// <summary>
	/// Shared instance cached by GetClass; only GetClass assigns it.
	/// </summary>
	private static GameDataManager s_Instance = null;

	// 영웅별 기본 공격력 파서 함수
	public void ParserDTHeroBaseATKPower(System.Object obj)
	{
		// The argument is cast straight to string, so a non-string argument throws
		// InvalidCastException. Each row has seven columns: level, five attack powers and an
		// upgrade cost. For example, "3,10,12,14,16,18,500" gives level 3, powers 10 through 18
		// and cost 500.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		// This first ReadLine discards the header row, and the loop's own ReadLine then reads the
		// data lines. A text with only a header yields no rows but is still counted as loaded.
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			// StringReader returns null only at the end of the text, so a trailing newline adds no
			// empty row. A blank line in the middle splits into a single empty field, and reading
			// column 1 then throws IndexOutOfRangeException.
			if(tmpString == null)
				break;

			// Plain comma split with no quote handling, so a field that contains a comma shifts
			// every later column by one.
			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTHeroBaseATKPower _data = new DTHeroBaseATKPower();
			
			// 레벨
			_data.m_nLv = Value.GetInt( tmpArray[0].ToString() );

			// 레벨별 영웅 기본 공격력
			_data.m_fHeroAtkPowers[0] = Value.GetFloat( tmpArray[1].ToString() );
			// Writing slots 0 to 4 requires the row type to have created m_fHeroAtkPowers with at
			// least five elements.
			_data.m_fHeroAtkPowers[1] = Value.GetFloat( tmpArray[2].ToString() );
			_data.m_fHeroAtkPowers[2] = Value.GetFloat( tmpArray[3].ToString() );
			_data.m_fHeroAtkPowers[3] = Value.GetFloat( tmpArray[4].ToString() );
			_data.m_fHeroAtkPowers[4] = Value.GetFloat( tmpArray[5].ToString() );

			_data.m_nUpgradeCost = Value.GetInt( tmpArray[6].ToString() );

			m_listDTHeroBaseAtkPower.Add(_data);
		}

		sr.Close();

		// Incremented once per parser call, whatever the number of rows. Update compares this
		// value with m_nMaxDownloadCompleteCount to decide when loading is complete.
		m_nNowDownloadCompleteCount++;
	}

	// DT 영웅 기본 공격력 가져오기
	public DTHeroBaseATKPower GetDTHeroBaseATKPower(int nLv)
	{
		// Linear search that returns the first row whose level matches, or null when that level is
		// missing. Callers asking for a level past the end of the table must handle null.
		DTHeroBaseATKPower _data = null;

		for(int i = 0; i < m_listDTHeroBaseAtkPower.Count; i++)
		{
			if(m_listDTHeroBaseAtkPower[i].m_nLv == nLv)
			{
				_data = m_listDTHeroBaseAtkPower[i];
				break;
			}
		}

		return _data;
	}

	// 영웅별 기본 공격속도 파서 함수
	public void ParserDTHeroBaseATKSpeed(System.Object obj)
	{
		// Each row has seventeen columns: level, five attack speeds, upgrade cost, five bullet
		// counts in columns 7 to 11 and five bullet pass values in columns 12 to 16. A row with
		// fewer fields throws at the first column it lacks.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTHeroBaseATKSpeed _data = new DTHeroBaseATKSpeed();
			
			// 레벨
			_data.m_nLv = Value.GetInt( tmpArray[0].ToString() );

			// 레벨별 영웅 기본 공격속도
			_data.m_fHeroAtkSpeeds[0] = Value.GetFloat( tmpArray[1].ToString() );
			_data.m_fHeroAtkSpeeds[1] = Value.GetFloat( tmpArray[2].ToString() );
			_data.m_fHeroAtkSpeeds[2] = Value.GetFloat( tmpArray[3].ToString() );
			_data.m_fHeroAtkSpeeds[3] = Value.GetFloat( tmpArray[4].ToString() );
			_data.m_fHeroAtkSpeeds[4] = Value.GetFloat( tmpArray[5].ToString() );

			_data.m_nUpgradeCost = Value.GetInt( tmpArray[6].ToString() );

			// Like the speeds, the bullet count and bullet pass arrays need at least five elements
			// on the row object.
			_data.m_nHeroBulletCount[0] = Value.GetInt( tmpArray[7].ToString() );
			_data.m_nHeroBulletCount[1] = Value.GetInt( tmpArray[8].ToString() );
			_data.m_nHeroBulletCount[2] = Value.GetInt( tmpArray[9].ToString() );
			_data.m_nHeroBulletCount[3] = Value.GetInt( tmpArray[10].ToString() );
			_data.m_nHeroBulletCount[4] = Value.GetInt( tmpArray[11].ToString() );

			_data.m_nHeroBulletPass[0] = Value.GetInt( tmpArray[12].ToString() );
			_data.m_nHeroBulletPass[1] = Value.GetInt( tmpArray[13].ToString() );
			_data.m_nHeroBulletPass[2] = Value.GetInt( tmpArray[14].ToString() );
			_data.m_nHeroBulletPass[3] = Value.GetInt( tmpArray[15].ToString() );
			_data.m_nHeroBulletPass[4] = Value.GetInt( tmpArray[16].ToString() );

			m_listDTHeroBaseATKSpeed.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 기본 공격속도 가져오기
	public DTHeroBaseATKSpeed GetDTHeroBaseATKSpeed(int nLv)
	{
		// Returns the first row with a matching level, or null if there is none.
		DTHeroBaseATKSpeed _data = null;

		for(int i = 0; i < m_listDTHeroBaseATKSpeed.Count; i++)
		{
			if(m_listDTHeroBaseATKSpeed[i].m_nLv == nLv)
			{
				_data = m_listDTHeroBaseATKSpeed[i];
				break;
			}
		}

		return _data;
	}

	// 영웅별 크리티컬 확률 파서 함수
	public void ParserDTHeroCriticalRate(System.Object obj)
	{
		// Each row has seven columns: level, five critical rates and an upgrade cost, in the same
		// layout as the attack power table.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTHeroCriticalRate _data = new DTHeroCriticalRate();
			
			// 레벨
			_data.m_nLv = Value.GetInt( tmpArray[0].ToString() );

			// 레벨별 영웅 크리티컬 확률
			_data.m_fHeroCrRates[0] = Value.GetFloat( tmpArray[1].ToString() );
			_data.m_fHeroCrRates[1] = Value.GetFloat( tmpArray[2].ToString() );
			_data.m_fHeroCrRates[2] = Value.GetFloat( tmpArray[3].ToString() );
			_data.m_fHeroCrRates[3] = Value.GetFloat( tmpArray[4].ToString() );
			_data.m_fHeroCrRates[4] = Value.GetFloat( tmpArray[5].ToString() );

			_data.m_nUpgradeCost = Value.GetInt( tmpArray[6].ToString() );

			m_listDTHeroCriticalRate.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 영웅 크리티컬 확률 가져오기
	public DTHeroCriticalRate GetDTHeroCriticalRate(int nLv)
	{
		// Returns the first row with a matching level, or null if there is none.
		DTHeroCriticalRate _data = null;

		for(int i = 0; i < m_listDTHeroCriticalRate.Count; i++)
		{
			if(m_listDTHeroCriticalRate[i].m_nLv == nLv)
			{
				_data = m_listDTHeroCriticalRate[i];
				break;
			}
		}

		return _data;
	}

	// 영웅별 체력 설정 파서 함수
	public void ParserDTHeroHp(System.Object obj)
	{
		// Each row has seven columns: level, five HP values and an upgrade cost.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTHeroHp _data = new DTHeroHp();
			
			// 레벨
			_data.m_nLv = Value.GetInt( tmpArray[0].ToString() );

			// 레벨별 체력
			_data.m_fHeroHps[0] = Value.GetFloat( tmpArray[1].ToString() );
			_data.m_fHeroHps[1] = Value.GetFloat( tmpArray[2].ToString() );
			_data.m_fHeroHps[2] = Value.GetFloat( tmpArray[3].ToString() );
			_data.m_fHeroHps[3] = Value.GetFloat( tmpArray[4].ToString() );
			_data.m_fHeroHps[4] = Value.GetFloat( tmpArray[5].ToString() );

			_data.m_nUpgradeCost = Value.GetInt( tmpArray[6].ToString() );

			m_listDTHeroHp.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 영웅 체력 설정 가져오기
	public DTHeroHp GetDTHeroHp(int nLv)
	{
		// Returns the first row with a matching level, or null if there is none.
		DTHeroHp _data = null;

		for(int i = 0; i < m_listDTHeroHp.Count; i++)
		{
			if(m_listDTHeroHp[i].m_nLv == nLv)
			{
				_data = m_listDTHeroHp[i];
				break;
			}
		}
		return _data;
	}

	// 영웅별 번개 스킬 쿨타임 파서 함수
	public void ParserDTHeroLightningCycle(System.Object obj)
	{
		// Each row has five scalar columns and no per-slot arrays: level, attack power, cool time,
		// bullet count and upgrade cost. For example, "2,30,5.5,3,800" gives level 2 with a 5.5
		// cool time and three bullets.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTHeroLightningCycle _data = new DTHeroLightningCycle();
			
			// 레벨
			_data.m_nLv = Value.GetInt( tmpArray[0].ToString() );

			// 레벨별 능력치
			_data.m_fHeroAtkPower = Value.GetFloat( tmpArray[1].ToString() );
			_data.m_fCoolTime = Value.GetFloat( tmpArray[2].ToString() );
			_data.m_nBulletCount = Value.GetInt( tmpArray[3].ToString() );
			_data.m_nUpgradeCost = Value.GetInt( tmpArray[4].ToString() );

			m_listDTHeroLightningCycle.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 영웅 번개 스킬 쿨타임 가져오기
	public DTHeroLightningCycle GetDTHeroLightningCycle(int nLv)
	{
		// Returns the first row with a matching level, or null if there is none.
		DTHeroLightningCycle _data = null;

		for(int i = 0; i < m_listDTHeroLightningCycle.Count; i++)
		{
			if(m_listDTHeroLightningCycle[i].m_nLv == nLv)
			{
				_data = m_listDTHeroLightningCycle[i];
				break;
			}
		}
		return _data;
	}

	// 영웅별 이동속도 파서 함수
	public void ParserDTHeroMoveSpeed(System.Object obj)
	{
		// Each row has seven columns: level, five move speeds and an upgrade cost.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTHeroMoveSpeed _data = new DTHeroMoveSpeed();
			
			// 레벨
			_data.m_nLv = Value.GetInt( tmpArray[0].ToString() );

			// 레벨별 이동속도
			_data.m_fHeroMoveSpeeds[0] = Value.GetFloat( tmpArray[1].ToString() );
			_data.m_fHeroMoveSpeeds[1] = Value.GetFloat( tmpArray[2].ToString() );
			_data.m_fHeroMoveSpeeds[2] = Value.GetFloat( tmpArray[3].ToString() );
			_data.m_fHeroMoveSpeeds[3] = Value.GetFloat( tmpArray[4].ToString() );
			_data.m_fHeroMoveSpeeds[4] = Value.GetFloat( tmpArray[5].ToString() );

			_data.m_nUpgradeCost = Value.GetInt( tmpArray[6].ToString() );

			m_listDTHeroMoveSpeed.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 영웅 이동속도 가져오기
	public DTHeroMoveSpeed GetDTHeroMoveSpeed(int nLv)
	{
		// Returns the first row with a matching level, or null if there is none.
		DTHeroMoveSpeed _data = null;

		for(int i = 0; i < m_listDTHeroMoveSpeed.Count; i++)
		{
			if(m_listDTHeroMoveSpeed[i].m_nLv == nLv)
			{
				_data = m_listDTHeroMoveSpeed[i];
				break;
			}
		}
		return _data;
	}

	// 영웅별 파워캐논 파서 함수
	public void ParserDTHeroPowerCannon(System.Object obj)
	{
		// Each row has nine columns: level, five attack powers in columns 1 to 5, then cool time,
		// bullet count and upgrade cost in columns 6 to 8.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTHeroPowerCannon _data = new DTHeroPowerCannon();
			
			// 레벨
			_data.m_nLv = Value.GetInt( tmpArray[0].ToString() );

			// 레벨별 능력치
			_data.m_fHeroAtkPowers[0] = Value.GetFloat( tmpArray[1].ToString() );
			_data.m_fHeroAtkPowers[1] = Value.GetFloat( tmpArray[2].ToString() );
			_data.m_fHeroAtkPowers[2] = Value.GetFloat( tmpArray[3].ToString() );
			_data.m_fHeroAtkPowers[3] = Value.GetFloat( tmpArray[4].ToString() );
			_data.m_fHeroAtkPowers[4] = Value.GetFloat( tmpArray[5].ToString() );

			_data.m_fCoolTime = Value.GetFloat( tmpArray[6].ToString() );
			_data.m_nBulletCount = Value.GetInt( tmpArray[7].ToString() );
			_data.m_nUpgradeCost = Value.GetInt( tmpArray[8].ToString() );

			m_listDTHeroPowerCannon.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 영웅 파워캐논 가져오기
	public DTHeroPowerCannon GetDTHeroPowerCannon(int nLv)
	{
		// Returns the first row with a matching level, or null if there is none.
		DTHeroPowerCannon _data = null;

		for(int i = 0; i < m_listDTHeroPowerCannon.Count; i++)
		{
			if(m_listDTHeroPowerCannon[i].m_nLv == nLv)
			{
				_data = m_listDTHeroPowerCannon[i];
				break;
			}
		}
		return _data;
	}

	// 영웅별 구르기 속도 파서 함수
	public void ParserDTHeroRollSpeed(System.Object obj)
	{
		// Each row has seven columns: level, five roll speeds and an upgrade cost.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTHeroRollSpeed _data = new DTHeroRollSpeed();
			
			// 레벨
			_data.m_nLv = Value.GetInt( tmpArray[0].ToString() );

			// 레벨별 구르기 속도
			_data.m_fHeroRollSpeeds[0] = Value.GetFloat( tmpArray[1].ToString() );
			_data.m_fHeroRollSpeeds[1] = Value.GetFloat( tmpArray[2].ToString() );
			_data.m_fHeroRollSpeeds[2] = Value.GetFloat( tmpArray[3].ToString() );
			_data.m_fHeroRollSpeeds[3] = Value.GetFloat( tmpArray[4].ToString() );
			_data.m_fHeroRollSpeeds[4] = Value.GetFloat( tmpArray[5].ToString() );

			_data.m_nUpgradeCost = Value.GetInt( tmpArray[6].ToString() );

			m_listDTHeroRollSpeed.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 영웅 구르기 속도 가져오기
	public DTHeroRollSpeed GetDTHeroRollSpeed(int nLv)
	{
		// Returns the first row with a matching level, or null if there is none.
		DTHeroRollSpeed _data = null;

		for(int i = 0; i < m_listDTHeroRollSpeed.Count; i++)
		{
			if(m_listDTHeroRollSpeed[i].m_nLv == nLv)
			{
				_data = m_listDTHeroRollSpeed[i];
				break;
			}
		}
		return _data;
	}

	// 영웅별 기절펀치 파서 함수
	public void ParserDTHeroStunPunch(System.Object obj)
	{
		// Each row has eight columns: level, five attack powers, then cool time in column 6 and
		// upgrade cost in column 7.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTHeroStunPunch _data = new DTHeroStunPunch();
			
			// 레벨
			_data.m_nLv = Value.GetInt( tmpArray[0].ToString() );

			// 레벨별 능력치
			_data.m_fHeroAtkPowers[0] = Value.GetFloat( tmpArray[1].ToString() );
			_data.m_fHeroAtkPowers[1] = Value.GetFloat( tmpArray[2].ToString() );
			_data.m_fHeroAtkPowers[2] = Value.GetFloat( tmpArray[3].ToString() );
			_data.m_fHeroAtkPowers[3] = Value.GetFloat( tmpArray[4].ToString() );
			_data.m_fHeroAtkPowers[4] = Value.GetFloat( tmpArray[5].ToString() );

			_data.m_fCoolTime = Value.GetFloat( tmpArray[6].ToString() );
			_data.m_nUpgradeCost = Value.GetInt( tmpArray[7].ToString() );

			m_listDTHeroStunPunch.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 영웅 기절펀치 가져오기
	public DTHeroStunPunch GetDTHeroStunPunch(int nLv)
	{
		// Returns the first row with a matching level, or null if there is none.
		DTHeroStunPunch _data = null;

		for(int i = 0; i < m_listDTHeroStunPunch.Count; i++)
		{
			if(m_listDTHeroStunPunch[i].m_nLv == nLv)
			{
				_data = m_listDTHeroStunPunch[i];
				break;
			}
		}
		return _data;
	}

	// 무한 모드 웨이브 상태정보 파서 함수
	public void ParserDTInfinityModeWaveStateInfo(System.Object obj)
	{
		// Each row has eleven columns: index, mob index and mob count, followed by eight rate
		// multipliers in columns 3 to 10.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTInfinityModeWaveStateInfo _data = new DTInfinityModeWaveStateInfo();
			
			// 인덱스
			_data.m_nIndex						= Value.GetInt( tmpArray[0].ToString() );

			// 몹 인덱스
			_data.m_nMobIndex					= Value.GetInt( tmpArray[1].ToString() );

			// 나와야 할 몬스터 수
			_data.m_nMobCount					= Value.GetInt( tmpArray[2].ToString() );

			// 체력증가 비율
			_data.m_fHpRate						= Value.GetFloat( tmpArray[3].ToString() );

			// 공격딜레이 비율
			_data.m_fAtkDelayRate				= Value.GetFloat( tmpArray[4].ToString() );

			// 이동속력 비율
			_data.m_fMoveSpeedRate				= Value.GetFloat( tmpArray[5].ToString() );

			// 공격탄환 이동속력 비율
			_data.m_fBulletSpeedRate			= Value.GetFloat( tmpArray[6].ToString() );

			// 공격력 비율
			_data.m_fAtkPowerRate				= Value.GetFloat( tmpArray[7].ToString() );

			// 스킬 쿨타임 비율
			_data.m_fCoolTimeRate				= Value.GetFloat( tmpArray[8].ToString() );

			// 골드 드랍률
			_data.m_fGoldRate					= Value.GetFloat( tmpArray[9].ToString() );

			// 공격 탄환 갯수 비율
			_data.m_fBulletCountRate			= Value.GetFloat( tmpArray[10].ToString() );

			m_listDTInfinityModeWaveStateInfo.Add(_data);
		}

		sr.Close();

		// 다운로드한 갯수 증가
		m_nNowDownloadCompleteCount++;
	}

	// DT 무한 모드 웨이브 상태정보 가져오기
	public DTInfinityModeWaveStateInfo GetDTInfinityModeWaveStateInfo(int nIndex)
	{
		// -1 is treated as "no entry" and returns null instead of indexing.
		if(nIndex == -1)
		{
			return null;
		}
		// nIndex is a zero-based row position, not the parsed m_nIndex. Any other negative value,
		// or a value equal to or above the row count, throws ArgumentOutOfRangeException.
		return m_listDTInfinityModeWaveStateInfo[nIndex];
	}

	// 몬스터 인공지능 정보 파서
	public void ParserDTMobAIInfo(System.Object obj)
	{
		// Reads as many AI values as m_nRunAIValues has slots, starting at column 1. If the array
		// had four slots, for example, each row would need at least five columns.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTMobAIInfo _data = new DTMobAIInfo();
			
			// 인덱스
			_data.m_nIndex						= Value.GetInt( tmpArray[0].ToString() );

			// AI 순서 배열
			for(int i = 0; i < _data.m_nRunAIValues.Length; i++)
			{
				// The column is offset by one because column 0 holds the row index.
				_data.m_nRunAIValues[i]			= Value.GetInt( tmpArray[i+1].ToString() );
			}
			
			m_listDTMobAIInfo.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 몬스터 AI 정보 가져오기
	public DTMobAIInfo GetDTMobAIInfo(int nIndex)
	{
		// Treats nIndex as a one-based position, so index 1 returns the first row and index 0
		// throws. This only matches the CSV index column when the rows are sorted and have no
		// gaps.
		return m_listDTMobAIInfo[nIndex-1];
	}

	// 몬스터 기본 정보 파서
	public void ParserDTMobBaseInfo(System.Object obj)
	{
		// Columns 0 to 6 are fixed fields, and the skill indices fill m_nSkillIndexs from column 7
		// onward, one column per array slot.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTMobBaseInfo _data = new DTMobBaseInfo();
			
			// 인덱스
			_data.m_nMobIndex					= Value.GetInt( tmpArray[0].ToString() );

			// 체력
			_data.m_fHp							= Value.GetFloat( tmpArray[1].ToString() );

			// 움직이는 속력		
			_data.m_fMoveSpeed					= Value.GetFloat( tmpArray[2].ToString() );

			// 공격 딜레이
			_data.m_fAtkDelay					= Value.GetFloat( tmpArray[3].ToString() );

			// 크리티컬 확률
			_data.m_fCriticalRate				= Value.GetFloat( tmpArray[4].ToString() );

			// 몬스터 드랍 골드
			_data.m_fDropGold					= Value.GetFloat( tmpArray[5].ToString() );

			// AI 인덱스
			_data.m_nAIIndex					= Value.GetInt( tmpArray[6].ToString() );

			// 스킬 배열
			for(int i = 0; i < _data.m_nSkillIndexs.Length; i++)
			{
				// Offset by seven to skip the fixed columns above.
				_data.m_nSkillIndexs[i]			= Value.GetInt( tmpArray[i+7].ToString() );
			}
			
			m_listDTMobBaseInfo.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 몬스터 기본 스탯 정보 가져오기
	public DTMobBaseInfo GetDTMobBaseInfo(int nIndex)
	{
		// One-based position lookup, like GetDTMobAIInfo, so index 1 returns the first row.
		return m_listDTMobBaseInfo[nIndex-1];
	}

	// 몬스터 스킬 정보 파서
	public void ParserDTMobSkillInfo(System.Object obj)
	{
		// Each row has nineteen columns, 0 to 18. Column 11 sets homing only when it parses to
		// exactly 1; any other number gives false.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTMobSkillInfo _data = new DTMobSkillInfo();
			
			// 인덱스
			_data.m_nIndex						= Value.GetInt( tmpArray[0].ToString() );

			// 스킬 타입
			_data.m_skillType					= (E_MOB_SKILL_TYPE)Value.GetInt( tmpArray[1].ToString() );

			// 움직여야하는 거리
			_data.m_fActiveAtkRange				= Value.GetFloat( tmpArray[2].ToString() );

			// 공격력
			_data.m_fAtkPower					= Value.GetFloat( tmpArray[3].ToString() );

			// 공격범위
			_data.m_fAtkPowerRange				= Value.GetFloat( tmpArray[4].ToString() );

			// 이동속력 비율
			_data.m_fMoveSpeedRate				= Value.GetFloat( tmpArray[5].ToString() );

			// 움직이는 시간
			_data.m_fMovingTime					= Value.GetFloat( tmpArray[6].ToString() );

			// 스킬 딜레이
			_data.m_fDelayTime					= Value.GetFloat( tmpArray[7].ToString() );

			// 탄환 이동속력
			_data.m_fBulletSpeed				= Value.GetFloat( tmpArray[8].ToString() );

			// 탄환 유지시간
			_data.m_fBulletLifeTime				= Value.GetFloat( tmpArray[9].ToString() );

			// 탄환 갯수
			_data.m_nBulletCount				= Value.GetInt( tmpArray[10].ToString() );

			// 탄환 유도 사용
			if(Value.GetInt( tmpArray[11].ToString() ) == 1)
				_data.m_bBulletHoming			= true;
			else
				_data.m_bBulletHoming			= false;

			// 탄환 추적 속도
			_data.m_fBulletHomingSpeed			= Value.GetFloat( tmpArray[12].ToString() );

			// 체력회복 비율
			_data.m_fRecoveryHpRate				= Value.GetFloat( tmpArray[13].ToString() );

			// 체력회복 범위
			_data.m_fRecoveryHpRange			= Value.GetFloat( tmpArray[14].ToString() );

			// 최대 쿨타임
			_data.m_fMaxCoolTime				= Value.GetFloat( tmpArray[15].ToString() );

			// 기절 적용 확률
			_data.m_fActiveStunRate				= Value.GetFloat( tmpArray[16].ToString() );

			// 기절 시간
			_data.m_fStunTime					= Value.GetFloat( tmpArray[17].ToString() );
			
			// 끌림 현상 시간
			_data.m_fDragTime					= Value.GetFloat( tmpArray[18].ToString() );

			m_listDTMobSkillInfo.Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 몬스터 스킬 정보 가져오기
	public DTMobSkillInfo GetDTMobSkillInfo(int nIndex)
	{
		// The loop has no break, so if several rows share an index the last one wins. Returns null
		// when nothing matches.
		DTMobSkillInfo _data = null;

		for(int i = 0; i < m_listDTMobSkillInfo.Count; i++)
		{
			if(m_listDTMobSkillInfo[i].m_nIndex == nIndex)
				_data = m_listDTMobSkillInfo[i];
		}

		return _data;
	}

	// 스테이지 모드 웨이브 정보 파서 함수
	public void ParserDTStageModeWaveInfo(System.Object obj)
	{
		// Reads the stage number from column 1 and the wave fields from columns 3 to 6, and fills
		// m_nWaveStateInfoIndexs from column 7 onward. Columns 0 and 2 are not read.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		// Starting at -1 makes the first row always open a new stage list, unless its stage number
		// is itself -1.
		int compareStageNum = -1;
		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTStageModeWaveInfo _data = new DTStageModeWaveInfo();
			
			List<DTStageModeWaveInfo> listStageModeWaveInfo;

			// 스테이지 번호
			int _stageNum					= Value.GetInt( tmpArray[1].ToString() );

			
			// Grouping only compares each row with the previous one, so all rows of a stage must
			// be contiguous. The sequence 1,1,2,2 builds two lists, while 1,2,1 makes
			// Dictionary.Add throw ArgumentException when stage 1 comes back.
			if(_stageNum != compareStageNum)
			{
				compareStageNum = _stageNum;
				//스테이지 리스트 인스턴스화
				listStageModeWaveInfo = new List<DTStageModeWaveInfo>();
				m_dicDTStageModeWaveInfo.Add(_stageNum, listStageModeWaveInfo);
			}
			
			// 나오는 몹 종류
			_data.m_nWaveBulletType			= Value.GetInt( tmpArray[3].ToString() );

			// 나오는 몹 생성 딜레이 시간
			_data.m_fWaveBulletCreateDelayTime	= Value.GetFloat( tmpArray[4].ToString() );

			// 공격 탄환 공격력 비율
			_data.m_fWaveBulletAtkPowerRate		= Value.GetFloat( tmpArray[5].ToString() );
			
			// 공격 탄환 갯수
			_data.m_nWaveBulletCount		= Value.GetInt( tmpArray[6].ToString() );

			// 스테이지별 상태 정보
			for(int i = 0; i < _data.m_nWaveStateInfoIndexs.Length; i++)
			{
				_data.m_nWaveStateInfoIndexs[i]			= Value.GetInt( tmpArray[i+7].ToString() );
			}

			// Appends through the dictionary, so a row joins its stage's list whether that list
			// was just created or already open.
			m_dicDTStageModeWaveInfo[_stageNum].Add(_data);
		}

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 스테이지 모드 웨이브 정보 가져오기
	public List<DTStageModeWaveInfo> GetDTStageModeWaveInfoList(int nStageNum)
	{
		// The dictionary indexer throws KeyNotFoundException for a stage number that no row
		// contained.
		return m_dicDTStageModeWaveInfo[nStageNum];
	}

	// 스테이지 모드 웨이브 카운트
	public int GetDTStageModeWaveCount(int nStageNum)
	{
		// Number of wave rows for the stage; throws KeyNotFoundException for an unknown stage,
		// like the list getter.
		return m_dicDTStageModeWaveInfo[nStageNum].Count;
	}

	// 스테이지 모드 웨이브 상태 정보 파서 함수
	public void ParserDTStageModeWaveStateInfo(System.Object obj)
	{
		// Unlike the other parsers, this one turns the whole text into a single list that is
		// stored under one dictionary key, and it is called once per stage file.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		// A new list for each call, so each file's rows stay separate.
		List<DTStageModeWaveStateInfo> listStateInfo = new List<DTStageModeWaveStateInfo>();
		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTStageModeWaveStateInfo _data = new DTStageModeWaveStateInfo();
			
			// 열 별 인덱스
			_data.m_nIndex						= Value.GetInt( tmpArray[0].ToString() );

			// 몹 인덱스
			_data.m_nMobIndex					= Value.GetInt( tmpArray[1].ToString() );

			// 나와야 할 몬스터 수
			_data.m_nMobCount					= Value.GetInt( tmpArray[2].ToString() );

			// 체력증가 비율
			_data.m_fHpRate						= Value.GetFloat( tmpArray[3].ToString() );

			// 공격딜레이 비율
			_data.m_fAtkDelayRate				= Value.GetFloat( tmpArray[4].ToString() );

			// 이동속력 비율
			_data.m_fMoveSpeedRate				= Value.GetFloat( tmpArray[5].ToString() );

			// 공격탄환 이동속력 비율
			_data.m_fBulletSpeedRate			= Value.GetFloat( tmpArray[6].ToString() );

			// 공격력 비율
			_data.m_fAtkPowerRate				= Value.GetFloat( tmpArray[7].ToString() );

			// 스킬 쿨타임 비율
			_data.m_fCoolTimeRate				= Value.GetFloat( tmpArray[8].ToString() );

			// 골드 드랍률
			_data.m_fGoldRate					= Value.GetFloat( tmpArray[9].ToString() );

			// 공격 탄환 갯수 비율
			_data.m_fBulletCountRate			= Value.GetFloat( tmpArray[10].ToString() );

			listStateInfo.Add(_data);
		}

		// Uses the current entry count as the key, so the first call stores under 0, the second
		// under 1, and so on. Because StartCoroutine runs a coroutine up to its first yield right
		// away, these calls happen in the order LocalDataLoad issues them.
		m_dicDTStageModeWaveStateInfo[m_dicDTStageModeWaveStateInfo.Count] = listStateInfo;

		sr.Close();

		m_nNowDownloadCompleteCount++;
	}

	// DT 스테이지 모드 웨이브 상태정보 가져오기
	public DTStageModeWaveStateInfo GetDTStageModeWaveStateInfo(int nStageNum, int nIndex)
	{
		// -1 means "no state" and returns null.
		if(nIndex == -1)
		{
			return null;
		}
		// nStageNum is the zero-based load key, so file _1 is stage 0. nIndex is the row position
		// within that file. A missing key throws KeyNotFoundException, and a bad position throws
		// ArgumentOutOfRangeException.
		return m_dicDTStageModeWaveStateInfo[nStageNum][nIndex];
	}

	// 웨이브 공격 탄환 정보 파서 함수
	public void ParserDDTWaveBulletInfo(System.Object obj)
	{
		// Each row has two columns: type and attack power.
		string _allString = (string)obj;
		// 줄바꿈 단위로 문자열 저장(한 줄 단위)
		StringReader sr = new StringReader(_allString);
		string tmpString = sr.ReadLine();

		while(true)
		{
			// 한 줄 읽음.
			tmpString = sr.ReadLine();

			if(tmpString == null)
				break;

			string[] tmpArray = tmpString.Split(new Char[] {','});

			// 데이터 파서
			DTWaveBulletInfo _data = new DTWaveBulletInfo();
			
			// 타입
			_data.m_nType						= Value.GetInt( tmpArray[0].ToString() );

			// 공격력
			_data.m_fAtkPower					= Value.GetFloat( tmpArray[1].ToString() );

			m_listDTWaveBulletInfo.Add(_data);
		}

		sr.Close();

		// 다운로드한 갯수 증가
		m_nNowDownloadCompleteCount++;
	}

	// DT 웨이브 공격 탄환 정보 가져오기
	public DTWaveBulletInfo GetDTWaveBulletInfo(int nType)
	{
		// Returns the first row whose type matches, or null if none does.
		for(int i = 0; i < m_listDTWaveBulletInfo.Count; i++)
		{
			if(m_listDTWaveBulletInfo[i].m_nType == nType)
			{
				return m_listDTWaveBulletInfo[i];
			}
		}
		return null;
	}

	/*
	 * 데이터 테이블 로드
	 */
	public static GameDataManager GetClass()
	{
		// Reuses an instance already in the scene, for example one placed in the editor, before
		// creating a new one.
		if( s_Instance == null ) 
			s_Instance = FindObjectOfType(typeof(GameDataManager)) as GameDataManager;

		if( s_Instance == null ) 
		{
			// No instance exists anywhere, so a new GameObject is created to host the component.
			GameObject go = new GameObject("GameDataManager");
			s_Instance = go.AddComponent(typeof(GameDataManager)) as GameDataManager;
			// Keeps the new instance alive across scene loads, like the one placed in the scene
			// does in Start.
			DontDestroyOnLoad(go);
			Debug.Log("Create GameDataManager");
		}

		return s_Instance;
	}

	// 로컬 데이터 테이블 Load
	public IEnumerator LoadLocalDataTable(string strKey, DeleFuncObject func)
	{
		// Loads from a Resources folder under DataTables/csv, without a file extension. If no
		// TextAsset has that name, the cast gives null and reading text throws a
		// NullReferenceException.
		TextAsset text = Resources.Load("DataTables/csv/" + strKey) as TextAsset;
		string _str = text.text;
		// The parser runs before the yield, so parsing finishes during the StartCoroutine call
		// itself rather than on a later frame.
		func(_str);
		yield return null;
	}

	// 로컬에 저장된 문서들을 Load하기시작..
	public void LocalDataLoad()
	{
		// 영웅별 기본 설정 능력치
		StartCoroutine(LoadLocalDataTable("HereBaseAtkPower", ParserDTHeroBaseATKPower));
		// LocalDataLoad makes 55 parser calls in total: 9 hero tables, 1 stage wave table, 40
		// stage state tables, 3 mob tables, 1 wave bullet table and 1 infinity table. Each call
		// adds one to m_nNowDownloadCompleteCount, so the counter only reaches
		// m_nMaxDownloadCompleteCount if the maximum equals the calls made.
		StartCoroutine(LoadLocalDataTable("HeroCriticalRate", ParserDTHeroCriticalRate));
		StartCoroutine(LoadLocalDataTable("HeroHpInfo", ParserDTHeroHp));
		StartCoroutine(LoadLocalDataTable("HeroMoveSpeed", ParserDTHeroMoveSpeed));
		StartCoroutine(LoadLocalDataTable("HeroRollSpeed", ParserDTHeroRollSpeed));

		// 스테이지 모드 웨이브 정보
		StartCoroutine(LoadLocalDataTable("StageModeWaveInfo", ParserDTStageModeWaveInfo));

		// 스테이지 모드 웨이브 상태 정보
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_1", ParserDTStageModeWaveStateInfo));
		// Calling order matters here: file _N becomes dictionary key N-1, so moving or skipping a
		// line shifts the key of every later stage.
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_2", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_3", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_4", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_5", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_6", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_7", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_8", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_9", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_10", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_11", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_12", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_13", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_14", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_15", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_16", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_17", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_18", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_19", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_20", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_21", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_22", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_23", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_24", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_25", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_26", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_27", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_28", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_29", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_30", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_31", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_32", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_33", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_34", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_35", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_36", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_37", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_38", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_39", ParserDTStageModeWaveStateInfo));
		StartCoroutine(LoadLocalDataTable("StageModeWaveStateInfo_40", ParserDTStageModeWaveStateInfo));
		
		// 몬스터 인공지능 정보
		StartCoroutine(LoadLocalDataTable("MobAIInfo", ParserDTMobAIInfo));

		// 몬스터 기본 정보
		StartCoroutine(LoadLocalDataTable("MobBaseInfo", ParserDTMobBaseInfo));

		// 몬스터 스킬 정보
		StartCoroutine(LoadLocalDataTable("MobSkillInfo", ParserDTMobSkillInfo));

		// These four hero tables are loaded after the mob tables. None of the level-keyed hero
		// lists depends on load order.
		StartCoroutine(LoadLocalDataTable("HeroBaseAtkSpeed", ParserDTHeroBaseATKSpeed));
		StartCoroutine(LoadLocalDataTable("HereBaseStunPunch", ParserDTHeroStunPunch));
		StartCoroutine(LoadLocalDataTable("HereBasePowerCannon", ParserDTHeroPowerCannon));
		StartCoroutine(LoadLocalDataTable("HeroBaseLightningCycle", ParserDTHeroLightningCycle));

		// 웨이브 공격탄환정보
		StartCoroutine(LoadLocalDataTable("WaveBulletInfo", ParserDDTWaveBulletInfo));

		// 무한 모드 상태 정보
		StartCoroutine(LoadLocalDataTable("InfinityModeWaveStateInfo", ParserDTInfinityModeWaveStateInfo));
	}

	//-----------------◆--------------◆
	//데이터테이블 로드 시작..
	public void StartLoadDataTables()
	{
		// Returns early once the flag is set. Calling this again before Update sets the flag runs
		// every parser a second time, which appends duplicate rows and makes the stage wave
		// parser's Dictionary.Add throw on stage numbers already added.
		if(m_bDownloadComplete == true)
			return;

		// Every table is loaded and parsed synchronously inside this call, as each coroutine's
		// work runs before its first yield.
		LocalDataLoad();
	}

	// 파일에 쓰기
	public void WriteStringToFile(string str, string filename)
	{
		// The file name is resolved through pathForDocumentsFile, so it lands in the same
		// per-platform folder that ReadStringFromFile and CheckFile use.
		string _filePath = pathForDocumentsFile(filename);
		// FileMode.Create makes a new file or truncates an existing one, so the previous contents
		// are replaced.
		FileStream _stream = new FileStream(_filePath, FileMode.Create, FileAccess.Write);
		StreamWriter _sw = new StreamWriter(_stream);
		_sw.Write(str);
		// The writer is closed before the stream so its buffered text is flushed to the file
		// first.
		_sw.Close();
		_stream.Close();
	}

	// 파일 체크
	public bool CheckFile(string fileName)
	{
		string _filePath = pathForDocumentsFile(fileName);

		// Checks only for existence in the resolved folder and does not open the file.
		return File.Exists(_filePath);
	}
	
	// 파일에서 읽기
	public string ReadStringFromFile(string filename)
	{
		string _filePath = pathForDocumentsFile(filename);
		
		// Returns null rather than throwing when the file is missing, so callers must check for
		// null.
		if(File.Exists(_filePath))
		{
			FileStream _stream = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
			StreamReader _sr = new StreamReader(_stream);
			String str = null;
			
			// Reads the whole file as a single string.
			str = _sr.ReadToEnd();
			
			_sr.Close();
			_stream.Close();
			
			return str;
		}
		
		return null;
	}

	// 파일 저장 경로
	public string pathForDocumentsFile(string filename)
	{
		// Each branch drops the last segment of Application.dataPath. For a data path of
		// X/App.app/Data, the iPhone branch returns X/App.app/Documents/filename.
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string _path = Application.dataPath;
			// If the data path had no '/', LastIndexOf would return -1 and Substring would throw
			// ArgumentOutOfRangeException.
			_path = _path.Substring(0, _path.LastIndexOf('/'));
			return Path.Combine(Path.Combine(_path, "Documents"), filename);
		}
		else if(Application.platform == RuntimePlatform.Android)
		{
			string _path = Application.dataPath;
			_path = _path.Substring(0, _path.LastIndexOf('/'));
			// The Android branch and the default branch both put the file directly in the parent
			// of the data path, with no Documents subfolder.
			return Path.Combine(_path, filename);
		}
		else
		{
			string _path = Application.dataPath;
			_path = _path.Substring(0, _path.LastIndexOf('/'));
			return Path.Combine(_path, filename);
		}
	}

	/// <summary>
	/// Keeps a scene-placed instance alive across scene loads, as GetClass does for the instance it
	/// creates.
	/// </summary>
	void Start () 
	{
		//게임 내부 전역에서 쓰이는 변수와 기능 걸어버리기...
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Checks the counter every frame until the flag is set, and afterwards the check is skipped.
	/// </summary>
	void Update () 
	{
		if(m_bDownloadComplete == false)
		{
			// Exact equality: a counter that passes the maximum never sets the flag. If both
			// values are still 0 on the first frame, the flag is set before any table has loaded.
			if(m_nNowDownloadCompleteCount == m_nMaxDownloadCompleteCount)
			{
				m_bDownloadComplete = true;
			}
		}
	}
}
