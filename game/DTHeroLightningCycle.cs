/*
 * Serializable row of scalars only: level, attack power, cool time, bullet count and upgrade cost.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTHeroLightningCycle 
{
    public int m_nLv;
    public float m_fHeroAtkPower;
    public float m_fCoolTime;
    public int m_nBulletCount;
    public int m_nUpgradeCost;
}
