/*
 * Holds per-monster stats and a list of skills whose cooldowns tick each frame. A skill becomes
 * usable once its cooldown fills.
 */
using UnityEngine;

[System.Serializable]
public class MonsterSkillInfo
{
    public E_MOB_SKILL_TYPE m_skillType;
    public int m_nBulletCount = 1;
    public float m_fActiveAtkRange;
    public float m_fAtkPower;
    public float m_fAtkPowerRange;
    public float m_fMoveSpeedRate;
    public float m_fMovingTime;
    public float m_fDelayTime;
    public float m_fBulletSpeed;
    public float m_fBulletLifeTime;
    public bool m_bBulletHoming;
    public float m_fBulletHomingSpeed;
    public float m_fRecoveryHpRate;
    public float m_fRecoveryHpRange;
    public float m_fNowCoolTime;
    public float m_fMaxCoolTime;
    public bool m_bAcitveSkill;
    public float m_fActiveStunRate;
    public float m_fStunTime;
    public float m_fDragTime;

    public MotionData m_motionData;
}

public class MonsterStatus : MonoBehaviour 
{  
	public int m_nMonsterIndex;
	public float m_fNowHp;
	public float m_fMaxHp;

    public float m_fNowMoveSpeed;

    public float m_fCriticalRate = 0.0f;
    public int m_nDropGold;
    public float m_fDropGoldRate;

    public MonsterSkillInfo [] m_skillInfos;

    void Update()
    {
        // Only inactive skills gain time. When m_fNowCoolTime reaches m_fMaxCoolTime, the skill is
        // flagged active and the timer resets. For example, a 3-second maximum at 60 frames per
        // second turns active after about 180 frames. This class never clears the flag, so the
        // next cooldown starts only after other code sets m_bAcitveSkill back to false.
        foreach (MonsterSkillInfo skillInfo in m_skillInfos)
        {
            if(skillInfo.m_bAcitveSkill == false)
            {
                skillInfo.m_fNowCoolTime += Time.deltaTime;

                if(skillInfo.m_fNowCoolTime >= skillInfo.m_fMaxCoolTime)
                {
                    skillInfo.m_bAcitveSkill = true;
                    skillInfo.m_fNowCoolTime = 0.0f;
                }
            }
        }
    }
}
