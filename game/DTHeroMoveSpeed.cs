/*
 * Serializable row: level, upgrade cost and a five-slot float array of move speeds.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTHeroMoveSpeed 
{
    public int m_nLv;
    public int m_nUpgradeCost;
    public float[] m_fHeroMoveSpeeds = new float[5];
}
