/*
 * Holds the hero's stats and skills. The lookups return the first skill of a type, or the first of
 * the three base attack types, and null when none matches. Each unpaused frame, every skill not
 * ready gains cooldown time; it turns ready and resets on reaching its maximum, and the remaining
 * fraction goes to the button of its slot.
 */
using UnityEngine;

public class HeroStatus : MonoBehaviour
{
	public E_HERO_TYPE		m_heroType;
	public float			m_fNowHp;
	public float			m_fMaxHp;

	public float			m_fCriticalRate = 0.0f;
	public float			m_fMoveSpeed;
	public float			m_fRollSpeed;
	public float			m_fAtkGapTime;

	public HeroSkillInfo[]	m_skillInfos;

	public HeroSkillInfo GetSkillInfo( E_HERO_SKILL_TYPE type )
	{
		foreach ( HeroSkillInfo skillInfo in m_skillInfos )
		{
			if ( skillInfo.m_skillType == type )
			{
				return skillInfo;
			}
		}

		return null;
	}

	public HeroSkillInfo GetBaseSkillInfo()
	{
		foreach ( HeroSkillInfo skillInfo in m_skillInfos )
		{
			if ( skillInfo.m_skillType == E_HERO_SKILL_TYPE.GUN_BASE ||
			     skillInfo.m_skillType == E_HERO_SKILL_TYPE.FIRE_BALL ||
			     skillInfo.m_skillType == E_HERO_SKILL_TYPE.LIGHTNING_GUN )
			{
				return skillInfo;
			}
		}

		return null;
	}

	void Update()
	{
		if ( MainGameManager.GetClass().m_bPause )
		{
			return;
		}

		foreach ( HeroSkillInfo skillInfo in m_skillInfos )
		{
			if ( skillInfo.m_bAcitveSkill )
			{
				continue;
			}

			skillInfo.m_fNowCoolTime += Time.deltaTime;

			float fStep = 0.0f;

			if ( skillInfo.m_fNowCoolTime >= skillInfo.m_fMaxCoolTime )
			{
				skillInfo.m_bAcitveSkill = true;
				skillInfo.m_fNowCoolTime = 0.0f;
			}
			else
			{
				// The fraction remaining, e.g. a 4 s maximum with 1 s elapsed sends 0.75; the
				// ready frame sends 0.
				fStep = 1.0f - skillInfo.m_fNowCoolTime / skillInfo.m_fMaxCoolTime;
			}

			// Any slot index other than 0 updates the second button's display.
			if ( skillInfo.m_nIngameUseBtnSlotIndex == 0 )
			{
				InGameUIManager.GetClass().SetSkill1CoolTimeStep( fStep );
			}
			else
			{
				InGameUIManager.GetClass().SetSkill2CoolTimeStep( fStep );
			}
		}
	}
}
