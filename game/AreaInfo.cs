using UnityEngine;

/// <summary>
/// Camera settings, walls and wave controller for one arena zone. Entering sets it as the current
/// area; StartArea and EndArea raise and drop its walls.
/// </summary>
public class AreaInfo : MonoBehaviour
{
	public float m_fCamDis = 9.0f;		// 몬스터 나오는 구역 시작할 때 카메라 거리
	public float m_fCamAngleH;	// 몬스터 나오는 구역 시작할 때 카메라 수평 각도
	public float m_fCamAngleV;	// 몬스터 나오는 구역 시작할 때 카메라 수직 각도

	public int m_nAreaNum;	// 이게 몇번째 구역 정보인지
	public MonsterWaveController m_mobWaveCtrl;	// 이 구역에 있는 몬스터 웨이브 컨트롤러
	public AreaWall m_areaWallIn;	// 이 구역과 연결된 안쪽 벽 정보
	public AreaWall m_areaWallOut;	// 이 구역과 연결된 바깥쪽 벽 정보
	private MoveCamera m_movingCam;		// 이 구역에 연결되어 있는 움직이는 카메라 정보

	void Awake()
	{
		// 이 구역의 기본적인 값들을 세팅한다
		m_movingCam = Camera.main.gameObject.GetComponent<MoveCamera>();
		m_mobWaveCtrl = gameObject.GetComponentInChildren<MonsterWaveController>();
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		// Only the hero's layer triggers the zone.
		if(other.gameObject.layer != (int)E_LAYER_NUM.HERO)
			return;

		if(m_movingCam != null)
		{
			m_movingCam.nextDistance = m_fCamDis;
			m_movingCam.nextCamAngleH = m_fCamAngleH;
			m_movingCam.nextCamAngleV = m_fCamAngleV;
		}

		// AreaManager uses this number as an index into m_areaInfos, so m_nAreaNum must match this
		// zone's slot there.
		AreaManager.GetClass().SetNowAreaNum(m_nAreaNum);

		// With no waves the camera and area number still change, but no walls appear.
		if(m_mobWaveCtrl.m_listMonsterWaveInfo.Count == 0)
			return;

		// 이미 끝났다면 연출 무시
		if(m_mobWaveCtrl.m_bEndWave)
			return;

		// 연출 - 이 구역이 나타날 때 이 구역과 연결된 안쪽 벽과 바깥쪽 벽이 나타난다
		if(m_areaWallIn != null)
		{
			m_areaWallIn.gameObject.SetActive(true);
			// Walls start almost invisible so RunStart can grow them from nothing to full size.
			m_areaWallIn.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		}
		if(m_areaWallOut != null)
		{
			m_areaWallOut.gameObject.SetActive(true);
			m_areaWallOut.gameObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		}
	}

	void OnTriggerExit(Collider other)
	{
	}

	void OnTriggerStay(Collider other)
	{
	}

	// 이 구역의 몬스터 웨이브를 시작시킨다
	public void StartArea()
	{
		// 구역과 연결된 안쪽 바깥쪽 벽을 스케일링하여 생기게 한다
		if(m_areaWallIn != null)
			m_areaWallIn.RunStart();
		if(m_areaWallOut != null)
			m_areaWallOut.RunStart();

		// 몬스터 웨이브 컨트롤러에서 몬스터를 생성하는 로직을 시작시킴
		if(m_mobWaveCtrl != null)
		{
			m_mobWaveCtrl.StartWave();
		}
	}

	// 이 구역의 몬스터 웨이브가 끝난 뒤 처리해야할 것
	public void EndArea()
	{
		// 구역과 연결된 안쪽 바깥쪽 벽을 스케일링하여 사라지게 한다
		if(m_areaWallIn != null)
			m_areaWallIn.EndStart();
		if(m_areaWallOut != null)
			m_areaWallOut.EndStart();
	}
}
