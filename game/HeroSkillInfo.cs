/*
 * Serializable settings and cooldown state of one hero skill; HeroStatus advances the cooldown and
 * sets m_bAcitveSkill when it is ready, and the slot index ties the skill to a button.
 */
using UnityEngine;

[System.Serializable]
public class HeroSkillInfo
{
	public E_HERO_SKILL_TYPE	m_skillType;
	public int					m_nBulletCount = 1;
	public int					m_nTargetingCount;
	public float				m_fAtkPower;
	public float				m_fAtkPowerRange;
	public float				m_fBulletSpeed;
	public float				m_fBulletLifeTime;
	public float				m_fNowCoolTime;
	public float				m_fMaxCoolTime;
	public bool					m_bAcitveSkill;
	public int					m_nIngameUseBtnSlotIndex;

	public MotionData			m_motionData;
}
