/*
 * Serializable row pairing an int type with a float attack power.
 */
using UnityEngine;
using System;

[System.Serializable]
public class DTWaveBulletInfo 
{
	public int m_nType;
	public float m_fAtkPower;
}
