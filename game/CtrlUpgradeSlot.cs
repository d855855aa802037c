/*
 * Drives one row of the hero stat upgrade list, used both in the lobby and during play. Awake
 * binds the button and finds the labels and coin sprite by child name. m_heroIndex must be set
 * before SetUpgradeInfo, which reads the current and next level rows of the table for the row's
 * stat type and writes the text, the price and the MAX state. A press runs OnBtnUpgrade, which
 * charges gold only in the lobby, raises the stored level and calls SetUpgradeInfo again, so the
 * row then shows the new level.
 */
using UnityEngine;

public class CtrlUpgradeSlot : MonoBehaviour {

	public UILabel m_labelSlotName;
	public UILabel m_labelUpgradeInfo;
	public UILabel m_labelPrice;
	public CButton m_btnUpgrade;
	public UISprite m_sprCoin;
	public UILabel m_labelMax;

	/// <summary>
	/// This holds the stat type and level for the row. OnBtnUpgrade reads the level for the cost
	/// and raises it by one before redrawing.
	/// </summary>
	public HeroStatUpGradeInfo m_upgradeInfo;
	/// <summary>
	/// This is set by SetUpgradeInfo whenever no next-level row exists. OnBtnUpgrade returns at
	/// once while it is true.
	/// </summary>
	private bool	m_bMaxLv = false;
	/// <summary>
	/// This is the column read from every per-hero array in the tables. SetUpgradeInfo copies it
	/// once at its start, so a later change shows only on the next call.
	/// </summary>
	public int	m_heroIndex;
	public CtrlUpgradeSlot()
	{
	}
	/// <summary>
	/// A label whose name matches none of the four keeps its inspector value. The MAX label starts
	/// hidden, so a fresh row reads as upgradeable until SetUpgradeInfo decides otherwise.
	/// </summary>
	void Awake()
	{
		m_btnUpgrade = GetComponentInChildren<CButton>();
		// The button calls OnBtnUpgrade through this delegate, so any press reaches this slot.
		m_btnUpgrade.m_btnFun = new DeleFuncBtn(OnBtnUpgrade);

		UILabel[] labels = GetComponentsInChildren<UILabel>();
		foreach( var label in labels )
		{
			if( label.name == "Label_name")
				m_labelSlotName = label;
			else if( label.name == "info")
				m_labelUpgradeInfo = label;
			else if( label.name == "Label_price")
				m_labelPrice = label;
			else if( label.name == "Label_Max")
			{
				m_labelMax = label;
				m_labelMax.gameObject.SetActive(false);
			}
		}
		// If no child sprite is named coin, m_sprCoin keeps its inspector value, which may be
		// null. That is why every later use checks it for null.
		UISprite[] sprites = GetComponentsInChildren<UISprite>();
		foreach( var sprite in sprites )
		{
			if( sprite.name == "coin")
				m_sprCoin = sprite;
		}
	}
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Rebuilds the row for the info's stat type and level. The row for level N reads table N for
	/// the current value and table N+1 for the next value. When table N+1 returns null, the stat is
	/// at its cap, so the price and coin are hidden, MAX is shown and the button collider is turned
	/// off; below the cap they are shown and on.
	/// </summary>
	public void SetUpgradeInfo( HeroStatUpGradeInfo info )
	{
		// The hero index picks the entry of each per-hero array. For example, index 1 reads
		// m_fHeroAtkPowers[1] from both the current and the next row.
		int nHeroIndex = m_heroIndex;

		m_upgradeInfo = info;

		// Below the cap the price, coin and button show again, as a slot refilled after MAX needs.
		m_labelPrice.gameObject.SetActive(true);
		m_labelMax.gameObject.SetActive(false);
		if( m_sprCoin != null)
			m_sprCoin.gameObject.SetActive(true);
		m_btnUpgrade.GetComponent<BoxCollider>().enabled = true;

		// Each case follows one pattern. It writes the stat name and level to the slot label and
		// fetches the rows for level N and N+1. Then it writes either the capped text or the
		// current -> next text with the price.
		switch( m_upgradeInfo.m_upgradeType)
		{
		case E_HERO_STAT_UPGRADE_TYPE.BASE_ATK_POWER:
			m_labelSlotName.text = StringManager.GetClass().GetString(2) + " - LV" + m_upgradeInfo.m_nLevel.ToString();
			DTHeroBaseATKPower dt1 = GameDataManager.GetClass().GetDTHeroBaseATKPower(m_upgradeInfo.m_nLevel);
			// For example, at level 3 the text shows the level-3 value, then "->", then the
			// level-4 value.
			DTHeroBaseATKPower dt1_next = GameDataManager.GetClass().GetDTHeroBaseATKPower(m_upgradeInfo.m_nLevel + 1 );
			if( dt1_next == null)
			{
				m_bMaxLv = true;
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(3) + " : " + dt1.m_fHeroAtkPowers[ nHeroIndex].ToString();
				m_labelPrice.gameObject.SetActive(false);
				m_labelMax.gameObject.SetActive(true);
				if( m_sprCoin != null)
					m_sprCoin.gameObject.SetActive(false);
				m_btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				// The flag is reset here as well as set. When the same slot is refilled with a
				// lower level, it can be upgraded again.
				m_bMaxLv = false; 
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(3) + " : " + dt1.m_fHeroAtkPowers[ nHeroIndex].ToString() + " -> " + dt1_next.m_fHeroAtkPowers[nHeroIndex].ToString();
				// The price text is written only in the lobby. Elsewhere the label keeps its
				// earlier text, and OnBtnUpgrade charges nothing outside the lobby.
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					m_labelPrice.text = UtilityEx.SetCountComma( dt1.m_nUpgradeCost);
			}
			break;
		case E_HERO_STAT_UPGRADE_TYPE.HP:
			m_labelSlotName.text = StringManager.GetClass().GetString(4) + " - LV" + m_upgradeInfo.m_nLevel.ToString();
			DTHeroHp dt2 = GameDataManager.GetClass().GetDTHeroHp(m_upgradeInfo.m_nLevel);
			DTHeroHp dt2_next = GameDataManager.GetClass().GetDTHeroHp(m_upgradeInfo.m_nLevel + 1);	
			if( dt2_next == null)
			{
				m_bMaxLv = true;
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(4) + " : " + dt2.m_fHeroHps[nHeroIndex].ToString();
				m_labelPrice.gameObject.SetActive(false);
				m_labelMax.gameObject.SetActive(true);
				if( m_sprCoin != null)
					m_sprCoin.gameObject.SetActive(false);
				m_btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				m_bMaxLv = false;
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(4) + " : " + dt2.m_fHeroHps[nHeroIndex].ToString() + " -> " + dt2_next.m_fHeroHps[nHeroIndex].ToString();
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					m_labelPrice.text = UtilityEx.SetCountComma( dt2.m_nUpgradeCost);
			}
			break;
		case E_HERO_STAT_UPGRADE_TYPE.BASE_ATK_SPEED:
			m_labelSlotName.text = StringManager.GetClass().GetString(5) + " - LV" + m_upgradeInfo.m_nLevel.ToString();
			DTHeroBaseATKSpeed dt3 = GameDataManager.GetClass().GetDTHeroBaseATKSpeed(m_upgradeInfo.m_nLevel);
			DTHeroBaseATKSpeed dt3_next = GameDataManager.GetClass().GetDTHeroBaseATKSpeed(m_upgradeInfo.m_nLevel + 1);	
			if( dt3_next == null)
			{
				m_bMaxLv = true;
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(6) + " : " + dt3.m_fHeroAtkSpeeds[nHeroIndex].ToString();
				// Hero index 1 also shows the bullet count and hero index 2 the bullet pass value
				// from the same row. Other heroes show only the speed.
				if( nHeroIndex == 1)
					m_labelUpgradeInfo.text += "    " + StringManager.GetClass().GetString(7) + " : " + dt3.m_nHeroBulletCount[nHeroIndex].ToString();
				else if ( nHeroIndex  == 2)
					m_labelUpgradeInfo.text += "    " + StringManager.GetClass().GetString(8) + " : " + dt3.m_nHeroBulletPass[nHeroIndex].ToString();
				m_labelPrice.gameObject.SetActive(false);
				m_labelMax.gameObject.SetActive(true);
				if( m_sprCoin != null)
					m_sprCoin.gameObject.SetActive(false);
				m_btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{	
				m_bMaxLv = false; 
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(6) + " : " + dt3.m_fHeroAtkSpeeds[nHeroIndex].ToString() + " -> " + dt3_next.m_fHeroAtkSpeeds[nHeroIndex].ToString();
				// These are the same extra values as in the capped branch, now shown as current ->
				// next.
				if( nHeroIndex == 1)
					m_labelUpgradeInfo.text += "    " + StringManager.GetClass().GetString(7) +  " : " + dt3.m_nHeroBulletCount[nHeroIndex].ToString() + " -> " + dt3_next.m_nHeroBulletCount[nHeroIndex].ToString();
				else if ( nHeroIndex  == 2)
					m_labelUpgradeInfo.text += "    " + StringManager.GetClass().GetString(8) + " : " + dt3.m_nHeroBulletPass[nHeroIndex].ToString() + " -> " + dt3_next.m_nHeroBulletPass[nHeroIndex].ToString();
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					m_labelPrice.text = UtilityEx.SetCountComma( dt3.m_nUpgradeCost);
			}
			break;

		case E_HERO_STAT_UPGRADE_TYPE.CRITICAL_RATE:
			m_labelSlotName.text = StringManager.GetClass().GetString(9) + " - LV" + m_upgradeInfo.m_nLevel.ToString();
			DTHeroCriticalRate dt4 = GameDataManager.GetClass().GetDTHeroCriticalRate(m_upgradeInfo.m_nLevel);
			DTHeroCriticalRate dt4_next = GameDataManager.GetClass().GetDTHeroCriticalRate(m_upgradeInfo.m_nLevel + 1);
			if( dt4_next == null)
			{
				m_bMaxLv = true;
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(10) + " : " + dt4.m_fHeroCrRates[nHeroIndex].ToString();
				m_labelPrice.gameObject.SetActive(false);
				m_labelMax.gameObject.SetActive(true);
				if( m_sprCoin != null)
					m_sprCoin.gameObject.SetActive(false);
				m_btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				m_bMaxLv = false; 
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(10) + " : " + dt4.m_fHeroCrRates[nHeroIndex].ToString()  + " -> " + dt4_next.m_fHeroCrRates[nHeroIndex].ToString() ;
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					m_labelPrice.text = UtilityEx.SetCountComma( dt4.m_nUpgradeCost);
			}
			break;

		case E_HERO_STAT_UPGRADE_TYPE.MOVE_SPEED:
			m_labelSlotName.text = StringManager.GetClass().GetString(11) + " - LV" + m_upgradeInfo.m_nLevel.ToString();
			DTHeroMoveSpeed dt5 = GameDataManager.GetClass().GetDTHeroMoveSpeed(m_upgradeInfo.m_nLevel);
			DTHeroMoveSpeed dt5_next = GameDataManager.GetClass().GetDTHeroMoveSpeed(m_upgradeInfo.m_nLevel + 1);	
			if( dt5_next == null)
			{
				m_bMaxLv = true;
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(11) + " : " +dt5.m_fHeroMoveSpeeds[nHeroIndex].ToString();
				m_labelPrice.gameObject.SetActive(false);
				m_labelMax.gameObject.SetActive(true);
				if( m_sprCoin != null)
					m_sprCoin.gameObject.SetActive(false);
				m_btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				m_bMaxLv = false; 
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(11) + " : " + dt5.m_fHeroMoveSpeeds[nHeroIndex].ToString() + " -> " + dt5_next.m_fHeroMoveSpeeds[nHeroIndex].ToString();
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					m_labelPrice.text = UtilityEx.SetCountComma( dt5.m_nUpgradeCost);
			}
			break;

		case E_HERO_STAT_UPGRADE_TYPE.ROLL_SPEED:
			m_labelSlotName.text = StringManager.GetClass().GetString(12) + " - LV" + m_upgradeInfo.m_nLevel.ToString();
			DTHeroRollSpeed dt6 = GameDataManager.GetClass().GetDTHeroRollSpeed(m_upgradeInfo.m_nLevel);
			DTHeroRollSpeed dt6_next = GameDataManager.GetClass().GetDTHeroRollSpeed(m_upgradeInfo.m_nLevel + 1);
			if( dt6_next == null)
			{
				m_bMaxLv = true;
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(12) + " : " + dt6.m_fHeroRollSpeeds[nHeroIndex].ToString();
				m_labelPrice.gameObject.SetActive(false);
				m_labelMax.gameObject.SetActive(true);
				if( m_sprCoin != null)
					m_sprCoin.gameObject.SetActive(false);
				m_btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				m_bMaxLv = false; 
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(12)+" : " + dt6.m_fHeroRollSpeeds[nHeroIndex].ToString() + " -> " + dt6_next.m_fHeroRollSpeeds[nHeroIndex].ToString();
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					m_labelPrice.text = UtilityEx.SetCountComma( dt6.m_nUpgradeCost);
			}
			break;

		case E_HERO_STAT_UPGRADE_TYPE.STUN_PUNCH:
			m_labelSlotName.text = StringManager.GetClass().GetString(13) + " - LV" + m_upgradeInfo.m_nLevel.ToString();
			DTHeroStunPunch	dt7 = GameDataManager.GetClass().GetDTHeroStunPunch(m_upgradeInfo.m_nLevel);
			DTHeroStunPunch dt7_next = GameDataManager.GetClass().GetDTHeroStunPunch(m_upgradeInfo.m_nLevel + 1);
			if( dt7_next == null)
			{
				m_bMaxLv = true;
				// This line shows two values. The first is the per-hero value. The second is a
				// cooldown that is a single field of the row, so it is the same for every hero,
				// and a suffix string follows it.
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(3) +" : " + dt7.m_fHeroAtkPowers[nHeroIndex].ToString() + "   " + StringManager.GetClass().GetString(14) + " : " +  dt7.m_fCoolTime.ToString() + " " + StringManager.GetClass().GetString(15);
				m_labelPrice.gameObject.SetActive(false);
				m_labelMax.gameObject.SetActive(true);
				if( m_sprCoin != null)
					m_sprCoin.gameObject.SetActive(false);
				m_btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				m_bMaxLv = false; 
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(3) +" : "  + dt7.m_fHeroAtkPowers[nHeroIndex].ToString() + " -> " + dt7_next.m_fHeroAtkPowers[nHeroIndex].ToString() + "   " + StringManager.GetClass().GetString(14) + " : " + dt7.m_fCoolTime.ToString() + " " + StringManager.GetClass().GetString(15) +  " -> " + dt7_next.m_fCoolTime.ToString() + " " + StringManager.GetClass().GetString(15);
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					m_labelPrice.text = UtilityEx.SetCountComma( dt7.m_nUpgradeCost);
			}
			break;
		case E_HERO_STAT_UPGRADE_TYPE.POWER_CANNON:
			m_labelSlotName.text = StringManager.GetClass().GetString(16) + " - LV" + m_upgradeInfo.m_nLevel.ToString();
			// The power cannon row is laid out like the stun punch row: a per-hero value plus one
			// shared cooldown.
			DTHeroPowerCannon dt8 = GameDataManager.GetClass().GetDTHeroPowerCannon(m_upgradeInfo.m_nLevel);
			DTHeroPowerCannon dt8_next = GameDataManager.GetClass().GetDTHeroPowerCannon(m_upgradeInfo.m_nLevel + 1);
			if( dt8_next == null)
			{
				m_bMaxLv = true;
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(3) + " : " + dt8.m_fHeroAtkPowers[nHeroIndex].ToString() + "   " + StringManager.GetClass().GetString(14) + " : " +  dt8.m_fCoolTime.ToString() + " " + StringManager.GetClass().GetString(15);
				m_labelPrice.gameObject.SetActive(false);
				m_labelMax.gameObject.SetActive(true);
				if( m_sprCoin != null)
					m_sprCoin.gameObject.SetActive(false);
				m_btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				m_bMaxLv = false; 
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(3) + " : " + dt8.m_fHeroAtkPowers[nHeroIndex].ToString() + " -> " + dt8_next.m_fHeroAtkPowers[nHeroIndex].ToString() + "   " + StringManager.GetClass().GetString(14) + " : " + dt8.m_fCoolTime.ToString() + " " + StringManager.GetClass().GetString(15) +  " -> " + dt8_next.m_fCoolTime.ToString() + " " + StringManager.GetClass().GetString(15);
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					m_labelPrice.text = UtilityEx.SetCountComma( dt8.m_nUpgradeCost);
			}
			break;
		case E_HERO_STAT_UPGRADE_TYPE.LIGHTNING_CYCLE:
			m_labelSlotName.text = StringManager.GetClass().GetString(17) + " - LV" + m_upgradeInfo.m_nLevel.ToString();
			DTHeroLightningCycle dt9 = GameDataManager.GetClass().GetDTHeroLightningCycle(m_upgradeInfo.m_nLevel);
			DTHeroLightningCycle dt9_next = GameDataManager.GetClass().GetDTHeroLightningCycle(m_upgradeInfo.m_nLevel + 1);
			if( dt9_next == null)
			{
				m_bMaxLv = true;
				// Here both values are single fields of the row. The text does not depend on the
				// hero index.
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(3) + " : " + dt9.m_fHeroAtkPower.ToString() + "   " +  StringManager.GetClass().GetString(14) + " : "+  dt9.m_fCoolTime.ToString()  +  " " + StringManager.GetClass().GetString(15);
				m_labelPrice.gameObject.SetActive(false);
				m_labelMax.gameObject.SetActive(true);
				if( m_sprCoin != null)
					m_sprCoin.gameObject.SetActive(false);
				m_btnUpgrade.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				m_bMaxLv = false; 
				m_labelUpgradeInfo.text = StringManager.GetClass().GetString(3) + " : " + dt9.m_fHeroAtkPower.ToString() + " -> " + dt9_next.m_fHeroAtkPower.ToString() + "   " + StringManager.GetClass().GetString(14) + " : " + dt9.m_fCoolTime.ToString() + " " + StringManager.GetClass().GetString(15) +  " -> "  + dt9_next.m_fCoolTime.ToString() + " " + StringManager.GetClass().GetString(15);
				if( MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
					m_labelPrice.text = UtilityEx.SetCountComma( dt9.m_nUpgradeCost);
			}
			break;
		}
	}


	/// <summary>
	/// This applies one level. The cost comes from the current level's row, the same figure shown
	/// as the price, and the branch taken depends on the scene and the gold.
	/// </summary>
	public void OnBtnUpgrade()
	{
		// A capped slot also has its collider turned off. This check covers any call that does not
		// come through the button.
		if( m_bMaxLv)
			return;

		int nUpgradeCost = 0;
		switch( m_upgradeInfo.m_upgradeType)
		{
		case E_HERO_STAT_UPGRADE_TYPE.BASE_ATK_POWER:
			DTHeroBaseATKPower dt1 = GameDataManager.GetClass().GetDTHeroBaseATKPower(m_upgradeInfo.m_nLevel);
			nUpgradeCost = dt1.m_nUpgradeCost;
			break;
		case E_HERO_STAT_UPGRADE_TYPE.HP:
			DTHeroHp dt2 = GameDataManager.GetClass().GetDTHeroHp(m_upgradeInfo.m_nLevel);
			nUpgradeCost = dt2.m_nUpgradeCost;
			break;
		case E_HERO_STAT_UPGRADE_TYPE.BASE_ATK_SPEED:
			DTHeroBaseATKSpeed dt3 = GameDataManager.GetClass().GetDTHeroBaseATKSpeed(m_upgradeInfo.m_nLevel);
			nUpgradeCost = dt3.m_nUpgradeCost;
			break;
			
		case E_HERO_STAT_UPGRADE_TYPE.CRITICAL_RATE:
			DTHeroCriticalRate dt4 = GameDataManager.GetClass().GetDTHeroCriticalRate(m_upgradeInfo.m_nLevel);
			nUpgradeCost = dt4.m_nUpgradeCost;
			break;
			
		case E_HERO_STAT_UPGRADE_TYPE.MOVE_SPEED:
			DTHeroMoveSpeed dt5 = GameDataManager.GetClass().GetDTHeroMoveSpeed(m_upgradeInfo.m_nLevel);
			nUpgradeCost = dt5.m_nUpgradeCost;
			break;
			
		case E_HERO_STAT_UPGRADE_TYPE.ROLL_SPEED:
			DTHeroRollSpeed dt6 = GameDataManager.GetClass().GetDTHeroRollSpeed(m_upgradeInfo.m_nLevel);
			nUpgradeCost = dt6.m_nUpgradeCost;
			break;
			
		case E_HERO_STAT_UPGRADE_TYPE.STUN_PUNCH:
			DTHeroStunPunch dt7 = GameDataManager.GetClass().GetDTHeroStunPunch(m_upgradeInfo.m_nLevel);
			nUpgradeCost = dt7.m_nUpgradeCost;
			break;
		case E_HERO_STAT_UPGRADE_TYPE.POWER_CANNON:
			DTHeroPowerCannon dt8 = GameDataManager.GetClass().GetDTHeroPowerCannon(m_upgradeInfo.m_nLevel);
			nUpgradeCost = dt8.m_nUpgradeCost;
			break;
		case E_HERO_STAT_UPGRADE_TYPE.LIGHTNING_CYCLE:
			DTHeroLightningCycle dt9 = GameDataManager.GetClass().GetDTHeroLightningCycle(m_upgradeInfo.m_nLevel);
			nUpgradeCost = dt9.m_nUpgradeCost;
			break;
		}

		// For example, in the lobby with 500 gold and a cost of 300, gold drops to 200, the level
		// goes from 3 to 4 and the row redraws as 4 -> 5. With 200 gold, the last branch opens the
		// gold prompt instead.
		if( MainGameManager.GetClass().m_playInfo.m_nGold >= nUpgradeCost && MainGameManager.GetClass().m_nowSceneType == E_SCENE_TYPE.LOBBY)
		{
			MainGameManager.GetClass().m_playInfo.m_nGold -= nUpgradeCost;
			m_upgradeInfo.m_nLevel++;
			SetUpgradeInfo(m_upgradeInfo);
		}
		else if( MainGameManager.GetClass().m_nowSceneType != E_SCENE_TYPE.LOBBY)
		{
			// Outside the lobby, gold is neither checked nor spent. The level rises, the row
			// redraws, the hero's stats are set again and the in-game upgrade popup closes.
			m_upgradeInfo.m_nLevel++;
			SetUpgradeInfo(m_upgradeInfo);
			HeroController.GetClass().SetHeroStat();
			InGameUIManager.GetClass().ShowHeroUpgradePopup(false);
		}
		else
		{
			// Only in the lobby with too little gold does this run. Gold and level stay unchanged,
			// the yes button leads to OnBtnShowGoldStore and no callback is given for no.
			LobbyUIManager.GetClass().RunPopupSystemYesNo( StringManager.GetClass().GetString(18), new DeleFuncVoid(OnBtnShowGoldStore), null);
		}
	}

	/// <summary>
	/// This is the yes callback of the not-enough-gold prompt. It hands off to the lobby's gold
	/// purchase.
	/// </summary>
	public void OnBtnShowGoldStore()
	{
		LobbyUIManager.GetClass().OnBtnBuyGold();
	}
	
}
