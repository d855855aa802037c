/*
 * Serializable row for one mob skill: its index, an E_MOB_SKILL_TYPE, and scalar settings for
 * range, attack power, movement, delay, bullets (speed, life, count, homing), HP recovery, cool
 * time, stun and drag. It holds data only, and nothing here reads or checks it.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTMobSkillInfo 
{
    public int m_nIndex;
    public E_MOB_SKILL_TYPE m_skillType;
    public float m_fActiveAtkRange;
    public float m_fAtkPower;
    public float m_fAtkPowerRange;
    public float m_fMoveSpeedRate;
    public float m_fMovingTime;
    public float m_fDelayTime;
    public float m_fBulletSpeed;
    public float m_fBulletLifeTime;
    public int m_nBulletCount;
    public bool m_bBulletHoming;
    public float m_fBulletHomingSpeed;
    public float m_fRecoveryHpRate;
    public float m_fRecoveryHpRange;
    public float m_fMaxCoolTime;
    public float m_fActiveStunRate;
    public float m_fStunTime;
    public float m_fDragTime;
}
