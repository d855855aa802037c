/*
 * Shows the end-of-battle result popup. Awake fills the fixed captions and wires the three
 * buttons; outside the editor it also reports a stage-win achievement or play-count increments.
 * RunCounting then receives the battle totals. On a win outside infinity mode it sets the star
 * sprites from the hero's remaining health, then fills the labels and, outside the editor, submits
 * leaderboard scores and achievement progress. The totals are kept in fields so that OnDestroy can
 * add the gold to the player record and store the star count. m_bDestory lets only the first retry
 * or exit press start a scene change.
 */
using UnityEngine;

public class CtrlPopupResult : MonoBehaviour {

	public UILabel m_labelGoldT;
	public UILabel m_labelKillT;
	public UILabel m_labelPlayTimeT;
	public UILabel m_labelScoreT;
	public UILabel m_labelGold;
	public UILabel m_labelKill;
	public UILabel m_labelPlayTime;
	public UILabel m_labelScore;
	public UILabel m_labelGiftInfo;

	//! retry 
	public CButton m_btnRetry	= null;
	//! exit 
	public CButton m_btnOk		= null;
	//! get gift ad
	public CButton m_btnGetGift	= null;

	/// <summary>
	/// Set by the first retry or exit press; later presses return at once, so only one fade scene
	/// change starts.
	/// </summary>
	bool m_bDestory				= false;
	/// <summary>
	/// Copied from RunCounting's arguments and applied to the player record only in OnDestroy; it
	/// stays 0 if RunCounting never ran.
	/// </summary>
	int m_nGold					= 0;
	int m_nKill					= 0;
	int m_nPlayTime				= 0;
	/// <summary>
	/// Ranges 0 to 3; it is 0 on a loss and in infinity mode.
	/// </summary>
	int m_nStarCount			= 0;

	public int m_nScore			= 0;

	public UISprite[] m_sprStars;

	public bool m_bInfinityMode = false;

	// Use this for initialization
	void Awake () {
		m_labelGoldT.text		= StringManager.GetClass ().GetString (34);
		m_labelKillT.text 		= StringManager.GetClass ().GetString (35);
		m_labelPlayTimeT.text 	= StringManager.GetClass ().GetString (36);
		m_labelScoreT.text 		= StringManager.GetClass().GetString(37);
		
		m_btnRetry.m_btnFun 	= OnBtnRetry;
		m_btnOk.m_btnFun 		= OnBtnOk;
		m_btnGetGift.m_btnFun 	= OnBtnGetGift;

		string strGiftCount 	= MainGameManager.GetClass ().m_playInfo.m_nTodayGiftCount.ToString();			
		m_labelGiftInfo.text 	= "x" + strGiftCount;

		// The gift button is disabled when no gifts remain today or when no gold was earned this
		// battle.
		if (MainGameManager.GetClass().m_playInfo.m_nTodayGiftCount == 0 ||
		    InGameManager.GetClass().m_fNowGetGold == 0)
		{
			m_btnGetGift.SetActiveButton(false,false);
		}

		// 무한 모드 체크
		if(MainGameManager.GetClass().m_bSelectInfinityMode)
		{
			m_bInfinityMode = true;
		}

		// Achievement calls are skipped when running in the editor.
		if (!Application.isEditor)
		{
			// A win may unlock one stage achievement; a loss adds one to each of the four
			// play-count achievements.
			if (InGameUIManager.GetClass().m_bWin)
			{
				// 언락
				if(MainGameManager.GetClass().m_nNowSelectStageIndex == 4)
				{
					MainGameManager.GetClass().UnlockAchievement("ACHIEVEMENT_STAGE_5");
				}else
				if(MainGameManager.GetClass().m_nNowSelectStageIndex == 9)
				{
					MainGameManager.GetClass().UnlockAchievement("ACHIEVEMENT_STAGE_10");
				}else
				if(MainGameManager.GetClass().m_nNowSelectStageIndex == 29)
				{
					MainGameManager.GetClass().UnlockAchievement("ACHIEVEMENT_STAGE_30");
				}else
				if(MainGameManager.GetClass().m_nNowSelectStageIndex == 39)
				{
					MainGameManager.GetClass().UnlockAchievement("ACHIEVEMENT_STAGE_40");
				}
			}
			else
			{
				// increment
				MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_PLAY_1",1);
				MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_PLAY_2",1);
				MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_PLAY_3",1);
				MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_PLAY_4",1);
			}
		}
	}


