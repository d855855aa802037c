/*
 * Keeps the state of one run (gold, kills, wave count, HP, play time, skill and roll use counts)
 * and three heroes with eight upgrade slots each, and stores it all as one flat JSON string in
 * PlayerPrefs. InitPlayerInfo builds the starting values, SaveData writes each field under its own
 * key, and ReadData loads the stored string and hands it to SetReadData, which rebuilds every
 * field. RemoveInfo deletes the stored string and returns the fields to their starting values. The
 * hero list position of each hero must equal its E_HERO_TYPE value, because GetNowSelectHeroInfo
 * looks the selected hero up by that value.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

/// <summary>
/// Serializable lets Unity serialize the public fields and show them in the inspector when an
/// instance is held by a component.
/// </summary>
[System.Serializable]
public class PlayerInfinityInfo
{
	#region 인스펙터에서 보여줄 목록
	public E_HERO_TYPE m_nowSelectHero;//선택한 영웅
	public int m_nGold;//재화
	public int m_nKillCount;//총 적 죽인 수

	/// <summary>
	/// Holds three heroes after InitPlayerInfo or SetReadData, with list position i holding hero
	/// type i.
	/// </summary>
	public List<HeroInfo> m_listHeroInfo = new List<HeroInfo>();

	public int m_nNowWaveCount;
	public float m_fNowHp;
	public float m_fPlayTime;
	public int m_nUseSkillCount;//스킬 사용 횟수
	public int m_nUseRollCount;//회피기 사용 횟수
	#endregion

	#region 메서드
	public PlayerInfinityInfo()
	{
	
	}

	/// <summary>
	/// Only the stored string is deleted here; nothing is saved again, so ReadData finds no key and
	/// leaves the fields alone until SaveData runs.
	/// </summary>
	public void RemoveInfo()
	{
		PlayerPrefs.DeleteKey("dod_game_save_infinity");
		InitPlayerInfo();
	}


	/// <summary>
	/// Casts the selected hero type to an int and uses it as the list index, so type 2 returns the
	/// third entry.
	/// </summary>
	public HeroInfo GetNowSelectHeroInfo()
	{
		return m_listHeroInfo[(int)m_nowSelectHero];
	}

	/// <summary>
	/// 플레이어 정보를 기초적인것만 담아 초기화시킴//강제 초기화 시에만 사용할것
	/// </summary>
	public void InitPlayerInfo ()
	{
		m_nGold = 0;
		m_nKillCount = 0;

		// The wave count starts at -1, not 0.
		m_nNowWaveCount = -1;
		m_fNowHp = 0.0f;
		m_fPlayTime = 0.0f;
		m_nUseSkillCount = 0;
		m_nUseRollCount = 0;

		// Clearing first keeps the list at three entries even if this method runs more than once.
		m_listHeroInfo.Clear ();
		for (int i = 0; i < 3;++i) {
			HeroInfo heroInfo = new HeroInfo ();

			heroInfo.m_heroType = (E_HERO_TYPE)i;
			// Slots 0 to 5 hold the same six upgrades for every hero, and slots 6 and 7 are filled
			// by the switch below.
			heroInfo.m_heroStatUpGradeInfos = new HeroStatUpGradeInfo[8] ;
			heroInfo.m_heroStatUpGradeInfos[0] = new HeroStatUpGradeInfo ();
			heroInfo.m_heroStatUpGradeInfos[0].m_nLevel = 1;
			heroInfo.m_heroStatUpGradeInfos[0].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.BASE_ATK_POWER;

			heroInfo.m_heroStatUpGradeInfos[1] = new HeroStatUpGradeInfo ();
			heroInfo.m_heroStatUpGradeInfos[1].m_nLevel = 1;
			heroInfo.m_heroStatUpGradeInfos[1].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.HP;
			
			heroInfo.m_heroStatUpGradeInfos[2] = new HeroStatUpGradeInfo ();
			heroInfo.m_heroStatUpGradeInfos[2].m_nLevel = 1;
			heroInfo.m_heroStatUpGradeInfos[2].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.BASE_ATK_SPEED;
			
			heroInfo.m_heroStatUpGradeInfos[3] = new HeroStatUpGradeInfo ();
			heroInfo.m_heroStatUpGradeInfos[3].m_nLevel = 1;
			heroInfo.m_heroStatUpGradeInfos[3].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.CRITICAL_RATE;

			heroInfo.m_heroStatUpGradeInfos[4] = new HeroStatUpGradeInfo ();
			heroInfo.m_heroStatUpGradeInfos[4].m_nLevel = 1;
			heroInfo.m_heroStatUpGradeInfos[4].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.MOVE_SPEED;
			
			heroInfo.m_heroStatUpGradeInfos[5] = new HeroStatUpGradeInfo ();
			heroInfo.m_heroStatUpGradeInfos[5].m_nLevel = 1;
			heroInfo.m_heroStatUpGradeInfos[5].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.ROLL_SPEED;

			// The first two cases put STUN_PUNCH and POWER_CANNON in slots 6 and 7, and
			// FUTURE_GUN_MAN gets LIGHTNING_CYCLE in slot 7. A type that matches no case leaves
			// both slots null, and SaveData would then throw when it reads their m_nLevel.
			switch (heroInfo.m_heroType) {
			case E_HERO_TYPE.BASE_GUN_MAN:
				heroInfo.m_heroStatUpGradeInfos [6] = new HeroStatUpGradeInfo ();
				heroInfo.m_heroStatUpGradeInfos [6].m_nLevel = 1;
				heroInfo.m_heroStatUpGradeInfos [6].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.STUN_PUNCH;
				
				heroInfo.m_heroStatUpGradeInfos [7] = new HeroStatUpGradeInfo ();
				heroInfo.m_heroStatUpGradeInfos [7].m_nLevel = 1;
				heroInfo.m_heroStatUpGradeInfos [7].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.POWER_CANNON;
				break;
			case E_HERO_TYPE.GOLD_GUN_MAN:
				heroInfo.m_heroStatUpGradeInfos [6] = new HeroStatUpGradeInfo ();
				heroInfo.m_heroStatUpGradeInfos [6].m_nLevel = 1;
				heroInfo.m_heroStatUpGradeInfos [6].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.STUN_PUNCH;
				
				heroInfo.m_heroStatUpGradeInfos [7] = new HeroStatUpGradeInfo ();
				heroInfo.m_heroStatUpGradeInfos [7].m_nLevel = 1;
				heroInfo.m_heroStatUpGradeInfos [7].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.POWER_CANNON;
				break;
			case E_HERO_TYPE.FUTURE_GUN_MAN:
				heroInfo.m_heroStatUpGradeInfos [6] = new HeroStatUpGradeInfo ();
				heroInfo.m_heroStatUpGradeInfos [6].m_nLevel = 1;
				heroInfo.m_heroStatUpGradeInfos [6].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.STUN_PUNCH;
				
				heroInfo.m_heroStatUpGradeInfos [7] = new HeroStatUpGradeInfo ();
				heroInfo.m_heroStatUpGradeInfos [7].m_nLevel = 1;
				heroInfo.m_heroStatUpGradeInfos [7].m_upgradeType = E_HERO_STAT_UPGRADE_TYPE.LIGHTNING_CYCLE;
				break;
			}

			m_listHeroInfo.Add (heroInfo);
		}
	}

	/// <summary>
	/// 현재 플레이 정보를 저장
	/// </summary>
	public void SaveData ()
	{
		// Every value is written as a string, including ints, floats, enums and bools.
		JSONNode jsonData = new JSONClass ();

		jsonData ["NOW_SELECT_HERO"] = ((int)m_nowSelectHero).ToString ();
		jsonData ["GOLD"] = m_nGold.ToString();
		jsonData ["KILL_COUNT"] = m_nKillCount.ToString ();
		jsonData ["NOW_WAVE_COUNT"] = m_nNowWaveCount.ToString ();
		jsonData ["NOW_HP"] = m_fNowHp.ToString ();
		jsonData ["PLAY_TIME"] = m_fPlayTime.ToString ();
		jsonData ["USE_SKILL_COUNT"] = m_nUseSkillCount.ToString ();
		jsonData ["USE_ROLL_COUNT"] = m_nUseRollCount.ToString();

		// Needs at least three heroes in the list, or the index throws.
		for (int i = 0; i < 3; ++i) {
			HeroInfo heroInfo = m_listHeroInfo [i];
			// Keys are built from the hero index and the slot index. For example, hero 1, slot 6
			// writes "HERO_INFO_HERO_1_UP_GRADE_6_LV" and "HERO_INFO_HERO_1_UP_GRADE_6_TYPE".
			jsonData ["HERO_INFO_HERO_" + i.ToString () + "_TYPE"] = ((int)heroInfo.m_heroType).ToString ();
			if(heroInfo.m_bBuy == true)
			{
				jsonData ["HERO_INFO_HERO_" + i.ToString () + "_BUY"] = 1.ToString();
			}else{
				jsonData ["HERO_INFO_HERO_" + i.ToString () + "_BUY"] = 0.ToString();
			}
			// Writes as many slots as the array holds, while SetReadData always reads back exactly
			// eight.
			for(int j = 0; j < heroInfo.m_heroStatUpGradeInfos.Length ; ++j)
			{
				jsonData ["HERO_INFO_HERO_" + i.ToString () + "_UP_GRADE_" + j.ToString() + "_LV"] = heroInfo.m_heroStatUpGradeInfos[j].m_nLevel.ToString ();
				jsonData ["HERO_INFO_HERO_" + i.ToString () + "_UP_GRADE_" + j.ToString() + "_TYPE"] = ((int)heroInfo.m_heroStatUpGradeInfos[j].m_upgradeType).ToString ();
			}
		}

		// The key differs from the one PlayerInfo uses, so both saves exist side by side.
		PlayerPrefs.SetString ("dod_game_save_infinity", jsonData.ToString ());
	}

	/// <summary>
	/// 현재 저장된 정보를 읽어옴(Awake함수에서 사용)
	/// </summary>
	public void ReadData ()
	{
		string strPlayerDataTotal = string.Empty;

		// With no save, the method returns and every field keeps its current value.
		if (PlayerPrefs.HasKey ("dod_game_save_infinity") == false) {
			return;
		}

		strPlayerDataTotal = PlayerPrefs.GetString ("dod_game_save_infinity");

		SetReadData (strPlayerDataTotal);
	}


	/// <summary>
	/// Replaces every field and the whole hero list with values parsed from the given JSON text, so
	/// a string can be loaded without going through PlayerPrefs.
	/// </summary>
	public void SetReadData (string str)
	{
		JSONNode jsonData = JSONNode.Parse (str);
		
		//바로 int 로 파싱
		m_nowSelectHero = (E_HERO_TYPE)Value.GetInt (jsonData ["NOW_SELECT_HERO"]);
		m_nGold = Value.GetInt(jsonData ["GOLD"]);

		m_nKillCount = Value.GetInt(jsonData ["KILL_COUNT"]);
		m_nNowWaveCount = Value.GetInt (jsonData ["NOW_WAVE_COUNT"]);
		m_fNowHp = Value.GetFloat (jsonData ["NOW_HP"]);
		m_fPlayTime = Value.GetFloat (jsonData ["PLAY_TIME"]);

		m_nUseSkillCount = Value.GetInt (jsonData ["USE_SKILL_COUNT"]);
		m_nUseRollCount = Value.GetInt (jsonData ["USE_ROLL_COUNT"]);
		
		m_listHeroInfo.Clear ();
		
		for (int i = 0; i < 3; ++i) {
			HeroInfo heroInfo = new HeroInfo ();
			
			heroInfo.m_heroType = (E_HERO_TYPE)Value.GetInt(jsonData ["HERO_INFO_HERO_" + i.ToString () + "_TYPE"]);

			// The flag is stored as "1" or "0", and any nonzero value is read back as bought.
			int nTemp3 = Value.GetInt(jsonData ["HERO_INFO_HERO_" + i.ToString () + "_BUY"]);
			if(nTemp3 == 0)
			{
				heroInfo.m_bBuy = false;
			}else{
				heroInfo.m_bBuy = true;
			}

			// Always makes eight slots, matching the count InitPlayerInfo creates.
			heroInfo.m_heroStatUpGradeInfos = new HeroStatUpGradeInfo[8] ;
			for(int j = 0; j < heroInfo.m_heroStatUpGradeInfos.Length ; ++j)
			{
				heroInfo.m_heroStatUpGradeInfos[j] = new HeroStatUpGradeInfo ();
				heroInfo.m_heroStatUpGradeInfos[j].m_nLevel = Value.GetInt (jsonData ["HERO_INFO_HERO_" + i.ToString () + "_UP_GRADE_" + j.ToString() + "_LV"]);
				heroInfo.m_heroStatUpGradeInfos[j].m_upgradeType = (E_HERO_STAT_UPGRADE_TYPE)Value.GetInt(jsonData ["HERO_INFO_HERO_" + i.ToString () + "_UP_GRADE_" + j.ToString() + "_TYPE"]);
			}
			
			m_listHeroInfo.Add (heroInfo);
		}
	}
	#endregion
}
