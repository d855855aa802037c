/*
 * Serializable row: level, upgrade cost, and five-slot arrays of attack speeds, bullet counts and
 * bullet pass values.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTHeroBaseATKSpeed 
{
    public int m_nLv;
    public int m_nUpgradeCost;
    public float[] m_fHeroAtkSpeeds = new float[5];
    public int[] m_nHeroBulletCount = new int[5];
    public int[] m_nHeroBulletPass = new int[5];
}
