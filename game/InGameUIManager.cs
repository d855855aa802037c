/*
 * Drives the battle HUD: setters take HP, MP, boss HP, kills, waves, gold and skill cooldowns, and
 * the class opens the pause, boss-appearance, win/lose, result and hero-upgrade popups under the
 * UI camera. Shared state is read from singletons reached through GetClass: the hero's status,
 * MainGameManager's mode and pause flags, InGameManager's gold and play time, and AreaManager's
 * current wave controller. CreatePopupResult reads the outcome that CreatePopUpWinLose stored in
 * m_bWin, so the win/lose popup must come first for a win to earn its bonus. GiveGiftInfo later
 * raises the gold shown on an already open result popup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle HUD controller. Every popup it opens except the system OK popup goes into
/// m_objPopUpList, and a non-empty list is what blocks Escape from opening another pause popup.
/// </summary>
public class InGameUIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake without a check, so GetClass returns null before Awake runs, and the last
    /// instance to wake if more than one exists.
    /// </summary>
    private static InGameUIManager		s_instance;
    public UISlider 					m_sliderHp;
    public UISlider 					m_sliderMp;
    public UISlider 					m_sliderBossHp;
    public CButton 						m_btnPause;
	public Camera						m_uiCamera;
	public Object 						m_objUIBossAppare;
	public Object 						m_objPopupSystemOk;
	public UIAnchor						m_uiAnchorCenter;

	public UILabel 						m_labelKillCount;
	public UILabel 						m_labelWaveCount;
	public UILabel 						m_labelGold;
	public UILabel 						m_labelHp;
	public UILabel 						m_labelBossHp;

	public UISprite 					m_sprSkill_1_CoolTime;
	public UISprite 					m_sprSkill_2_CoolTime;
	public GameObject 					m_uiCoinTarget;

	public bool							m_bWin;

	public List<GameObject> 			m_objPopUpList = new List<GameObject>();
	public CtrlPopupResult 				m_ctrlPopupResult;
	public UISprite[] 					m_sprStars;
	public UISprite 					m_sprBossIcon;

	public GameObject[]					m_heroUpgradePopups;
    
    public static InGameUIManager GetClass()
    {
        return s_instance;
    }
    
    // Use this for initialization
	void Awake()
	{
		// Loaded at runtime, replacing any prefab assigned in the Inspector; RunPopupSystemOk
		// instantiates it.
		m_objPopupSystemOk = Resources.Load("UI/Prefabs/CtrlPopupSystemOk");

        s_instance = this;
        
        m_btnPause.m_btnFun = new DeleFuncBtn( CreatePopupPause );

		// Found among the HP slider's children, replacing any Inspector value; SetSliderHp writes
		// the HP text into it.
		m_labelHp = m_sliderHp.GetComponentInChildren<UILabel>();

		SetGold(0);
	}
	
	// Use this for initialization
	void Start ()
    {

    }
    
    // Update is called once per frame
    void Update ()
    {   
		// The hero controller is queried every frame, so a hero must exist for as long as this HUD
		// is active.
		if( HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.DIE && Input.GetKeyDown(KeyCode.Escape) && m_objPopUpList.Count == 0)
		{
			CreatePopupPause();
		}

		if( HeroController.GetClass().m_nowState == E_HERO_ACTION_STATE.DIE && 
		    !MainGameManager.GetClass().m_bSelectInfinityMode )
		{
			// Once the hero is dead in stage mode, the first star is forced off every frame,
			// overriding the one star that SetSliderHp always keeps on.
			m_sprStars[0].gameObject.SetActive( false );
		}
    }
    
    /// <summary>
    /// The slider takes the caller's fValue, but the label and stars read current and max HP
    /// straight from the hero status. Stars change only outside endless mode: 30 of 100 HP gives
    /// rate 0.3 and one star, 60 gives 0.6 and two, 80 gives three.
    /// </summary>
    public void SetSliderHp( float fValue )
    {
		string strHp = "HP " + ( (int)HeroController.GetClass().m_heroStatus.m_fNowHp ).ToString();
		strHp += " / " + ( (int)HeroController.GetClass().m_heroStatus.m_fMaxHp ).ToString();

		m_labelHp.text = strHp;

		m_sliderHp.sliderValue = fValue;

		if( !MainGameManager.GetClass().m_bSelectInfinityMode )
		{
			float fRate = HeroController.GetClass().m_heroStatus.m_fNowHp / HeroController.GetClass().m_heroStatus.m_fMaxHp;

			if( fRate <= 0.4f )
			{
				m_sprStars[0].gameObject.SetActive( true );
				m_sprStars[1].gameObject.SetActive( false );
				m_sprStars[2].gameObject.SetActive( false );
			}
			else if( fRate <= 0.75f )
			{
				m_sprStars[0].gameObject.SetActive( true );
				m_sprStars[1].gameObject.SetActive( true );
				m_sprStars[2].gameObject.SetActive( false );
			}
			else
			{
				m_sprStars[0].gameObject.SetActive( true );
				m_sprStars[1].gameObject.SetActive( true );
				m_sprStars[2].gameObject.SetActive( true );
			}
		}
    }
    
    public void SetSliderMp( float fValue )
    {
        m_sliderMp.sliderValue = fValue;
    }
    
    public void CreatePopupPause()
    {
        GameObject obj = Instantiate( Resources.Load( "UI/Prefabs/CtrlPopUpPause" ) ) as GameObject;
        // Parenting under the UI camera and then resetting local position and scale puts the popup
        // at the camera's origin at z -40, whatever transform the prefab carried.
        obj.transform.parent = m_uiCamera.gameObject.transform;
        obj.transform.localPosition = new Vector3( 0, 0, -40 );
        obj.transform.localScale = new Vector3(1,1,1);
        
        m_objPopUpList.Add(obj);
    }

	public void CreatePopupBossAppare()
	{
		GameObject obj = Instantiate( Resources.Load( "UI/Prefabs/CtrlPopUpBossAppare" ) ) as GameObject;
		obj.transform.parent = m_uiCamera.gameObject.transform;
		obj.transform.localPosition = new Vector3( 0, 0, -40 );
		obj.transform.localScale = new Vector3(1,1,1);

		m_objPopUpList.Add(obj);
	}

	public void CreatePopUpWinLose( object value )
	{
		// The argument arrives as object and is unboxed here; anything other than a boxed bool
		// throws InvalidCastException.
		bool bWin = (bool)value;
		m_bWin = bWin;

		// Play is marked as ended on InGameManager before the popup is shown.
		InGameManager.GetClass().m_bEndPlay = true;

		GameObject obj = Instantiate( Resources.Load( "UI/Prefabs/CtrlPopUpWinLose" ) ) as GameObject;
		obj.transform.parent = m_uiCamera.gameObject.transform;
		obj.transform.localPosition = new Vector3( 0, 0, -40 );
		obj.transform.localScale = new Vector3(1,1,1);
		
		obj.GetComponent<CtrlPopUpWinLose>().RunShow( bWin );

		m_objPopUpList.Add(obj);
    }

	public void CreatePopupResult()
	{
		GameObject obj = null;
		if( MainGameManager.GetClass().m_bSelectInfinityMode )
		{
			obj = Instantiate( Resources.Load( "UI/Prefabs/CtrlPopupResultInfinity" ) ) as GameObject;
		}
		else
		{
			obj = Instantiate( Resources.Load( "UI/Prefabs/CtrlPopupResultStage" ) ) as GameObject;
		}
		obj.transform.parent = m_uiCamera.gameObject.transform;
		obj.transform.localPosition = new Vector3( 0, 0, -40 );
		obj.transform.localScale = new Vector3(1,1,1);

		// Worked example: 30 kills give 300. With 12 waves and a win, fBonus is 1 + 2 = 3, so the
		// bonus becomes (int)(300 * 3 * 1.5) = 1350. With 5 waves and a loss, fBonus is 0 and the
		// bonus stays 300.
		int nBonusMoney = AreaManager.GetClass().GetNowMonsterWaveController().m_nNowKillCount * 10;
		// Both operands are ints, so the division truncates before the float conversion: 19 waves
		// give 1, and 9 give 0.
		float fBonus = AreaManager.GetClass().GetNowMonsterWaveController().m_nNowWaveCount/10;

		if( m_bWin )
			fBonus += 2f;

		if( fBonus >= 1 )
		{
			nBonusMoney = (int)(nBonusMoney * fBonus * 1.5f);
		}

		obj.GetComponent<CtrlPopupResult>().RunCounting( InGameManager.GetClass().m_fNowGetGold,
		AreaManager.GetClass().GetNowMonsterWaveController().m_nNowKillCount,
		(int)InGameManager.GetClass().m_fPlayTime,
		nBonusMoney );

		m_objPopUpList.Add(obj);
	}

	/// <summary>
	/// List.Remove drops the first matching entry and does nothing if obj is not in the list.
	/// </summary>
	public void RemovePopupObj(GameObject obj)
	{
		m_objPopUpList.Remove(obj);
	}

	public bool CheckRunPopup()
	{
		if( m_objPopUpList.Count == 0 )
			return false;
		return true;
	}

	public void SetKillCount( int nCount )
	{
		m_labelKillCount.text = nCount.ToString();
	}

	public void SetWaveCount( int nCount )
	{
		int nStage = MainGameManager.GetClass().m_nNowSelectStageIndex;
		if( !MainGameManager.GetClass().m_bSelectInfinityMode )
		{
			// In stage mode the count is capped at the stage's wave total, so a total of 10 with
			// nCount 12 shows "10/10". Endless mode shows the raw count.
			if( nCount >= GameDataManager.GetClass().GetDTStageModeWaveCount( nStage ) )
				nCount = GameDataManager.GetClass().GetDTStageModeWaveCount( nStage );

			m_labelWaveCount.text = nCount.ToString() + "/" + GameDataManager.GetClass().GetDTStageModeWaveCount( nStage ).ToString();
		}
		else
		{
			m_labelWaveCount.text = nCount.ToString();
		}
	}

	public void SetGold( int nGold )
	{
		m_labelGold.text = nGold.ToString();
	}

	public void SetSkill1CoolTimeStep( float fStep )
	{
		m_sprSkill_1_CoolTime.fillAmount = fStep;
	}

	public void SetSkill2CoolTimeStep( float fStep )
	{
		m_sprSkill_2_CoolTime.fillAmount = fStep;
	}

	public void GiveGiftInfo()
	{
		CtrlPopupResult ctrlPopupResult = null;

		// Takes the first registered popup that carries a CtrlPopupResult; when none is found, the
		// whole method does nothing.
		foreach( GameObject eachObj in m_objPopUpList )
		{
			ctrlPopupResult = eachObj.GetComponent<CtrlPopupResult>();
			if( ctrlPopupResult != null )
				break;
		}

		if( ctrlPopupResult != null )
		{
			int nBonusMoney = InGameManager.GetClass().m_fNowGetGold;
			// Half of the current gold, truncated, is the bonus reported, and the gold total grows
			// by that same half, also truncated. For example, 101 gold gives a bonus of 50 and a
			// new total of 151.
			if( MainGameManager.GetClass().m_playInfo.m_nowSelectHero == E_HERO_TYPE.GOLD_GUN_MAN )
			{
				nBonusMoney = (int)(InGameManager.GetClass().m_fNowGetGold * 0.5f);
				InGameManager.GetClass().m_fNowGetGold = (int)(InGameManager.GetClass().m_fNowGetGold + ( InGameManager.GetClass().m_fNowGetGold * 0.5f ));
			}
			else
			{
				nBonusMoney = (int)(InGameManager.GetClass().m_fNowGetGold * 0.5f);
				InGameManager.GetClass().m_fNowGetGold = (int)(InGameManager.GetClass().m_fNowGetGold + ( InGameManager.GetClass().m_fNowGetGold * 0.5f ));
			}

			// Counting restarts with the raised gold. The fourth argument reuses the popup's own
			// m_nScore instead of recomputing the kill and wave bonus.
			ctrlPopupResult.RunCounting( InGameManager.GetClass().m_fNowGetGold,
			                            AreaManager.GetClass().GetNowMonsterWaveController().m_nNowKillCount,
			                            (int)InGameManager.GetClass().m_fPlayTime,
			                            ctrlPopupResult.m_nScore );

			// The message is the comma-formatted bonus followed by localized string 22.
			string strText = UtilityEx.SetCountComma( nBonusMoney ) + " " + StringManager.GetClass().GetString( 22 );
			RunPopupSystemOk( strText, null );
		}
	}

	public void RunPopupSystemOk( string strText, DeleFuncVoid funcOk )
	{
		// Built from the prefab loaded in Awake, parented under the centre anchor at local z -300,
		// and given the callback and text.
		GameObject objPop = Instantiate( m_objPopupSystemOk ) as GameObject;
		CtrlPopupSystemOk ctrl = objPop.GetComponent<CtrlPopupSystemOk>();
		ctrl.transform.parent = m_uiAnchorCenter.gameObject.transform;
		ctrl.transform.localPosition = new Vector3( 0, 0, -300 );
		ctrl.transform.localScale = new Vector3( 1, 1, 1 );
		ctrl.m_funcCall = funcOk;
		ctrl.m_labelText.text = strText;
	}

	public void ShowBossHpGauage( bool bValue, int nBossIndex )
	{
		// Hiding only deactivates the slider; the icon sprite is left as it was.
		m_sliderBossHp.gameObject.SetActive( bValue );

		if( bValue )
		{
			// Indices 20 to 27 each select a fixed icon sprite; any other index keeps whatever
			// sprite was set before.
			if( nBossIndex == 20 )
			{
				m_sprBossIcon.spriteName = "boss_7";
			}
			else if( nBossIndex == 21 )
			{
				m_sprBossIcon.spriteName = "boss_1";
			}
			else if( nBossIndex == 22 )
			{
				m_sprBossIcon.spriteName = "boss_2";
			}
			else if( nBossIndex == 23 )
			{
				m_sprBossIcon.spriteName = "boss_8";
			}
			else if( nBossIndex == 24 )
			{
				m_sprBossIcon.spriteName = "boss_6";
			}
			else if( nBossIndex == 25 )
			{
				m_sprBossIcon.spriteName = "boss_5";
			}
			else if( nBossIndex == 26 )
			{
				m_sprBossIcon.spriteName = "boss_4";
			}
			else if( nBossIndex == 27 )
			{
				m_sprBossIcon.spriteName = "boss_3";
			}
		}
		else
		{

		}
	}

	public void SetBossHpGauage( float fNowHp, float fMaxHp )
	{
		float fValue = fNowHp / fMaxHp;
		
		// Only the bar is clamped to 0..1, while the label keeps the raw values truncated. So 1200
		// of 1000 HP shows a full bar and "BOSS HP 1200 / 1000".
		if( fValue <= 0 )
		{
			fValue = 0;
		}
		else if( fValue >= 1 )
		{
			fValue = 1;
		}
		
		m_sliderBossHp.sliderValue = fValue;
		m_labelBossHp.text = "BOSS HP " + ( (int)fNowHp ).ToString() + " / " + ( (int)fMaxHp ).ToString();
	}

	public void ShowHeroUpgradePopup( bool bView )
	{
		// Returns at once when no upgrade panels are assigned.
		if( m_heroUpgradePopups == null )
			return;

		// The panel is picked by the endless-mode info's selected hero cast to an index, so the
		// array needs an entry for each hero type.
		m_heroUpgradePopups[(int)MainGameManager.GetClass().m_playerInfinityInfo.m_nowSelectHero].SetActive( bView );
		
		// Showing the panel registers it as a popup and sets MainGameManager's pause flag; hiding
		// it removes it from the list and clears the flag.
		if( bView )
		{
			m_objPopUpList.Add( m_heroUpgradePopups[(int)MainGameManager.GetClass().m_playerInfinityInfo.m_nowSelectHero] );
			MainGameManager.GetClass().m_bPause = true;
		}
		else
		{
			RemovePopupObj( m_heroUpgradePopups[(int)MainGameManager.GetClass().m_playerInfinityInfo.m_nowSelectHero] );
			MainGameManager.GetClass().m_bPause = false;
		}
	}
}
