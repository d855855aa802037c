/*
 * Keeps the saved progress and settings (40 stage star counts, gold, stage clear index, kills,
 * daily gift count and day, sound and quality flags) and three heroes with eight upgrade slots
 * each, stored as one flat JSON string in PlayerPrefs. InitPlayerInfo loads the stored save if one
 * exists and otherwise sets starting values. SaveData writes each field under its own key and
 * keeps a copy of the text, while ReadData fetches the string and SetReadData rebuilds every field
 * from it. The hero list must be ordered by E_HERO_TYPE value for GetNowSelectHeroInfo.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

[System.Serializable]
public class PlayerInfo
{
	#region 인스펙터에서 보여줄 목록
	/// <summary>
	/// Each entry is the star count for one stage, and the array index is the stage number used in
	/// the "STAGE_i_STAR" key.
	/// </summary>
	public int[] m_nStageClearStars = new int[40];//현재 각 스테이지별 클리어여부를 별수로알림
	public E_HERO_TYPE m_nowSelectHero;//선택한 영웅
	public int m_nGold;//재화
	public int m_nStageClearIndex;//스테이지 클리어 index
	public int m_nKillCount;//총 적 죽인 수
	public int m_nTodayGiftCount;//오늘 받은 선물 횟수
	/// <summary>
	/// Holds a day of the month from DateTime, in the range 1 to 31.
	/// </summary>
	public int m_nTodayDay;//오늘 날짜
	public bool m_bPlaySound = true;//현재 사운드 플레이 여부
	public bool m_bLowQuality;

	/// <summary>
	/// Set to true only when InitPlayerInfo finds an existing save and loads it.
	/// </summary>
	public bool m_bPlayerPrefsLoad;
	/// <summary>
	/// Holds the same JSON text SaveData last wrote to PlayerPrefs. SetReadData does not update it.
	/// </summary>
	public string m_strSaveData;

	public List<HeroInfo> m_listHeroInfo = new List<HeroInfo>();
	#endregion

	#region 메서드
	public PlayerInfo()
	{

	}

	/// <summary>
	/// Indexes the list by the integer value of the selected hero type, which works because list
	/// position i holds hero type i.
	/// </summary>
	public HeroInfo GetNowSelectHeroInfo()
	{
		return m_listHeroInfo[(int)m_nowSelectHero];
	}

	/// <summary>
	/// 플레이어 정보를 기초적인것만 담아 초기화시킴
	/// </summary>
	public void InitPlayerInfo ()
	{
		//한번이라도 불러온적있었다면 읽는다(강제 초기화외에 이함수 실행시점에 파일이 있슴 읽는다.(강제초기화는 외부에서 이 정보를 클리어한뒤에 읽게함)
		if (PlayerPrefs.HasKey ("dod_game_save") == true) {
			// When a save exists, the loaded data replaces the starting values and the method
			// returns before building them.
			m_bPlayerPrefsLoad = true;
			ReadData();
			return;
		}

		// A fresh 40-entry array starts every stage at zero stars.
		m_nStageClearStars = new int[40];
		m_nGold = 1000;

		//미리 1000원 셋팅
		m_nTodayGiftCount = 30;
		// DateTime.Now is local time, and Day is only the day of the month, so 5 March and 5 April
		// both store 5.
		m_nTodayDay = System.DateTime.Now.Day;
		m_bPlaySound = true;
		m_nKillCount = 0;
		m_bLowQuality = false;

		// Builds the three heroes the same way PlayerInfinityInfo does, with six common upgrade
		// slots and two slots chosen by hero type.
		for (int i = 0; i < 3;++i) {
			HeroInfo heroInfo = new HeroInfo ();

			heroInfo.m_heroType = (E_HERO_TYPE)i;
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

			// A hero type that matches no case leaves slots 6 and 7 null, and SaveData would then
			// throw when it reads their level.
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

			
			if (i == 0) {
				heroInfo.m_bBuy = true;
			} else {
				heroInfo.m_bBuy = false;
			}
			
			heroInfo.m_bBuy = true;

			m_listHeroInfo.Add (heroInfo);
		}
	}

	/// <summary>
	/// 현재 플레이 정보를 저장
	/// </summary>
	public void SaveData ()
	{
		// Every value is stored as a string in a flat JSON object, and hero and stage data use
		// indexed key names.
		JSONNode jsonData = new JSONClass ();

		jsonData ["NOW_SELECT_HERO"] = ((int)m_nowSelectHero).ToString ();
		jsonData ["GOLD"] = m_nGold.ToString();
		jsonData ["STAGE_CLEAR_INDEX"] = m_nStageClearIndex.ToString ();
		jsonData ["TODAY_GOLD_GIFT_COUNT"] = m_nTodayGiftCount.ToString ();
		jsonData ["TODAY_DAY"] = m_nTodayDay.ToString ();
		// Bools are written as "1" or "0", and SetReadData treats any nonzero value as true.
		if (m_bPlaySound == true) {
			jsonData ["PLAY_SOUND"] = 1.ToString();
		} else {
			jsonData ["PLAY_SOUND"] = 0.ToString();
		}
		jsonData ["KILL_COUNT"] = m_nKillCount.ToString ();

		jsonData ["OTHER_1"] = 0.ToString ();
		jsonData ["OTHER_2"] = 0.ToString ();
		jsonData ["OTHER_3"] = 0.ToString ();
		jsonData ["OTHER_4"] = 0.ToString ();
		jsonData ["OTHER_5"] = 0.ToString ();
		jsonData ["OTHER_6"] = 0.ToString ();
		jsonData ["OTHER_7"] = 0.ToString ();

		if (m_bLowQuality == true) {
			jsonData ["LOW_QUALITY"] = 1.ToString ();
		} else {
			jsonData ["LOW_QUALITY"] = 0.ToString ();
		}

		// Writes one key per array entry, so the default 40-entry array produces STAGE_0_STAR
		// through STAGE_39_STAR.
		for (int i = 0; i < m_nStageClearStars.Length; ++i) {
			jsonData ["STAGE_" + i.ToString () + "_STAR"] = m_nStageClearStars [i].ToString ();
		}

		// Needs at least three heroes in the list, or the index throws.
		for (int i = 0; i < 3; ++i) {
			HeroInfo heroInfo = m_listHeroInfo [i];
			jsonData ["HERO_INFO_HERO_" + i.ToString () + "_TYPE"] = ((int)heroInfo.m_heroType).ToString ();
			if(heroInfo.m_bBuy == true)
			{
				jsonData ["HERO_INFO_HERO_" + i.ToString () + "_BUY"] = 1.ToString();
			}else{
				jsonData ["HERO_INFO_HERO_" + i.ToString () + "_BUY"] = 0.ToString();
			}
			for(int j = 0; j < heroInfo.m_heroStatUpGradeInfos.Length ; ++j)
			{
				jsonData ["HERO_INFO_HERO_" + i.ToString () + "_UP_GRADE_" + j.ToString() + "_LV"] = heroInfo.m_heroStatUpGradeInfos[j].m_nLevel.ToString ();
				jsonData ["HERO_INFO_HERO_" + i.ToString () + "_UP_GRADE_" + j.ToString() + "_TYPE"] = ((int)heroInfo.m_heroStatUpGradeInfos[j].m_upgradeType).ToString ();
			}
		}

		// The same string is kept in m_strSaveData and stored under the "dod_game_save" key.
		m_strSaveData = jsonData.ToString ();
		PlayerPrefs.SetString ("dod_game_save", jsonData.ToString ());
	}

	/// <summary>
	/// 현재 저장된 정보를 읽어옴(Awake함수에서 사용)
	/// </summary>
	public void ReadData ()
	{
		string strPlayerDataTotal = string.Empty;

		// With no save, the method returns and every field keeps its current value.
		if (PlayerPrefs.HasKey ("dod_game_save") == false) {
			return;
		}

		strPlayerDataTotal = PlayerPrefs.GetString ("dod_game_save");

		SetReadData (strPlayerDataTotal);
	}


	public void SetReadData (string str)
	{
		JSONNode jsonData = JSONNode.Parse (str);

		//바로 int 로 파싱
		m_nowSelectHero = (E_HERO_TYPE)Value.GetInt (jsonData ["NOW_SELECT_HERO"]);
		m_nGold = Value.GetInt(jsonData ["GOLD"]);
		m_nStageClearIndex = Value.GetInt(jsonData ["STAGE_CLEAR_INDEX"]);
		// Always reads exactly 40 stages, whatever length the array had when it was saved.
		m_nStageClearStars = new int[40];
		for (int i = 0; i < m_nStageClearStars.Length; ++i) {
			m_nStageClearStars [i] = Value.GetInt(jsonData ["STAGE_" + i.ToString () + "_STAR"]);
		}

		m_nTodayGiftCount = Value.GetInt(jsonData ["TODAY_GOLD_GIFT_COUNT"]);
		m_nTodayDay = Value.GetInt(jsonData ["TODAY_DAY"]);
		// Restores the sound flag: "0" turns sound off, and any other number turns it on.
		int nTemp = Value.GetInt(jsonData ["PLAY_SOUND"]);
		if (nTemp == 0) {
			m_bPlaySound = false;
		} else {
			m_bPlaySound = true;
		}

		m_nKillCount = Value.GetInt(jsonData ["KILL_COUNT"]);

		int nTemp2 = Value.GetInt(jsonData ["LOW_QUALITY"]);
		if (nTemp2 == 0) {
			m_bLowQuality = false;
		} else {
			m_bLowQuality = true;
		}
		
		m_listHeroInfo.Clear ();
		
		for (int i = 0; i < 3; ++i) {
			HeroInfo heroInfo = new HeroInfo ();
			
			// Hero types are read back from their own keys, so list order follows the saved index
			// i and not the type value.
			heroInfo.m_heroType = (E_HERO_TYPE)Value.GetInt(jsonData ["HERO_INFO_HERO_" + i.ToString () + "_TYPE"]);

			int nTemp3 = Value.GetInt(jsonData ["HERO_INFO_HERO_" + i.ToString () + "_BUY"]);
			if(nTemp3 == 0)
			{
				heroInfo.m_bBuy = false;
			}else{
				heroInfo.m_bBuy = true;
			}

			heroInfo.m_bBuy = true;

			// Always makes eight upgrade slots, matching the count InitPlayerInfo creates.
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
