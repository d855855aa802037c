/*
 * Runs the lobby screen: browsing the three heroes, starting or resuming endless mode, opening the
 * stage-select and buy-gold popups, toggling sound and low quality, opening leaderboards and
 * achievements, and asking on Escape whether to return to the title. Persistent state is read and
 * written on MainGameManager's m_playInfo for normal progress and m_playerInfinityInfo for the
 * endless run. An existing endless save is detected by a PlayerPrefs key. Start applies the saved
 * hero through SetViewHero and then wires the buttons to their handlers. Scene changes all go
 * through MainGameManager's fade.
 */
using UnityEngine;

public class LobbyUIManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake only, with no lookup fallback, so GetClass returns null before the lobby
	/// wakes.
	/// </summary>
	private static LobbyUIManager		s_instance;
	
	public CButton						m_btnInfinityGameStart;
	public CButton						m_btnStageSelect;
	public CButton						m_btnChangeChar;
	public CButton						m_btnBuyGold1;
	public CButton						m_btnBuyGold2;
	public CButton						m_btnActiveSound;
	public CButton						m_btnShowScore;
	public CButton						m_btnShowAchievement;
	public CButton						m_btnLowQuality;

	public UISprite						m_sprInfinityLock;
	public UISprite						m_sprInfinityOpen;
	public UISprite[]					m_sprSoundIcons;
	public UISprite[]					m_sprLowQualityIcons;

	public bool							m_bEnd; 

	public GameObject[]					m_charViews;
	public GameObject[]					m_charInfos;
	public GameObject[]					m_charUpgrades;
	public GameObject					m_ctrlPopupSelectStage;
	public GameObject					m_ctrlPopupBuyGold;

	public E_HERO_TYPE					m_nowViewHero;
	
	public UIAnchor						m_anchorCenter;
	public UILabel						m_labelNowGoldInfo;
	public Object 						m_objPopupSystemOk;
	public Object 						m_objPopupSystemYesNo;

	public HeroSelectViewAni[]			m_heroSelectViewAnis;

	public bool							m_bRunningPopup;
	
	public static LobbyUIManager GetClass()
	{
		return s_instance;
	}
	
	// Use this for initialization
	void Awake()
	{
		s_instance = this;
		// Back from endless mode, the upgrade panels show (and spend gold on) the player's own heroes.
		MainGameManager.GetClass().m_bSelectInfinityMode = false;
	}
	
	// Use this for initialization
	void Start ()
	{
		// The view starts on the hero already selected in the save.
		m_nowViewHero = MainGameManager.GetClass().m_playInfo.m_nowSelectHero;

		SetViewHero( m_nowViewHero );

		// The endless button is wired and shown as unlocked only when it is assigned; nothing else
		// gates the unlock.
		if( m_btnInfinityGameStart != null )
		{
			m_btnInfinityGameStart.m_btnFun = new DeleFuncBtn( OnBtnInfinityGameStart );

			m_sprInfinityLock.gameObject.SetActive( false );
			m_sprInfinityOpen.gameObject.SetActive( true );
		}

		if( m_btnChangeChar != null )
		{
			m_btnChangeChar.m_btnFun = new DeleFuncBtn( OnBtnChangeChar );
		}

		if( m_btnStageSelect != null )
		{
			m_btnStageSelect.m_btnFun = new DeleFuncBtn( OnBtnStageSelect );
		}

		// These buttons and both popups have no null checks, so the scene must assign them.
		m_btnShowAchievement.m_btnFun = new DeleFuncBtn( OnBtnShowAchievement );
		m_btnBuyGold1.m_btnFun = new DeleFuncBtn( OnBtnBuyGold );
		m_btnBuyGold2.m_btnFun = new DeleFuncBtn( OnBtnBuyGold );

		m_ctrlPopupSelectStage.GetComponent<CtrlPopupStageSelect>().SetActiveEx( false );
		m_ctrlPopupBuyGold.GetComponent<CtrlPopupBuyGold>().SetActiveEx( false );

		m_btnShowScore.m_btnFun = new DeleFuncBtn( OnBtnShowScoreBoard );

		m_btnLowQuality.m_btnFun = new DeleFuncBtn( OnBtnLowQuality );

		// The new-clear flag is cleared on every lobby entry.
		MainGameManager.GetClass().m_bNewClear = false;

		m_btnActiveSound.m_btnFun = new DeleFuncBtn( OnBtnActiveSound );
		// SetSoundIcon also pushes the sound setting to the FX and BGM managers, so entering the
		// lobby applies the saved setting.
		SetSoundIcon();

		SetLowQualityIcon();
	}

	// Update is called once per frame
	void Update ()
	{
		// Refreshed every frame and comma-formatted, so gold changed anywhere, such as by a
		// purchase, shows without an explicit call.
		m_labelNowGoldInfo.text = UtilityEx.SetCountComma( MainGameManager.GetClass().m_playInfo.m_nGold );

		// The yes/no popup sets m_bRunningPopup itself (in its Start, in the lobby) and clears it
		// on either answer.
		if( !m_bRunningPopup && Input.GetKeyDown(KeyCode.Escape) )
		{
			RunPopupSystemYesNo( StringManager.GetClass().GetString( 24 ), new DeleFuncVoid( OnGoTitle ), null );
		}
	}

	public void OnBtnStageSelect()
	{
		if( m_ctrlPopupSelectStage != null )
		{
			m_ctrlPopupSelectStage.GetComponent<CtrlPopupStageSelect>().SetActiveEx( true );
		}
	}
	
	public void OnRunLoadeInfinityMode()
	{
		// Restores the saved endless run, then copies its hero into m_playInfo, so the battle uses
		// the saved hero rather than the one on view.
		MainGameManager.GetClass().m_playerInfinityInfo.ReadData();

		MainGameManager.GetClass().m_playInfo.m_nowSelectHero = MainGameManager.GetClass().m_playerInfinityInfo.m_nowSelectHero;

		MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.BATTLE_I, "battle_map_01_n_i" );
	}

	public void OnRunInfinityMode()
	{
		// Deletes the saved run before a fresh start; the new run takes the hero currently
		// selected in m_playInfo.
		PlayerPrefs.DeleteKey( "dod_game_save_infinity" );

		MainGameManager.GetClass().m_playerInfinityInfo.InitPlayerInfo();
		MainGameManager.GetClass().m_playerInfinityInfo.m_nowSelectHero = MainGameManager.GetClass().m_playInfo.m_nowSelectHero;

		MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.BATTLE_I, "battle_map_01_n_i" );
	}

	public void OnBtnInfinityGameStart()
	{
		// The button is disabled and endless mode is flagged before branching, so both the resume
		// and restart callbacks and the direct start run in endless mode.
		m_btnInfinityGameStart.enabled = false;
		MainGameManager.GetClass().m_bSelectInfinityMode = true;

		// When a save exists, the yes/no popup decides: yes resumes through
		// OnRunLoadeInfinityMode, and no restarts through OnRunInfinityMode.
		if( PlayerPrefs.HasKey( "dod_game_save_infinity" ) )
		{
			RunPopupSystemYesNo( StringManager.GetClass().GetString( 38 ),new DeleFuncVoid( OnRunLoadeInfinityMode ), new DeleFuncVoid( OnRunInfinityMode ) );
		}
		else
		{
			HeroInfo info = MainGameManager.GetClass().m_playInfo.m_listHeroInfo[(int)m_nowViewHero];
			
			// An unbought hero on view falls back to BASE_GUN_MAN in both the normal and the
			// endless info.
			if( info.m_bBuy )
			{
				MainGameManager.GetClass().m_playInfo.m_nowSelectHero = m_nowViewHero;
				MainGameManager.GetClass().m_playerInfinityInfo.m_nowSelectHero = m_nowViewHero;
			}
			else
			{
				MainGameManager.GetClass().m_playInfo.m_nowSelectHero = E_HERO_TYPE.BASE_GUN_MAN;
				MainGameManager.GetClass().m_playerInfinityInfo.m_nowSelectHero = E_HERO_TYPE.BASE_GUN_MAN;
			}
			
			MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.BATTLE_I, "battle_map_01_n_i" );
		}
	}

	public void OnBtnChangeChar()
	{
		int nCharType = (int)m_nowViewHero;
		// Cycles three hero types by index, 0 to 1 to 2 and back to 0: index 2 increments to 3,
		// which wraps to 0. Every array indexed by hero type needs at least three entries.
		int nMaxType = 3;
		nCharType++;

		if( nCharType >= nMaxType )
		{
			nCharType = 0;
		}

		E_HERO_TYPE type = (E_HERO_TYPE)nCharType;
		SetViewHero( type );

		if( type == E_HERO_TYPE.BASE_GUN_MAN )
		{
			SoundFXManager.GetClass().PlayFx( 10, false );
		}
		else if( type == E_HERO_TYPE.GOLD_GUN_MAN )
		{
			SoundFXManager.GetClass().PlayFx( 11, false );
		}
		else
		{
			SoundFXManager.GetClass().PlayFx( 12, false );
		}

		m_heroSelectViewAnis[(int)type].PlaySelectAni();
	}


	
	public void SetViewHero( E_HERO_TYPE type )
	{
		m_nowViewHero = type;
		
		// Points the main camera's MoveCamera at the model of the hero on view.
		Camera.main.gameObject.GetComponent<MoveCamera>().TargetObject = m_charViews[(int)m_nowViewHero];
		
		HeroInfo info = MainGameManager.GetClass().m_playInfo.m_listHeroInfo[(int)type];

		// A bought hero becomes the selected hero and its upgrade panel moves to x 285. An
		// unbought one shows only its info panel there and leaves the selection on the previously
		// selected hero. Every other panel is parked at x 9999 instead of being deactivated.
		if( info.m_bBuy )
		{
			MainGameManager.GetClass().m_playInfo.m_nowSelectHero = type;
			
			// The loop is bounded by m_charUpgrades.Length and indexes m_charInfos with the same
			// i, so m_charInfos must be at least as long; null slots are skipped.
			for( int i = 0; i < m_charUpgrades.Length; i++ )
			{
				if( i == (int)type )
				{
					if( m_charUpgrades[i] != null )
						m_charUpgrades[i].transform.localPosition = new Vector3( 285, -32.73f, 0 );
					if( m_charInfos[i] != null )
						m_charInfos[i].transform.localPosition = new Vector3( 9999, -32.73f, 0 );
				}
				else
				{
					if( m_charInfos[i] != null )
						m_charInfos[i].transform.localPosition = new Vector3( 9999, -32.73f, 0 );
					if( m_charUpgrades[i] != null )
						m_charUpgrades[i].transform.localPosition = new Vector3( 9999, -32.73f, 0 );
				}
			}
		}
		else
		{
			for( int i = 0; i < m_charUpgrades.Length; i++ )
			{
				if( i == (int)type )
				{
					if( m_charInfos[i] != null )
						m_charInfos[i].transform.localPosition = new Vector3( 285, -32.73f, 0 );
					if( m_charUpgrades[i] != null )
						m_charUpgrades[i].transform.localPosition = new Vector3( 9999, -32.73f, 0 );
				}
				else
				{
					if( m_charInfos[i] != null )
						m_charInfos[i].transform.localPosition = new Vector3( 9999, -32.73f, 0 );
					if( m_charUpgrades[i] != null )
						m_charUpgrades[i].transform.localPosition = new Vector3( 9999, -32.73f, 0 );
				}
			}
		}
	}

	public void RunPopupSystemOk( string strText, DeleFuncVoid funcOk )
	{
		// Lobby popups sit under the centre anchor at local z -400, and the controller receives
		// the callback and text.
		GameObject objPop = Instantiate( m_objPopupSystemOk ) as GameObject;
		CtrlPopupSystemOk ctrl = objPop.GetComponent<CtrlPopupSystemOk>();
		ctrl.transform.parent = m_anchorCenter.gameObject.transform;
		ctrl.transform.localPosition = new Vector3( 0, 0, -400 );
		ctrl.transform.localScale = new Vector3( 1, 1, 1 );
		ctrl.m_funcCall = funcOk;
		ctrl.m_labelText.text = strText;
	}

	public void RunPopupSystemYesNo( string strText, DeleFuncVoid funcYes, DeleFuncVoid funcNo )
	{
		GameObject objPop = Instantiate( m_objPopupSystemYesNo ) as GameObject;
		CtrlPopupSystemYesNo ctrl = objPop.GetComponent<CtrlPopupSystemYesNo>();
		ctrl.transform.parent = m_anchorCenter.gameObject.transform;
		ctrl.transform.localPosition = new Vector3( 0, 0, -400 );
		ctrl.transform.localScale = new Vector3( 1, 1, 1 );
		ctrl.m_funcCallYes = funcYes;
		ctrl.m_funcCallNo = funcNo;
		ctrl.m_labelText.text = strText;
	}

	public void OnBtnBuyGold()
	{
		m_ctrlPopupBuyGold.GetComponent<CtrlPopupBuyGold>().SetActiveEx( true );
	}

	public void OnBtnShowScoreBoard()
	{
		MainGameManager.GetClass().ShowLeaderBoardsUI();
	}

	public void OnBtnActiveSound()
	{
		// The flag is flipped first, and SetSoundIcon then shows the new state and applies it to
		// both sound managers.
		MainGameManager.GetClass().m_playInfo.m_bPlaySound = !MainGameManager.GetClass().m_playInfo.m_bPlaySound;
		SetSoundIcon();
	}

	private void SetSoundIcon()
	{
		if( MainGameManager.GetClass().m_playInfo.m_bPlaySound )
		{
			// Only the first icon of the array is toggled.
			m_sprSoundIcons[0].gameObject.SetActive( true );
		}
		else
		{
			m_sprSoundIcons[0].gameObject.SetActive( false );
		}

		SoundFXManager.GetClass().SetEnableFx( MainGameManager.GetClass().m_playInfo.m_bPlaySound );
		SoundBGMManager.GetClass().SetEnableBGMSound( MainGameManager.GetClass().m_playInfo.m_bPlaySound );
	}

	public void OnBtnShowAchievement()
	{
		MainGameManager.GetClass().ShowAchievementsUI();
	}

	public void OnBtnTestGoldAdd()
	{
		MainGameManager.GetClass().m_playInfo.m_nGold += 10000;
	}
	
	public void OnGoTitle()
	{
		MainGameManager.GetClass().RunSceneChaneForCreateFade( E_SCENE_TYPE.TITLE, "title" );
	}

	private void SetLowQualityIcon()
	{
		if( MainGameManager.GetClass().m_playInfo.m_bLowQuality )
		{
			m_sprLowQualityIcons[0].gameObject.SetActive( true );
		}
		else
		{
			m_sprLowQualityIcons[0].gameObject.SetActive( false );
		}
	}

	public void OnBtnLowQuality()
	{
		// The icon reads m_playInfo.m_bLowQuality after the call, so it shows whatever
		// SetLowQuality stored.
		MainGameManager.GetClass().SetLowQuality( !MainGameManager.GetClass().m_playInfo.m_bLowQuality );
		SetLowQualityIcon();
	}
}
