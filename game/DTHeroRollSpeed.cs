/*
 * Serializable row: level, upgrade cost and a five-slot float array of roll speeds.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTHeroRollSpeed 
{
    public int m_nLv;
    public int m_nUpgradeCost;
    public float[] m_fHeroRollSpeeds = new float[5];
}
