/*
 * A serializable per-hero record: the type, whether it is bought, and its stat upgrade levels.
 */
using UnityEngine;

[System.Serializable]
public class HeroInfo
{
	public E_HERO_TYPE				m_heroType;
	public bool						m_bBuy;
	public HeroStatUpGradeInfo[]	m_heroStatUpGradeInfos;

	public HeroInfo()
	{

	}
}
