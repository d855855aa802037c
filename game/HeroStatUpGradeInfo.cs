/*
 * A serializable pair of a stat upgrade type and its level.
 */
using UnityEngine;

[System.Serializable]
public class HeroStatUpGradeInfo
{
	public E_HERO_STAT_UPGRADE_TYPE	m_upgradeType;
	public int						m_nLevel;

	public HeroStatUpGradeInfo()
	{

	}
}
