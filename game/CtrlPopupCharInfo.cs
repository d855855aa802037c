/*
 * Character purchase card in the lobby that shows the cost and localized texts for one hero type.
 * On Buy it asks for confirmation and then spends the gold and unlocks the hero, or it offers the
 * gold store when gold is short.
 */
using UnityEngine;

public class CtrlPopupCharInfo : MonoBehaviour 
{

    public CButton m_btnBuy;
    public UILabel m_labelCost;

    public E_HERO_TYPE m_heroType;
    public int m_nCost = 0;
    public UILabel m_labelName;
    public UILabel m_labelDec;
    public UILabel m_labelSkill1;
    public UILabel m_labelSkill2;

	// Use this for initialization
	void Start ()
	{
	    m_btnBuy.m_btnFun = OnBtnBuyChar;
        m_labelCost.text = m_nCost.SetCountComma();

	    // Only GOLD_GUN_MAN and FUTURE_GUN_MAN get texts here; for other types the labels keep
	    // their scene text.
	    if (m_heroType == E_HERO_TYPE.GOLD_GUN_MAN)
	    {
	        m_labelName.text = StringManager.GetClass().GetString(29);
            m_labelDec.text = StringManager.GetClass().GetString(31);
            m_labelSkill1.text = StringManager.GetClass().GetString(13);
            m_labelSkill2.text = StringManager.GetClass().GetString(16);
	    }
	    else if (m_heroType == E_HERO_TYPE.FUTURE_GUN_MAN)
	    {
	        m_labelName.text = StringManager.GetClass().GetString(30);
            m_labelDec.text = StringManager.GetClass().GetString(32);
            m_labelSkill1.text = StringManager.GetClass().GetString(13);
            m_labelSkill2.text = StringManager.GetClass().GetString(17);
	    }
	}

    void Update()
    {
        
    }

    public void OnBtnBuyChar()
    {
        // Equal gold is enough: with a cost of 5,000 and 5,000 gold the confirmation opens, and
        // buying leaves 0.
        if (m_nCost <= MainGameManager.GetClass().m_playInfo.m_nGold)
        {
            LobbyUIManager.GetClass().RunPopupSystemYesNo(m_nCost.SetCountComma() + " " + StringManager.GetClass().GetString(19) + "\n\n" + StringManager.GetClass().GetString(20), RunBuy, null);
        }
        else
        {
            LobbyUIManager.GetClass().RunPopupSystemYesNo(StringManager.GetClass().GetString(18),OnBtnShowGoldStore, null);
        }
    }

    /// <summary>
    /// Reached only through the confirmation popup opened after the gold check, so it deducts
    /// without checking again and then refreshes the lobby's hero view.
    /// </summary>
    public void RunBuy()
    {
        MainGameManager.GetClass().m_playInfo.m_nGold -= m_nCost;
        MainGameManager.GetClass().m_playInfo.m_listHeroInfo[(int)m_heroType].m_bBuy = true;

        LobbyUIManager.GetClass().SetViewHero(m_heroType);
        
    }

    public void OnBtnShowGoldStore()
    {
        LobbyUIManager.GetClass().OnBtnBuyGold();
    }
}
