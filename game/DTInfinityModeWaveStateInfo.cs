/*
 * Serializable row: an index, a mob index and count, and eight float rate fields, with the same
 * field layout as DTStageModeWaveStateInfo.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTInfinityModeWaveStateInfo 
{
    public int m_nIndex;
    public int m_nMobIndex;
    public int m_nMobCount;
    public float m_fHpRate;
    public float m_fAtkDelayRate;
    public float m_fMoveSpeedRate;
    public float m_fBulletSpeedRate;
    public float m_fAtkPowerRate;
    public float m_fCoolTimeRate;
    public float m_fGoldRate;
    public float m_fBulletCountRate;
}
