using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AppearPointInfo
{
	public Vector3 m_pos;	// 등장 시킬 위치
	public int m_nAppearCount;	// 이 위치에서 등장한 횟수
	public float m_fNowDistance;	// 기준 위치와의 현재 거리
}

public class MonsterAppearPointList : MonoBehaviour
{
	public List<AppearPointInfo> m_listAppearPointInfo = new List<AppearPointInfo>();

	void Awake()
	{
	}

	// Use this for initialization
	void Start () {
		// 자식 위치들을 등장 위치로 저장하고 숨긴다
		Transform[] points = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform point in points)
		{
			if(point == transform)
				continue;
			AppearPointInfo info = new AppearPointInfo();
			info.m_pos = point.position;
			info.m_nAppearCount = 0;
			m_listAppearPointInfo.Add(info);
			point.gameObject.SetActive(false);
		}

		GetAppearPos(HeroController.GetClass().gameObject.transform.position);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// 기준 위치에서 가까운 순서로 정렬
	public void SortPos(Vector3 basePos)
	{
		SetDistancePointInfo(basePos);
		m_listAppearPointInfo.Sort((AppearPointInfo a, AppearPointInfo b) => a.m_fNowDistance.CompareTo(b.m_fNowDistance));
	}

	// 기준 위치에서 너무 가깝지 않으면서 가장 적게 등장한 위치를 구한다
	public Vector3 GetAppearPos(Vector3 basePos)
	{
		Vector3 appearPos = Vector3.zero;
		SortPos(basePos);

		int nMinAppearCount = 999999;
		int nSelectIndex = -1;
		// Points closer than 1.5 to the base are never picked. If all are that close, Vector3.zero
		// is returned and no count changes.
		float fMinDistance = 1.5f;
		for(int i = 0; i < m_listAppearPointInfo.Count; i++)
		{
			// The list is sorted by distance and the test uses a strict '>', so ties on count go
			// to the nearest eligible point. Example: counts 0 and 0 at distances 2 and 5 pick the
			// point at 2.
			if(nMinAppearCount > m_listAppearPointInfo[i].m_nAppearCount && fMinDistance <= m_listAppearPointInfo[i].m_fNowDistance)
			{
				nMinAppearCount = m_listAppearPointInfo[i].m_nAppearCount;
				nSelectIndex = i;
			}
		}

		if(nSelectIndex != -1)
		{
			m_listAppearPointInfo[nSelectIndex].m_nAppearCount++;
			appearPos = m_listAppearPointInfo[nSelectIndex].m_pos;
		}
		return appearPos;
	}

	// 각 등장 위치와 기준 위치 사이의 거리를 저장
	public void SetDistancePointInfo(Vector3 _pos)
	{
		for(int i = 0; i < m_listAppearPointInfo.Count; i++)
		{
			m_listAppearPointInfo[i].m_fNowDistance = UtilityEx.GetDistance(_pos, m_listAppearPointInfo[i].m_pos);
		}
	}
}
