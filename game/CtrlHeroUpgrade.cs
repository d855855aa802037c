/*
 * Fills one hero panel's upgrade slots and name label from the hero data held by MainGameManager.
 * It uses the infinity-mode record when that mode is selected and the regular play record
 * otherwise, indexing the hero list by the hero type's integer value.
 */
using UnityEngine;

public class CtrlHeroUpgrade : MonoBehaviour 
{
	public CtrlUpgradeSlot[] m_upgradeSlots;
	public E_HERO_TYPE m_heroType;
	public UILabel m_labelName;

	void Start()
	{
        SetHeroStatInfo();

        // String table entry 28 names ARCHER and 29 names GOLD_GUN_MAN; every other type falls
        // through to 30.
        if (m_heroType == E_HERO_TYPE.ARCHER)
            m_labelName.text = StringManager.GetClass().GetString(28);
        else if (m_heroType == E_HERO_TYPE.GOLD_GUN_MAN)
            m_labelName.text = StringManager.GetClass().GetString(29);
        else
            m_labelName.text = StringManager.GetClass().GetString(30);
    }
	
	void Update() 
	{
	    
	}

    public void SetHeroStatInfo()
    {
        if (MainGameManager.GetClass().m_bSelectInfinityMode == true)
        {
            HeroInfo heroInfo = MainGameManager.GetClass().m_playerInfinityInfo.m_listHeroInfo[(int)m_heroType];
            // Eight stat entries are read, so both m_upgradeSlots and m_heroStatUpGradeInfos need
            // at least eight elements. A null entry leaves its slot as it was.
            for (int i = 0; i < 8; i++)
            {
                if(heroInfo.m_heroStatUpGradeInfos[i] != null)
                {
                    m_upgradeSlots[i].m_heroIndex = (int)m_heroType;
                    m_upgradeSlots[i].SetUpgradeInfo(heroInfo.m_heroStatUpGradeInfos[i]);
                }   
            }
        }
        else
        {
            HeroInfo heroInfo = MainGameManager.GetClass().m_playInfo.m_listHeroInfo[(int)m_heroType];
            for (int i = 0; i < 8; i++)
            {
                if (heroInfo.m_heroStatUpGradeInfos[i] != null)
                {
                    m_upgradeSlots[i].m_heroIndex = (int)m_heroType;
                    m_upgradeSlots[i].SetUpgradeInfo(heroInfo.m_heroStatUpGradeInfos[i]);
                }
            }
        }
    }
}