	void Start () {
	}
	
	void Update () {
	}

	/// <summary>
	/// Both modes load the BATTLE_I scene type; only the scene name differs, chosen by the
	/// infinity-mode flag read from MainGameManager.
	/// </summary>
	public void OnBtnRetry()
	{
		if (m_bDestory) {
			return;
		}
		
		m_bDestory = true;

		if(MainGameManager.GetClass ().m_bSelectInfinityMode)
		{
			MainGameManager.GetClass().RunSceneChaneForCreateFade (E_SCENE_TYPE.BATTLE_I, "battle_map_01_n_i");		
		}
		else
		{
			MainGameManager.GetClass().RunSceneChaneForCreateFade (E_SCENE_TYPE.BATTLE_I, "battle_map_01_n_s");				
		}

	}
	public void OnBtnOk()
	{
		if (m_bDestory) {
			return;
		}
		
		m_bDestory = true;

		MainGameManager.GetClass().RunSceneChaneForCreateFade (E_SCENE_TYPE.LOBBY, "lobby");
	}


	/// <summary>
	/// Integer division truncates, so 125 seconds gives 2.
	/// </summary>
	public int secToMin (int sec)
	{
		return sec / 60;
	}

	/// <summary>
	/// Formats seconds as two-digit minutes and seconds joined by " : ". For example, 125 gives
	/// minutes 2 and seconds 125 - 120 = 5, so "02 : 05". Minutes above 99 print in full, so 6000
	/// gives "100 : 00".
	/// </summary>
	public string GetPlayTime(int nPlayTime)
	{
		int nMin 	= secToMin (nPlayTime);
		int nSec	= 0;

		// For non-negative input this always holds, and the seconds are the remainder after whole
		// minutes.
		if (nMin >= 0) {
			nSec 	= nPlayTime - (60 * nMin);
		}
		
		string strTime = string.Empty;
		
		if (nMin >= 10) {
			strTime += nMin.ToString() + " : ";
		} else {
			strTime += "0" + nMin.ToString() + " : ";
		}
		
		if (nSec >= 10) {
			strTime += nSec.ToString();
		} else {
			strTime += "0" + nSec.ToString();		
		}
		
		return strTime;
	}
	/// <summary>
	/// Expects a single call after the popup is created. It also folds the battle kill count into
	/// the player's stored total, so a second call would add the kills again.
	/// </summary>
	public void RunCounting(int nGold,int nKillCount,int nPlayTime,int nScore)
	{
		int nStarCount	     = 0;

		// Outside infinity mode all stars start hidden; in infinity mode the sprites keep their
		// current state.
		if (!m_bInfinityMode) {
			foreach(UISprite sprStar in m_sprStars)
			{
				sprStar.gameObject.SetActive(false);
			}
		}
		
		if(InGameUIManager.GetClass ().m_bWin) 
		{
			if(!m_bInfinityMode)
			{
				// Stars come from the remaining health ratio. For example, 30 of 100 HP gives 0.3
				// and 1 star, 60 gives 0.6 and 2 stars, and 80 gives 0.8 and 3 stars. m_sprStars
				// needs at least three entries.
				float fHpPersent = HeroController.GetClass().m_heroStatus.m_fNowHp / HeroController.GetClass().m_heroStatus.m_fMaxHp;
				
				if(fHpPersent <= 0.4f) 
				{
					nStarCount = 1;
				}else 
				if(fHpPersent <= 0.75f) 
				{
					nStarCount = 2;				
				}else 
				{
					nStarCount = 3;				
				}
				
				for (int i=0; i<nStarCount; i++) 
				{
					m_sprStars[i].gameObject.SetActive(true);
				}
			}
		}
		
		m_nGold 				= nGold;
		m_nKill					= nKillCount;
		m_nPlayTime				= nPlayTime;
		m_nScore				= nScore;
		
		m_nStarCount			= nStarCount;

		m_labelGold.text		= UtilityEx.SetCountComma(nGold);
		m_labelKill.text 		= nKillCount.ToString ();
		m_labelPlayTime.text 	= GetPlayTime (nPlayTime);
		m_labelScore.text 		= nScore.ToString();

		// The new running kill total is computed first so the leaderboard receives it, even though
		// m_playInfo is only updated after the submissions below.
		int nstackKillCount 	= MainGameManager.GetClass().m_playInfo.m_nKillCount + nKillCount;

		if (!Application.isEditor)
		{
			// 리더보드 스코어 전송
			if (MainGameManager.GetClass ().m_bSelectInfinityMode) {
				MainGameManager.GetClass().SubmitScore ("LEADERBOARD_INFINITY_SCORE", m_nScore);
			}

			// 누적 킬 카운트 리더보드
			MainGameManager.GetClass().SubmitScore ("LEADERBOARD_KILL_COUNT", nstackKillCount);

			MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_KILL_1",nKillCount);
			MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_KILL_2",nKillCount);
			MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_KILL_3",nKillCount);

			// These checks use the stored gold, which does not yet include this battle's gold
			// because that is added in OnDestroy.
			if (MainGameManager.GetClass().m_playInfo.m_nGold >= 10000)
			{
				MainGameManager.GetClass().UnlockAchievement("ACHIEVEMENT_GOLD_1");
			}
			if (MainGameManager.GetClass().m_playInfo.m_nGold >= 100000)
			{
				MainGameManager.GetClass().UnlockAchievement("ACHIEVEMENT_GOLD_2");
			}
			if (MainGameManager.GetClass().m_playInfo.m_nGold >= 1000000)
			{
				MainGameManager.GetClass().UnlockAchievement("ACHIEVEMENT_GOLD_3");
			}

			MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_SKILL_1",InGameManager.GetClass().m_nUseSkillCount);
			MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_SKILL_2",InGameManager.GetClass().m_nUseSkillCount);
			MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_SKILL_3",InGameManager.GetClass().m_nUseSkillCount);
			MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_ROLL_1",InGameManager.GetClass().m_nUseRollCount);
			MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_ROLL_2",InGameManager.GetClass().m_nUseRollCount);
			MainGameManager.GetClass().IncrementAchievement("ACHIEVEMENT_ROLL_3",InGameManager.GetClass().m_nUseRollCount);
		}

		// The kill total is saved whether or not the code runs in the editor.
		MainGameManager.GetClass ().m_playInfo.m_nKillCount = nstackKillCount;

		// In infinity mode the run's infinity info is cleared and reinitialised once the results
		// are shown.
		if (m_bInfinityMode) {
			MainGameManager.GetClass().m_playerInfinityInfo.RemoveInfo();
			MainGameManager.GetClass().m_playerInfinityInfo.InitPlayerInfo();
		}
	}

	/// <summary>
	/// Disables the button after requesting the ad so it cannot be pressed twice from this popup;
	/// unlike retry and exit, it does not check m_bDestory.
	/// </summary>
	public void OnBtnGetGift()
	{
		MainGameManager.GetClass().ShowAdGift ();

		m_btnGetGift.SetActiveButton (false, false);
	}

	/// <summary>
	/// Applies the stored results when the popup is destroyed. Gold is added to the player total.
	/// Outside infinity mode the stage's star count is replaced only when the new count is equal or
	/// higher, so a stored 2 with a new 1 keeps 2. Finally the popup removes itself from the
	/// in-game UI popup list.
	/// </summary>
	void OnDestroy()
	{
		PlayerInfo playInfo 	= MainGameManager.GetClass().m_playInfo;
		playInfo.m_nGold		+= m_nGold;

		if(!m_bInfinityMode)
		{
			if(playInfo.m_nStageClearStars[MainGameManager.GetClass().m_nNowSelectStageIndex] <= m_nStarCount)
			{
				playInfo.m_nStageClearStars[MainGameManager.GetClass().m_nNowSelectStageIndex] = m_nStarCount;
			}
		}

		InGameUIManager.GetClass().RemovePopupObj (gameObject);
	}
}
