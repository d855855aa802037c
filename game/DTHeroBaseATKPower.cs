/*
 * Serializable row holding one level's upgrade cost and five hero attack-power values.
 */
using System;

[System.Serializable]
public class DTHeroBaseATKPower
{
    public int m_nLv;
    public int m_nUpgradeCost;
    public float[] m_fHeroAtkPowers = new float[5];
}
