using UnityEngine;

public class AreaManager : MonoBehaviour
{
	public AreaInfo[] m_areaInfos;	// 맵에 있는 모든 구역 정보들을 다 들고있는다 n번째 index
	public int m_nNowAreaNum;	// 현재 메인 주인공이 있는 구역 번호

	private static AreaManager s_instance;
	public static AreaManager GetClass() { return s_instance; }

	void Awake()
	{
		// Each Awake overwrites the static instance, so the last one to wake is the one used.
		// GetClass returns null before any Awake.
		s_instance = this;
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// 현재 구역의 몬스터 웨이브 컨트롤러를 구한다
	public MonsterWaveController GetNowMonsterWaveController()
	{
		// Throws if m_nNowAreaNum is outside m_areaInfos.
		return m_areaInfos[m_nNowAreaNum].m_mobWaveCtrl;
	}

	// 현재 구역의 정보를 구한다
	public AreaInfo GetNowAreaInfo()
	{
		return m_areaInfos[m_nNowAreaNum];
	}

	// 현재 몇번째 구역에 있는지 저장
	public void SetNowAreaNum(int nNum)
	{
		m_nNowAreaNum = nNum;
	}

	public void StartWave()
	{
		GetNowAreaInfo().StartArea();
	}
}
