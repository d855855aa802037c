/*
 * Serializable row: level, upgrade cost and a five-slot float array of HP values.
 */
using UnityEngine;
using System;
[System.Serializable]
public class DTHeroHp 
{
    public int m_nLv;
    public int m_nUpgradeCost;
    public float[] m_fHeroHps = new float[5];
}
