/*
 * Serializable row: level, upgrade cost and a five-slot float array of rates.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTHeroCriticalRate 
{
    public int m_nLv;
    public int m_nUpgradeCost;
    public float[] m_fHeroCrRates = new float[5];
}
