/*
 * Serializable row: an index and a fifteen-slot int array of AI values.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTMobAIInfo 
{
    public int m_nIndex;
    public int[] m_nRunAIValues = new int[15];
}
