/*
 * Serializable row: mob index, five float stats, an AI index and a ten-slot array of skill
 * indexes.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTMobBaseInfo 
{
    public int m_nMobIndex;
    public float m_fHp;
    public float m_fMoveSpeed;
    public float m_fAtkDelay;
    public float m_fCriticalRate;
    public float m_fDropGold;
    public int m_nAIIndex;
    public int[] m_nSkillIndexs = new int[10];
}
