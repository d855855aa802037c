/*
 * Keeps one long-lived game manager that owns the player's saved records and connects the game to
 * scene changes, store purchases, rewarded ads and the Social game services. GetClass finds the
 * instance, or creates one marked to survive scene loads, and runs InitMainGame once. InitMainGame
 * loads both player records, refreshes the daily gift count, saves, starts the data-table load and
 * sets up sound. RunSceneChaneForCreateFade starts a scene change by creating a FadeInOut object.
 * Update then waits until that reference reads null, as Unity reports a destroyed object, and
 * resets pause, time scale, timers and sounds and saves. Purchase and ad results come back through
 * callbacks that change gold or the gift count and save at once.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class MainGameManager : MonoBehaviour
{
	private static MainGameManager	s_Instance = null;

	public bool						m_bPause;
	public bool						m_bSelectInfinityMode;
	public bool						m_bNewClear;
	public int						m_nNowSelectStageIndex;
	public E_SCENE_TYPE				m_nowSceneType = E_SCENE_TYPE.TITLE;

	public PlayerInfo				m_playInfo;
	public PlayerInfinityInfo		m_playerInfinityInfo;

	private bool					m_bInit;
	private FadeInOut				m_fadeInOut;
	private bool					m_bSceneChanging;

	/// <summary>
	/// Gold per product, matched by position to CtrlPopupBuyGold.m_strCashItemsID; for example, the
	/// third ID there grants 5000.
	/// </summary>
	private static readonly int[]	s_nCashItemGolds = { 1000, 3000, 5000, 10000 };
	private const int				TODAY_GIFT_COUNT = 30;

	public static MainGameManager GetClass()
	{
		// A manager already in the scene is reused first; only one created here is marked
		// DontDestroyOnLoad.
		if( s_Instance == null )
			s_Instance = FindObjectOfType( typeof(MainGameManager) ) as MainGameManager;

		if( s_Instance == null )
		{
			GameObject go = new GameObject( "MainGameManager" );
			s_Instance = go.AddComponent( typeof(MainGameManager) ) as MainGameManager;
			DontDestroyOnLoad( go );
			Debug.Log( "Create MainGameManager" );
		}

		if( !s_Instance.m_bInit )
			s_Instance.InitMainGame();

		return s_Instance;
	}

	private void InitMainGame()
	{
		// Set before any other work, so GetClass calls made by the managers touched below return
		// this instance without running init again.
		m_bInit = true;

		m_playInfo = new PlayerInfo();
		m_playInfo.InitPlayerInfo();
		// Runs before SaveData so that a refreshed gift count is stored.
		CheckTodayGift();
		m_playInfo.SaveData();

		m_playerInfinityInfo = new PlayerInfinityInfo();
		m_playerInfinityInfo.InitPlayerInfo();

		GameDataManager.GetClass().m_nMaxDownloadCompleteCount = 55;
		GameDataManager.GetClass().StartLoadDataTables();

		SoundFXManager.GetClass().SetEnableFx( m_playInfo.m_bPlaySound );
		SoundBGMManager.GetClass().SetEnableBGMSound( m_playInfo.m_bPlaySound );
		SoundBGMManager.GetClass().PlayBgmNowGameState();
	}

	private void CheckTodayGift()
	{
		// Only the day of the month (1 to 31) is compared with the stored one. Any change of that
		// number, such as the 31st to the 1st, refills the count to 30, while the same number one
		// month later does not.
		int nToday = System.DateTime.Now.Day;
		if( m_playInfo.m_nTodayDay == nToday )
			return;

		m_playInfo.m_nTodayDay = nToday;
		m_playInfo.m_nTodayGiftCount = TODAY_GIFT_COUNT;
	}

	void Update()
	{
		if( m_bSceneChanging && m_fadeInOut == null )
		{
			// Cleared before OnSceneChanged so that the reset runs once per scene change.
			m_bSceneChanging = false;
			OnSceneChanged();
		}
	}

	void OnApplicationPause( bool bPause )
	{
		// Saves only when the app goes to the background, not when it resumes.
		if( bPause )
			m_playInfo.SaveData();
	}

	private void OnSceneChanged()
	{
		m_bPause = false;
		// Restores normal time in case the previous scene paused or slowed it.
		Time.timeScale = 1.0f;

		TimerEx.GetClass().ClearData();
		SoundFXManager.GetClass().ClearSoundList();
		SoundBGMManager.GetClass().PlayBgmNowGameState();

		CheckTodayGift();
		m_playInfo.SaveData();
	}

	public void RunSceneChaneForCreateFade( E_SCENE_TYPE sceneType, string strSceneName )
	{
		m_nowSceneType = sceneType;

		GameObject go = new GameObject( "FadeInOut" );
		m_fadeInOut = go.AddComponent<FadeInOut>();
		m_fadeInOut.fadeOutTexture = new Texture2D( 1, 1 );
		m_fadeInOut.fadeOnStart = false;
		m_fadeInOut.SetChangeScene( strSceneName );
		m_fadeInOut.fadeOut();

		// Set last, after m_fadeInOut holds a live object, so Update's null check waits for this
		// fade.
		m_bSceneChanging = true;
	}

	public void SetLowQuality( bool bLow )
	{
		m_playInfo.m_bLowQuality = bLow;
		m_playInfo.SaveData();
	}

	public void purchase( string strProductId )
	{
		InAppStore.Purchase( strProductId, OnPurchaseResult );
	}

	private void OnPurchaseResult( string strProductId, bool bPaid )
	{
		if( !bPaid )
			return;

		CtrlPopupBuyGold ctrlBuyGold = FindObjectOfType( typeof(CtrlPopupBuyGold) ) as CtrlPopupBuyGold;
		// A CtrlPopupBuyGold must exist in the scene when the result arrives. An ID missing from
		// its list, or one past the four amounts, grants nothing.
		int nIndex = System.Array.IndexOf( ctrlBuyGold.m_strCashItemsID, strProductId );
		if( nIndex < 0 || nIndex >= s_nCashItemGolds.Length )
			return;

		// For example, index 1 adds 3000 gold.
		m_playInfo.m_nGold += s_nCashItemGolds[nIndex];
		m_playInfo.SaveData();

		LobbyUIManager.GetClass().m_labelNowGoldInfo.text = UtilityEx.SetCountComma( m_playInfo.m_nGold );
		LobbyUIManager.GetClass().RunPopupSystemOk( StringManager.GetClass().GetString( 1 ), null );
	}

	public void ShowAdGift()
	{
		RewardedAds.Show( OnAdGiftResult );
	}

	private void OnAdGiftResult( bool bWatched )
	{
		if( !bWatched )
			return;

		InGameUIManager.GetClass().GiveGiftInfo();

		// Each watched ad lowers today's count by one, and nothing here stops it from going below
		// zero.
		m_playInfo.m_nTodayGiftCount--;
		m_playInfo.SaveData();
	}

	public bool CheckConnect()
	{
		return Social.localUser.authenticated;
	}

	public void ConncetButtonPress()
	{
		Social.localUser.Authenticate( OnSocialResult );
	}

	public void UnlockAchievement( string strId )
	{
		Social.ReportProgress( strId, 100.0, OnSocialResult );
	}

	public void IncrementAchievement( string strId, int nSteps )
	{
		Social.LoadAchievements( delegate( IAchievement[] achievements )
		{
			// Stays 0 when the achievement is absent from the loaded list. The reported value is
			// this percent plus nSteps, so 40 with nSteps 5 reports 45.
			double dProgress = 0.0;
			foreach( IAchievement achievement in achievements )
			{
				if( achievement.id == strId )
					dProgress = achievement.percentCompleted;
			}

			Social.ReportProgress( strId, dProgress + nSteps, OnSocialResult );
		} );
	}

	public void SubmitScore( string strLeaderboardId, int nScore )
	{
		Social.ReportScore( nScore, strLeaderboardId, OnSocialResult );
	}

	public void ShowLeaderBoardsUI()
	{
		Social.ShowLeaderboardUI();
	}

	public void ShowAchievementsUI()
	{
		Social.ShowAchievementsUI();
	}

	private void OnSocialResult( bool bSuccess )
	{
		if( !bSuccess )
			Debug.Log( "Game service request failed" );
	}
}
