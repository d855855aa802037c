/*
 * Serializable row: level, cool time, bullet count, upgrade cost and a five-slot float array of
 * attack powers.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTHeroPowerCannon 
{
    public int m_nLv;
    public float m_fCoolTime;
    public int m_nBulletCount;
    public int m_nUpgradeCost;
    public float[] m_fHeroAtkPowers = new float[5];
}
