/*
 * Runs one area's monster waves. StartWave fills m_listMonsterWaveInfo from the stage tables. Each
 * GoNextWave call turns the next wave's states into m_listCreateBuffer, with one entry per
 * monster, and Update spawns from that buffer after a delay while live monsters stay under the
 * cap. When the live list and the buffer are both empty, Update moves to the next wave.
 * ProcWaveBullet uses TimerEx to schedule target markers and then meteors, and m_listTargetMarker
 * is the queue that pairs them.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class WaveState
{
	/// <summary>
	/// Index into PrefabsContainer.m_monsterPrefab, used by CreateMonster.
	/// </summary>
	public int m_nMobIndex;
	/// <summary>
	/// How many copies of this state GoNextWave puts in the creation buffer.
	/// </summary>
	public int m_nMobCount;
	public float m_fHpRate;
	public float m_fAtkDelayRate;
	public float m_fMoveSpeedRate;
	public float m_fBulletSpeedRate;
	public float m_fAtkPowerRate;
	public float m_fCoolTimeRate;
	public float m_fGoldRate;
	public float m_fBulletCountRate;
}

[System.Serializable]
public class MonsterWaveInfo
{
	/// <summary>
	/// Only type 0 makes ProcWaveBullet drop meteors. The same value picks the damage row in
	/// CreateWaveBulletMeteo.
	/// </summary>
	public int m_nWaveBulletType;
	public float m_fWaveBulletCreateDelayTime;
	public float m_fWaveBulletAtkPowerRate;
	/// <summary>
	/// Markers per volley. The first targets the hero, and marker i targets sorted appear point i,
	/// so the point list needs at least this many entries.
	/// </summary>
	public int m_nWaveBulletCount;
	public WaveState[] m_waveStates;
}

public class MonsterWaveController : MonoBehaviour
{
	/// <summary>
	/// Loaded from Resources when the first marker is created.
	/// </summary>
	public Object m_objTargetMaker;
	/// <summary>
	/// First-in-first-out queue: CreateTargetMaker appends and CreateWaveBulletMeteo takes the
	/// oldest.
	/// </summary>
	public List<TargetMarker> m_listTargetMarker = new List<TargetMarker>();

	// 현재 테이블에서 몇번째 웨이브 정보인지
	public int m_nNowWaveCount;
	/// <summary>
	/// Goes up by one on every RemoveMonster call. In infinite mode it starts from the saved kill
	/// count.
	/// </summary>
	public int m_nNowKillCount;
	// 이 웨이브에서 쓰일 몬스터들 정보
	public List<MonsterController> m_listMonster;	
	// 웨이브 정보
	public List<MonsterWaveInfo> m_listMonsterWaveInfo;
	// 생성을 기다리는 몬스터들
	public List<WaveState> m_listCreateBuffer;

	public float m_fCreateDelayTime = 0.5f;	// 몬스터 생성 지연 시간
	public float m_fNowCreateDelayTime;	// 몬스터 생성하고난 후 흐른 딜레이 시간
	public int m_nLimitMonsterCount = 7;	// 동시에 있을 수 있는 몬스터 수
	public MonsterAppearPointList m_mobAppearPointList;

	/// <summary>
	/// Set by StartWave. Update does nothing until it is set.
	/// </summary>
	public bool m_bPlay;
	/// <summary>
	/// Set once the waves run out in non-infinite mode, which stops Update for good.
	/// </summary>
	public bool m_bEndWave;
	public bool m_bInfinityWave;

	/// <summary>
	/// Only slot 0 is used; Awake loads the meteor prefab into it.
	/// </summary>
	private Object[] m_objWaveBullets = new Object[1];
	private float m_fNowWaveBulletCreateDelayTime;
	/// <summary>
	/// Wave index that infinite mode resumed from. The default can never equal m_nNowWaveCount - 1
	/// when the level-up check runs.
	/// </summary>
	public int m_nStartWave = -99;

	// 웨이브 총알(메테오)을 일정 시간마다 떨어뜨린다
	public void ProcWaveBullet()
	{
		// Null while the index is out of range, for example -1 before the first GoNextWave.
		MonsterWaveInfo waveInfo = GetNowWaveInfo();
		if(waveInfo == null)
			return;

		m_fNowWaveBulletCreateDelayTime += Time.deltaTime;
		if(waveInfo.m_fWaveBulletCreateDelayTime > m_fNowWaveBulletCreateDelayTime)
			return;

		// The timer restarts before the type check, so a non-zero type still restarts it but drops
		// nothing.
		m_fNowWaveBulletCreateDelayTime = 0f;
		if(waveInfo.m_nWaveBulletType != 0)
			return;

		// Points come from the controller of the current area and are sorted nearest-first from
		// the hero.
		MonsterAppearPointList pointList = AreaManager.GetClass().GetNowMonsterWaveController().m_mobAppearPointList;
		pointList.SortPos(HeroController.GetClass().transform.position);

		// With count 3, markers appear at 0, 0.1 and 0.2 s and meteors at 1.5, 1.6 and 1.7 s. The
		// first targets the hero and the others target sorted points 1 and 2.
		float fDelay = 0f;
		for(int i = 0; i < waveInfo.m_nWaveBulletCount; i++)
		{
			Vector3 pos;
			if(i == 0)
				pos = HeroController.GetClass().transform.position;
			else
				pos = pointList.m_listAppearPointInfo[i].m_pos;
			pos.y = 0.01f;

			TimerExInfo timerInfo = new TimerExInfo();
			timerInfo.m_nMaxCallCount = 1;
			timerInfo.m_fDelayTime = fDelay;
			timerInfo.m_OnCallBackForObject = new DeleFuncObject(CreateTargetMaker);
			timerInfo.m_objectForCallBack = pos;
			TimerEx.GetClass().AddTimerExInfo(timerInfo);
			// The meteor callback gets no position. It relies on its marker being created 1.5 s
			// earlier and, with the same spacing, on the markers staying in the same order.
			TimerEx.GetClass().AddTimerExInfo(fDelay + 1.5f, 1, new DeleFuncVoid(CreateWaveBulletMeteo));
			fDelay += 0.1f;
		}
	}

	// 메테오가 떨어질 위치에 표시를 만든다
	public void CreateTargetMaker(object value)
	{
		Vector3 pos = (Vector3)value;
		pos.y = 0.47f;
		if(m_objTargetMaker == null)
			m_objTargetMaker = Resources.Load("TargetMarker/crosshairMarker_2");

		GameObject markerObj = Instantiate(m_objTargetMaker, pos, Quaternion.identity) as GameObject;
		m_listTargetMarker.Add(markerObj.GetComponent<TargetMarker>());
	}

	// 가장 먼저 만든 표시 위치에 메테오를 떨어뜨린다
	public void CreateWaveBulletMeteo()
	{
		// Needs a queued marker. The marker is removed before the wave check so the queue stays
		// aligned with later meteors.
		Vector3 pos = m_listTargetMarker[0].transform.position;
		m_listTargetMarker[0].RunDestory();
		m_listTargetMarker.RemoveAt(0);

		MonsterWaveInfo waveInfo = GetNowWaveInfo();
		if(waveInfo == null)
			return;

		GameObject bulletObj = Instantiate(m_objWaveBullets[0], pos, Quaternion.identity) as GameObject;
		bulletObj.transform.position = pos;
		BulletStayRange bullet = bulletObj.GetComponent<BulletStayRange>();
		// Damage is the table attack power times the wave rate: 100 × 1.5 gives 150.
		bullet.m_fAtkDSP = GameDataManager.GetClass().GetDTWaveBulletInfo(waveInfo.m_nWaveBulletType).m_fAtkPower * waveInfo.m_fWaveBulletAtkPowerRate;
		bullet.m_fAtkRange = 3f;
		bullet.m_bOnlyOnceMode = true;
		bullet.m_bShakeCam = true;
		BulletManager.GetClass().AddBullet(bulletObj);
	}

	void Awake()
	{
		m_objWaveBullets[0] = Resources.Load("Effect/bullets/bullet_wave_Meteo");
		m_mobAppearPointList = gameObject.GetComponentInChildren<MonsterAppearPointList>();
		// -1 makes the first GoNextWave start at wave index 0.
		m_nNowWaveCount = -1;
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// While any of these blocks Update, nothing spawns, monsters aren't removed and the spawn
		// delay doesn't grow.
		if(MainGameManager.GetClass().m_bPause)
			return;
		if(InGameManager.GetClass().m_bCamDirection)
			return;
		if(m_bPlay == false)
			return;
		if(m_bEndWave)
			return;
		if(HeroController.GetClass() != null && HeroController.GetClass().m_nowState == E_HERO_ACTION_STATE.LV_UP)
			return;

		// Walks backward because removal shrinks the list.
		for(int i = m_listMonster.Count - 1; i >= 0; i--)
		{
			if(m_listMonster[i].m_bRemoveMobList)
				AreaManager.GetClass().GetNowMonsterWaveController().RemoveMonster(m_listMonster[i]);
		}

		ProcWaveBullet();

		// 모든 몬스터를 처치했다면 다음 웨이브로
		if(m_listMonster.Count == 0 && m_listCreateBuffer.Count == 0)
		{
			// Right after StartWave both lists are empty, so this call starts the first wave.
			GoNextWave();
			return;
		}

		// At the cap the method returns before the delay is added, so no delay builds up while the
		// cap is full.
		if(m_nLimitMonsterCount <= m_listMonster.Count)
			return;

		// 몬스터들을 등장시킨다
		if(m_listCreateBuffer.Count > 0)
		{
			// At most one monster spawns per delay, taken in buffer order.
			WaveState state = m_listCreateBuffer[0];
			if(m_fNowCreateDelayTime >= m_fCreateDelayTime)
			{
				m_fNowCreateDelayTime = 0f;
				CreateMonster(state);
				m_listCreateBuffer.Remove(state);
			}
		}

		// 딜레이타임 흐르게 함
		m_fNowCreateDelayTime += Time.deltaTime;
	}

	public void GoNextWave()
	{
		m_fNowCreateDelayTime = 0f;
		m_nNowWaveCount++;
		// The UI shows the wave number starting from 1.
		InGameUIManager.GetClass().SetWaveCount(m_nNowWaveCount + 1);

		MonsterWaveInfo waveInfo = null;
		// 다음 웨이브가 없다면 모든 몬스터를 잡은 것
		if(m_listMonsterWaveInfo.Count <= m_nNowWaveCount)
		{
			if(m_bInfinityWave)
			{
				// Infinite mode repeats the last loaded wave forever.
				waveInfo = m_listMonsterWaveInfo[m_listMonsterWaveInfo.Count - 1];
			}
			else
			{
				InGameManager.GetClass().m_bEndPlay = true;
				m_bEndWave = true;
				AreaManager.GetClass().GetNowAreaInfo().EndArea();
			}
		}

		if(m_bEndWave)
		{
			// Puts the index back on the last real wave so GetNowWaveInfo still returns a wave.
			m_nNowWaveCount--;
			Time.timeScale = 0.8f;

			MainGameManager mainGame = MainGameManager.GetClass();
			// If the clear index is 3 and stage 3 is selected, this is a new clear and the index
			// becomes 4. If stage 2 is selected, the clear is not new.
			if(mainGame.m_playInfo.m_nStageClearIndex <= mainGame.m_nNowSelectStageIndex)
			{
				mainGame.m_bNewClear = true;
				mainGame.m_playInfo.m_nStageClearIndex = mainGame.m_nNowSelectStageIndex + 1;
			}
			else
			{
				mainGame.m_bNewClear = false;
			}

			TimerExInfo timerInfo = new TimerExInfo();
			timerInfo.m_fDelayTime = 1f;
			timerInfo.m_nMaxCallCount = 1;
			// The true value is passed to CreatePopUpWinLose after one second.
			timerInfo.m_objectForCallBack = true;
			timerInfo.m_OnCallBackForObject = new DeleFuncObject(InGameUIManager.GetClass().CreatePopUpWinLose);
			TimerEx.GetClass().AddTimerExInfo(timerInfo);
			return;
		}

		if(waveInfo == null)
			waveInfo = m_listMonsterWaveInfo[m_nNowWaveCount];

		// States (A ×2, B ×1) produce the buffer A, A, B, and all copies share the same WaveState
		// object.
		foreach(WaveState state in waveInfo.m_waveStates)
		{
			for(int i = 0; i < state.m_nMobCount; i++)
				m_listCreateBuffer.Add(state);
		}

		// 무한 모드에서는 3웨이브마다 레벨업
		if(MainGameManager.GetClass().m_bSelectInfinityMode && HeroController.GetClass().m_heroStatus.m_fNowHp > 0f && m_nNowWaveCount > 0)
		{
			// After resuming at saved wave 5, the index starts at 4. The next wave is 5 and
			// (5+1)%3 is 0, but the start is 4, so the level-up is skipped.
			if((m_nNowWaveCount + 1) % 3 == 0 && m_nStartWave != m_nNowWaveCount - 1)
				HeroController.GetClass().SetCharActionState(E_HERO_ACTION_STATE.LV_UP);
		}
	}

	public void CreateMonster(WaveState state)
	{
		if(m_mobAppearPointList == null)
			return;

		// Uses the least-used point at least 1.5 away from the hero, or Vector3.zero if there is
		// none.
		Vector3 pos = m_mobAppearPointList.GetAppearPos(HeroController.GetClass().transform.position);
		GameObject mobObj = Instantiate(PrefabsContainer.GetClass().m_monsterPrefab[state.m_nMobIndex], pos, Quaternion.identity) as GameObject;
		mobObj.transform.position = pos;
		mobObj.transform.localEulerAngles = new Vector3(0f, 180f, 0f);

		MonsterController mob = mobObj.GetComponent<MonsterController>();
		mob.SetMobStat(state);
		m_listMonster.Add(mob);
	}

	// 지정한 방향의 각도 안에서 가장 가까운 몬스터를 구한다
	public GameObject GetShortestDistanceMonster(Vector3 _pos, float fDirection, float fAngleGap, GameObject ignoreObj = null)
	{
		// Because the test is <=, a later monster at the same distance replaces an earlier one.
		GameObject shortestObj = null;
		float fShortestDistance = 9999999f;
		for(int i = 0; i < m_listMonster.Count; i++)
		{
			MonsterController mob = m_listMonster[i].gameObject.GetComponent<MonsterController>();
			if(ignoreObj != null && ignoreObj == mob.gameObject)
				continue;
			// Monsters that are dead, down or still appearing can't be targets.
			if(mob.m_nowEenemyState == E_MONSTER_STATE.DIE || mob.m_nowEenemyState == E_MONSTER_STATE.DOWN || mob.m_nowEenemyState == E_MONSTER_STATE.APPEAR)
				continue;

			float fAngle = UtilityEx.GetRadian(_pos.x, _pos.z, mob.transform.position.x, mob.transform.position.z);
			fAngle = UtilityEx.GetDegree(fAngle);
			// The angle difference is folded into 0 to 180. Direction 10 and bearing 350 give 20,
			// which passes a gap of 60, since the gap is the full cone width.
			fAngle = Mathf.Abs((fDirection + 360f - fAngle) % 360f);
			if(fAngle > 180f)
				fAngle = 360f - fAngle;

			if(fAngle <= fAngleGap / 2f)
			{
				float fDistance = UtilityEx.GetDistance(_pos, mob.transform.position);
				if(fDistance <= fShortestDistance)
				{
					fShortestDistance = fDistance;
					shortestObj = mob.gameObject;
				}
			}
		}
		return shortestObj;
	}

	// 지정한 거리 안에 있는 몬스터들을 구한다
	public List<MonsterController> GetDistanceMonsterList(Vector3 _pos, float fLimitLenght)
	{
		List<MonsterController> listMob = new List<MonsterController>();
		for(int i = 0; i < m_listMonster.Count; i++)
		{
			MonsterController mob = m_listMonster[i].gameObject.GetComponent<MonsterController>();
			if(mob.m_nowEenemyState == E_MONSTER_STATE.DIE || mob.m_nowEenemyState == E_MONSTER_STATE.DOWN || mob.m_nowEenemyState == E_MONSTER_STATE.APPEAR)
				continue;

			// The limit is inclusive and uses the same state filter as the directional search.
			if(UtilityEx.GetDistance(_pos, mob.transform.position) <= fLimitLenght)
				listMob.Add(mob);
		}
		return listMob;
	}

	public void RemoveMonster(MonsterController mob)
	{
		// Every removal counts as a kill, whatever the reason.
		m_nNowKillCount++;
		InGameUIManager.GetClass().SetKillCount(m_nNowKillCount);
		m_listMonster.Remove(mob);
	}

	public bool CheckWaveEnd()
	{
		return m_bEndWave;
	}

	public void StartWave()
	{
		m_bPlay = true;
		// Wave tables are rebuilt on every start.
		m_listMonsterWaveInfo.Clear();

		if(MainGameManager.GetClass().m_bSelectInfinityMode)
		{
			m_bInfinityWave = true;
			// Infinite mode joins stages 0 to 39 into one wave list.
			for(int nStage = 0; nStage < 40; nStage++)
				LoadStageWaveInfo(nStage);

			m_nNowKillCount = MainGameManager.GetClass().m_playerInfinityInfo.m_nKillCount;
			// Saved wave n becomes index n-1, so the next GoNextWave plays index n.
			m_nNowWaveCount = MainGameManager.GetClass().m_playerInfinityInfo.m_nNowWaveCount - 1;
			if(m_nNowWaveCount < 0)
				m_nNowWaveCount = -1;
			m_nStartWave = m_nNowWaveCount;

			InGameUIManager.GetClass().SetKillCount(m_nNowKillCount);
			InGameUIManager.GetClass().SetWaveCount(m_nNowWaveCount);
		}
		else
		{
			// Stage mode keeps the current index, which is -1 after Awake.
			LoadStageWaveInfo(MainGameManager.GetClass().m_nNowSelectStageIndex);
		}
	}

	// 스테이지 테이블에서 웨이브 정보를 읽어 추가한다
	private void LoadStageWaveInfo(int nStageIndex)
	{
		List<DTStageModeWaveInfo> listDTWave = GameDataManager.GetClass().GetDTStageModeWaveInfoList(nStageIndex);
		foreach(DTStageModeWaveInfo dtWave in listDTWave)
		{
			int[] stateIndexs = dtWave.m_nWaveStateInfoIndexs;

			int nStateCount = 0;
			// State indexes end at the first -1 or at the end of the array: {4, 7, -1, 2} gives
			// two states.
			while(nStateCount < stateIndexs.Length && stateIndexs[nStateCount] != -1)
				nStateCount++;

			// A wave with no states is left out, so it never shows up as a wave.
			if(nStateCount == 0)
				continue;

			MonsterWaveInfo waveInfo = new MonsterWaveInfo();
			waveInfo.m_waveStates = new WaveState[nStateCount];
			for(int i = 0; i < nStateCount; i++)
			{
				DTStageModeWaveStateInfo dtState = GameDataManager.GetClass().GetDTStageModeWaveStateInfo(nStageIndex, stateIndexs[i]);
				WaveState state = new WaveState();
				state.m_nMobIndex = dtState.m_nMobIndex;
				state.m_nMobCount = dtState.m_nMobCount;
				state.m_fHpRate = dtState.m_fHpRate;
				state.m_fAtkDelayRate = dtState.m_fAtkDelayRate;
				state.m_fMoveSpeedRate = dtState.m_fMoveSpeedRate;
				state.m_fBulletSpeedRate = dtState.m_fBulletSpeedRate;
				state.m_fAtkPowerRate = dtState.m_fAtkPowerRate;
				state.m_fCoolTimeRate = dtState.m_fCoolTimeRate;
				state.m_fGoldRate = dtState.m_fGoldRate;
				state.m_fBulletCountRate = dtState.m_fBulletCountRate;
				waveInfo.m_waveStates[i] = state;
			}

			waveInfo.m_nWaveBulletType = dtWave.m_nWaveBulletType;
			waveInfo.m_fWaveBulletAtkPowerRate = dtWave.m_fWaveBulletAtkPowerRate;
			waveInfo.m_fWaveBulletCreateDelayTime = dtWave.m_fWaveBulletCreateDelayTime;
			waveInfo.m_nWaveBulletCount = dtWave.m_nWaveBulletCount;
			m_listMonsterWaveInfo.Add(waveInfo);
		}
	}

	public MonsterWaveInfo GetNowWaveInfo()
	{
		// Bounds check that makes an out-of-range index return null instead of throwing.
		if(m_nNowWaveCount >= m_listMonsterWaveInfo.Count)
			return null;
		if(m_nNowWaveCount < 0)
			return null;
		return m_listMonsterWaveInfo[m_nNowWaveCount];
	}
}
