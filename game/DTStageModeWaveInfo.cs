/*
 * Serializable row: wave bullet type, delay, power rate and count, plus ten wave-state indexes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTStageModeWaveInfo 
{
    public int m_nWaveBulletType;
    public float m_fWaveBulletCreateDelayTime;
    public float m_fWaveBulletAtkPowerRate;
    public int m_nWaveBulletCount;
    public int[] m_nWaveStateInfoIndexs = new int[10];
}
