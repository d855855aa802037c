/*
 * Drives one enemy through its life: appearing, chasing the hero on a NavMeshAgent, waiting,
 * attacking, being hit, falling and being destroyed. Each frame Update runs MonsterUpdate, whose
 * ProcMonsterState switch moves between E_MONSTER_STATE values by calling SetMonsterState, which
 * plays the matching animation and sets up attack timers. The attack in use comes from m_AiInfos,
 * a cycle of skill slots stepped by AddAIStep. ATTACK schedules SetActiveAtk and SetNonActiveAtk,
 * and SetAttackCrashActive spawns the skill's bullets or effects while ProcSkill moves the body
 * and tests melee hits. SetMobStat fills stats and skills from game tables scaled by the wave, and
 * SetDamage lowers HP and starts knockback, drops and death.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Requires a CharacterController on the same object; the DOWN state disables it, and Awake also
/// reads MonsterStatus and NavMeshAgent components from this object.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class MonsterController : MonoBehaviour
{
	/// <summary>
	/// Ordered indices into m_mobStatus.m_skillInfos; SetMobStat copies them from the AI table up
	/// to the first -1, and the monster uses these skills in turn.
	/// </summary>
	public int[] m_AiInfos;

	/// <summary>
	/// Position in m_AiInfos of the skill now in use; AddAIStep advances it and wraps to 0, keeping
	/// it below m_AiInfos.Length so GetNowMonsterSkillInfo stays in range.
	/// </summary>
	public int m_nNowAIStep;

	/// <summary>
	/// Where a moving skill starts; SetSkillTarget records it and ProcSkill interpolates from it to
	/// m_posSkillTarget.
	/// </summary>
	private Vector3 m_posJumpStart = Vector3.zero;

	/// <summary>
	/// Aim point of the current skill, set by SetSkillTarget, by AREA_FIRE or by
	/// SetOnRushTargetPosition, and read when bullets, stay zones or moves are placed.
	/// </summary>
	private Vector3 m_posSkillTarget = Vector3.zero;

	/// <summary>
	/// Seconds of travel for JUMP_SMASH, MOVE_SPIN and MOVE_SMASH; StartSkill zeroes it and
	/// ProcSkill adds to it only after the skill delay has passed.
	/// </summary>
	private float m_fNowJumpTime;

	/// <summary>
	/// Seconds since the attack began; ProcSkill does nothing until this reaches the skill's
	/// m_fDelayTime.
	/// </summary>
	private float m_fNowSkillDelayTime;

	/// <summary>
	/// Set on entering WAIT_ATT or ATTACK; ProcSkill consumes it after the delay, so the skill
	/// target is chosen a single time per attack.
	/// </summary>
	public bool m_bSetSkillTarget;

	/// <summary>
	/// Set by StartSkill and cleared when an attack window opens; while set, ProcSkill keeps ranged
	/// skills turning toward the target.
	/// </summary>
	public bool m_bUsingSkillSetTarget;

	/// <summary>
	/// Camera settings saved before a boss close-up so ReleaseCamInfoAppare can put them back.
	/// </summary>
	public CamInfo m_camInfoBase = new CamInfo();

	/// <summary>
	/// Camera settings applied during the boss appear and death close-ups.
	/// </summary>
	public CamInfo m_camInfoAppare = new CamInfo();

	/// <summary>
	/// Live ground marker; RemoveTargetMaker destroys it through its TargetMarker component.
	/// </summary>
	public GameObject m_targetMaker;

	/// <summary>
	/// Cached marker prefab, loaded on first use by CreateTargetMaker.
	/// </summary>
	public UnityEngine.Object m_objTargetMaker;

	public E_MONSTER_STATE m_nowEenemyState;

	public GameObject m_targetObject;

	public UISlider m_hpGauage;

	public MotionData[] m_motionDatas;

	public MotionData m_nowMotionData;

	public Animation m_animation;

	private NavMeshAgent m_NavMeshAgent;

	public GameObject m_pHero;

	public SkinnedMeshRenderer m_skmr;

	/// <summary>
	/// True while an attack window is open. Melee branches of ProcSkill test it and clear it after
	/// dealing damage, so a window hits once; JUMP_SMASH clears it after one check whether or not
	/// it hit.
	/// </summary>
	public bool m_bActiveAtkCollision;

	/// <summary>
	/// Set by RunDestory so the DIE branch starts destruction once; ActiveMonsterControler clears
	/// it.
	/// </summary>
	public bool m_bDestory;

	public bool m_bNeedGenerateDamageBoard;

	public Color m_initColor = new Color(1f, 1f, 1f, 1f);

	public MonsterStatus m_mobStatus;

	/// <summary>
	/// Time.time reference for the WAIT_ATT delay; the time elapsed since it is compared with
	/// m_AttackDelayTime.
	/// </summary>
	public float m_curAttackTime;

	/// <summary>
	/// Multiplier applied to attack timer start and end times, bullet speed, move speed and resumed
	/// animation speed.
	/// </summary>
	public float m_fPlaySpeedRate = 1f;

	public float m_MoveSpeed = 1f;

	public float m_AttackDelayTime = 0.2f;

	public float m_fStartHeight;

	/// <summary>
	/// World yaw in degrees toward the target, kept in [0, 360] by setLookTarget; bullets, effects
	/// and the melee cone all aim with it.
	/// </summary>
	public float m_fAtkDirection;

	public float m_stateUpdateTime;

	/// <summary>
	/// Seconds the hit flash has lasted; Start and entering HIT reset it.
	/// </summary>
	public float m_fHitStayTime;

	public float m_fHitStayTimeMax;

	public Transform m_transformForDamageText;

	public bool m_bChangeHitColor;

	public bool m_bIgnoreSplashDamege;

	public bool m_bBoss;

	/// <summary>
	/// Timer paired with m_fHitColorGap; while no flash runs, MonsterUpdate holds it at the gap
	/// value so the next flash starts on its first frame.
	/// </summary>
	public float m_fNowHitColorGap;

	public float m_fHitColorGap;

	/// <summary>
	/// Set when HP reaches zero in SetDamage.
	/// </summary>
	public bool m_bRemoveMobList;

	/// <summary>
	/// Timer callback that closes an attack window.
	/// </summary>
	public void SetNonActiveAtk()
	{
		SetAttackCrashActive(false);
	}

	/// <summary>
	/// Timer callback that opens an attack window only if the monster is still attacking and alive,
	/// so a window scheduled before a hit or death does nothing.
	/// </summary>
	public void SetActiveAtk()
	{
		if (m_nowEenemyState == E_MONSTER_STATE.ATTACK && m_mobStatus.m_fNowHp > 0f)
		{
			SetAttackCrashActive(true);
		}
	}

	/// <summary>
	/// Stores the window flag and, only when opening, fires the one-shot part of the current skill;
	/// closing returns right after the flag is stored. SMASH and MOVE_SPIN spawn nothing here
	/// because ProcSkill does their per-frame work.
	/// </summary>
	public void SetAttackCrashActive(bool bActive)
	{
		m_bActiveAtkCollision = bActive;
		// The skill is looked up before the early return, so m_AiInfos must point at a valid slot
		// even when a window is only being closed.
		MonsterSkillInfo nowMonsterSkillInfo = GetNowMonsterSkillInfo();
		if (!m_bActiveAtkCollision)
		{
			return;
		}
		// Opening a window ends the turn-toward-target phase of ranged skills in ProcSkill.
		m_bUsingSkillSetTarget = false;
		if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.ARROW)
		{
			// Arrows use the shared fan logic in FireBullet, aimed by m_fAtkDirection.
			FireBullet(m_fAtkDirection, nowMonsterSkillInfo.m_motionData, base.transform.forward);
		}
		else if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.JUMP_SMASH)
		{
			// Only the visual is spawned here; the landing damage is tested in ProcSkill while
			// m_bActiveAtkCollision is true.
			if (nowMonsterSkillInfo.m_motionData.effectData != null && nowMonsterSkillInfo.m_motionData.effectData.Length > 0)
			{
				GameObject jumpEffect = UnityEngine.Object.Instantiate(nowMonsterSkillInfo.m_motionData.effectData[0].effectObject) as GameObject;
				jumpEffect.transform.position = nowMonsterSkillInfo.m_motionData.effectData[0].StartTransform.position;
				jumpEffect.transform.forward = base.transform.forward;
				// Rotation is set after forward, so the effect ends up facing the yaw
				// m_fAtkDirection.
				jumpEffect.transform.rotation = Quaternion.AngleAxis(m_fAtkDirection, Vector3.up);
			}
		}
		else if (nowMonsterSkillInfo.m_skillType != E_MOB_SKILL_TYPE.MOVE_SPIN && nowMonsterSkillInfo.m_skillType != E_MOB_SKILL_TYPE.SMASH)
		{
			if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.MAGIC_BALL)
			{
				FireBullet(m_fAtkDirection, nowMonsterSkillInfo.m_motionData, base.transform.forward);
			}
			else if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.HEAL)
			{
				// Every monster the wave controller returns within m_fRecoveryHpRange of this one
				// is healed by a percentage of its own max HP.
				List<MonsterController> distanceMonsterList = AreaManager.GetClass().GetNowMonsterWaveController().GetDistanceMonsterList(base.transform.position, nowMonsterSkillInfo.m_fRecoveryHpRange);
				int healEffectCount = 0;
				foreach (MonsterController item in distanceMonsterList)
				{
					// Example: m_fRecoveryHpRate 20 and max HP 500 give 20 * 0.01 * 500 = 100 HP;
					// AddHp caps the result at max HP.
					item.AddHp(nowMonsterSkillInfo.m_fRecoveryHpRate * 0.01f * item.m_mobStatus.m_fMaxHp);
					// healEffectCount <= 2 lets at most three other monsters show the heal effect
					// taken from effectData[1]; the caster gets no effect here.
					if (base.gameObject != item.gameObject && healEffectCount <= 2)
					{
						Vector3 effectPos = item.gameObject.transform.position;
						effectPos.y += item.GetModelHeight() + 0.1f;
						GameObject healEffect = UnityEngine.Object.Instantiate(nowMonsterSkillInfo.m_motionData.effectData[1].effectObject) as GameObject;
						healEffect.transform.position = effectPos;
						healEffectCount++;
					}
				}
				if (nowMonsterSkillInfo.m_motionData.effectData != null && nowMonsterSkillInfo.m_motionData.effectData.Length > 0)
				{
					GameObject castEffect = UnityEngine.Object.Instantiate(nowMonsterSkillInfo.m_motionData.effectData[0].effectObject) as GameObject;
					castEffect.transform.position = nowMonsterSkillInfo.m_motionData.effectData[0].StartTransform.position;
					castEffect.transform.forward = base.transform.forward;
					castEffect.transform.rotation = Quaternion.AngleAxis(m_fAtkDirection, Vector3.up);
				}
			}
			else if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.ANGLE_CANON)
			{
				// The shells land on a circle around the monster whose radius is the distance to
				// the skill target, never less than 3.
				float distance = UtilityEx.GetDistance(base.transform.position, m_posSkillTarget);
				if (distance <= 3f)
				{
					distance = 3f;
				}
				int bulletCount = nowMonsterSkillInfo.m_nBulletCount;
				// Fan of shells 15 degrees apart centred on m_fAtkDirection. Example: 3 shells
				// give angleOffset -15, so directions are +15, 0 and -15 degrees from the aim.
				float angleOffset = (bulletCount - 1) * 15f / 2f;
				angleOffset *= -1f;
				if (bulletCount >= 24)
				{
					bulletCount = 24;
				}
				for (int i = 0; i < bulletCount; i++)
				{
					float direction = m_fAtkDirection - angleOffset;
					// The lookup gets the angle shifted by a full turn, which leaves sine and
					// cosine unchanged.
					float sin = SinCosTables.GetClass().GetSin(direction + 360f);
					float cos = SinCosTables.GetClass().GetCos(direction + 360f);
					Vector3 dir = new Vector3(sin, 0f, cos);
					dir.Normalize();
					// Landing point: the unit direction (sin, 0, cos) scaled by the circle radius
					// and added to the monster's position.
					Vector3 targetPos = dir * distance + base.transform.position;
					GameObject canonBullet = UnityEngine.Object.Instantiate(nowMonsterSkillInfo.m_motionData.effectData[0].effectObject, nowMonsterSkillInfo.m_motionData.effectData[0].StartTransform.position, Quaternion.identity) as GameObject;
					canonBullet.transform.position = nowMonsterSkillInfo.m_motionData.effectData[0].StartTransform.position;
					canonBullet.transform.forward = base.transform.forward;
					BulletAngleCanon angleCanon = canonBullet.GetComponent<BulletAngleCanon>();
					if (angleCanon != null)
					{
						angleCanon.m_fAtkPower = nowMonsterSkillInfo.m_fAtkPower;
						angleCanon.m_fAtkRange = nowMonsterSkillInfo.m_fAtkPowerRange;
						angleCanon.m_fSpeed = nowMonsterSkillInfo.m_fBulletSpeed;
						if (angleCanon.m_fSpeed >= 2f)
						{
							angleCanon.m_fSpeed = 2f;
						}
						angleCanon.m_posStart = canonBullet.transform.position;
						// The arc's control point sits 60% of the way to the landing point and 4.5
						// units up; speed is capped at 2 just above.
						angleCanon.m_posMiddle = Vector3.Lerp(canonBullet.transform.position, targetPos, 0.6f);
						angleCanon.m_posMiddle.y += 4.5f;
						angleCanon.m_posEnd = targetPos;
						BulletManager.GetClass().AddBullet(canonBullet);
					}
					angleOffset += 15f;
				}
			}
			else if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.MOVE_SMASH)
			{
				if (nowMonsterSkillInfo.m_motionData.effectData != null && nowMonsterSkillInfo.m_motionData.effectData.Length > 0)
				{
					GameObject smashEffect = UnityEngine.Object.Instantiate(nowMonsterSkillInfo.m_motionData.effectData[0].effectObject) as GameObject;
					smashEffect.transform.position = nowMonsterSkillInfo.m_motionData.effectData[0].StartTransform.position;
					smashEffect.transform.forward = base.transform.forward;
					smashEffect.transform.rotation = Quaternion.AngleAxis(m_fAtkDirection, Vector3.up);
				}
			}
			else if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.STAY_BULLET_DELAY)
			{
				// Spawns a lingering slow zone at the skill target chosen by SetSkillTarget, not
				// at the monster.
				GameObject stayBullet = UnityEngine.Object.Instantiate(nowMonsterSkillInfo.m_motionData.effectData[0].effectObject, m_posSkillTarget, Quaternion.identity) as GameObject;
				stayBullet.transform.position = m_posSkillTarget;
				stayBullet.transform.forward = base.transform.forward;
				BulletStayRange stayRange = stayBullet.GetComponent<BulletStayRange>();
				if (stayRange != null)
				{
					stayRange.m_fLifeTime = nowMonsterSkillInfo.m_fBulletLifeTime;
					stayRange.m_fAtkRange = nowMonsterSkillInfo.m_fAtkPowerRange;
					stayRange.m_bOnlyOnceMode = false;
					stayRange.m_bSubEffectActive = true;
					stayRange.m_bOwnerPlayer = false;
					// The zone's sub-effect is a 1-second move-speed drop with active rate 100 and
					// m_fMoveSpeedRate as its strength.
					HealthState slowState = new HealthState();
					slowState.m_fActiveRate = 100f;
					slowState.m_fApplyRate = nowMonsterSkillInfo.m_fMoveSpeedRate;
					slowState.m_healthState = E_HEALTH_STATE.DOWN_MOVE_SPEED;
					slowState.m_fLifeTime = 1f;
					stayRange.m_subEffectHealthState = slowState;
				}
				BulletManager.GetClass().AddBullet(stayBullet);
				RemoveTargetMaker();
			}
			else if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.AREA_STUN)
			{
				if (nowMonsterSkillInfo.m_motionData.effectData != null && nowMonsterSkillInfo.m_motionData.effectData.Length > 0)
				{
					GameObject stunEffect = UnityEngine.Object.Instantiate(nowMonsterSkillInfo.m_motionData.effectData[0].effectObject) as GameObject;
					stunEffect.transform.position = nowMonsterSkillInfo.m_motionData.effectData[0].StartTransform.position;
					stunEffect.transform.forward = base.transform.forward;
					stunEffect.transform.rotation = Quaternion.AngleAxis(m_fAtkDirection, Vector3.up);
				}
				// Stun reaches the hero only when the hero stands within m_fAtkPowerRange of the
				// monster at the moment the window opens, with m_fActiveStunRate as its active
				// rate.
				float heroDistance = UtilityEx.GetDistance(base.transform.position, HeroController.GetClass().transform.position);
				if (heroDistance <= nowMonsterSkillInfo.m_fAtkPowerRange)
				{
					HealthState stunState = new HealthState();
					stunState.m_fLifeTime = nowMonsterSkillInfo.m_fStunTime;
					stunState.m_fActiveRate = nowMonsterSkillInfo.m_fActiveStunRate;
					stunState.m_healthState = E_HEALTH_STATE.STUN;
					HeroController.GetClass().AddHealtState(stunState);
				}
				RemoveTargetMaker();
			}
			else if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.DRAG)
			{
				if (nowMonsterSkillInfo.m_motionData.effectData != null && nowMonsterSkillInfo.m_motionData.effectData.Length > 0)
				{
					GameObject dragEffect = UnityEngine.Object.Instantiate(nowMonsterSkillInfo.m_motionData.effectData[0].effectObject) as GameObject;
					dragEffect.transform.position = nowMonsterSkillInfo.m_motionData.effectData[0].StartTransform.position;
					dragEffect.transform.forward = base.transform.forward;
					dragEffect.transform.rotation = Quaternion.AngleAxis(m_fAtkDirection, Vector3.up);
				}
				// Pulls the hero from the current spot to the effect's start transform over
				// m_fDragTime; unlike AREA_STUN, no range test is made.
				HealthState dragState = new HealthState();
				dragState.m_fLifeTime = nowMonsterSkillInfo.m_fDragTime;
				dragState.m_fActiveRate = 100f;
				dragState.m_healthState = E_HEALTH_STATE.DRAGGED;
				dragState.m_posStartDragged = HeroController.GetClass().transform.position;
				dragState.m_posEndDragged = nowMonsterSkillInfo.m_motionData.effectData[0].StartTransform.position;
				HeroController.GetClass().AddHealtState(dragState);
			}
			else if (nowMonsterSkillInfo.m_skillType == E_MOB_SKILL_TYPE.AREA_FIRE)
			{
				// AREA_FIRE re-aims at the hero's current position, runs SortPos on the
				// appear-point list with it, then places a fire patch on each of the first three
				// entries, so the list must hold at least three points.
				m_posSkillTarget = HeroController.GetClass().transform.position;
				AreaManager.GetClass().GetNowMonsterWaveController().m_mobAppearPointList.SortPos(m_posSkillTarget);
				for (int i = 0; i < 3; i++)
				{
					Vector3 firePos = Vector3.zero;
					firePos = AreaManager.GetClass().GetNowMonsterWaveController().m_mobAppearPointList.m_listAppearPointInfo[i].m_pos;
					// Patches sit just above the ground at y 0.01, last 1.5 seconds, deal
					// m_fAtkPower and apply the same 1-second slow as STAY_BULLET_DELAY.
					firePos.y = 0.01f;
					GameObject fireObject = UnityEngine.Object.Instantiate(nowMonsterSkillInfo.m_motionData.effectData[0].effectObject, firePos, Quaternion.identity) as GameObject;
					fireObject.transform.position = firePos;
					fireObject.transform.forward = base.transform.forward;
					BulletStayRange fireRange = fireObject.GetComponent<BulletStayRange>();
					if (fireRange != null)
					{
						fireRange.m_fLifeTime = 1.5f;
						fireRange.m_fAtkRange = nowMonsterSkillInfo.m_fAtkPowerRange;
						fireRange.m_fAtkDSP = nowMonsterSkillInfo.m_fAtkPower;
						fireRange.m_bOnlyOnceMode = false;
						fireRange.m_bSubEffectActive = true;
						fireRange.m_bOwnerPlayer = false;
						HealthState fireSlowState = new HealthState();
						fireSlowState.m_fActiveRate = 100f;
						fireSlowState.m_fApplyRate = nowMonsterSkillInfo.m_fMoveSpeedRate;
						fireSlowState.m_healthState = E_HEALTH_STATE.DOWN_MOVE_SPEED;
						fireSlowState.m_fLifeTime = 1f;
						fireRange.m_subEffectHealthState = fireSlowState;
					}
					BulletManager.GetClass().AddBullet(fireObject);
				}
			}
		}
	}

	/// <summary>
	/// Spawns the current skill's bullets in a fan around _fAtkDirection from effectData[0]'s start
	/// point, 15 degrees apart or 30 for homing bullets. Example: 4 homing bullets start at offset
	/// -45, giving directions +45, +15, -15 and -45. Each bullet's speed is scaled by
	/// m_fPlaySpeedRate and the bullet is handed to BulletManager.
	/// </summary>
	public void FireBullet(float _fAtkDirection, MotionData _motionInfo, Vector3 _forward)
	{
		MonsterSkillInfo nowMonsterSkillInfo = GetNowMonsterSkillInfo();
		float angleGap = 15f;
		if (nowMonsterSkillInfo.m_bBulletHoming)
		{
			angleGap = 30f;
		}
		int bulletCount = nowMonsterSkillInfo.m_nBulletCount;
		float angleOffset = (bulletCount - 1) * angleGap / 2f;
		angleOffset *= -1f;
		if (bulletCount >= 24)
		{
			bulletCount = 24;
		}
		for (int i = 0; i < nowMonsterSkillInfo.m_nBulletCount; i++)
		{
			float direction = _fAtkDirection - angleOffset;
			GameObject bullet = UnityEngine.Object.Instantiate(_motionInfo.effectData[0].effectObject, _motionInfo.effectData[0].StartTransform.position, Quaternion.identity) as GameObject;
			bullet.transform.position = _motionInfo.effectData[0].StartTransform.position;
			bullet.transform.forward = _forward;
			// The object faces the centre direction; each bullet's own heading goes into
			// m_fDirection, shifted by 360.
			bullet.transform.rotation = Quaternion.AngleAxis(_fAtkDirection, Vector3.up);
			bullet.GetComponent<Bullet>().m_fLifeTime = nowMonsterSkillInfo.m_fBulletLifeTime;
			bullet.GetComponent<Bullet>().m_fDirection = direction + 360f;
			bullet.GetComponent<Bullet>().m_fSpeed = nowMonsterSkillInfo.m_fBulletSpeed * m_fPlaySpeedRate;
			bullet.GetComponent<Bullet>().m_AtkPower = nowMonsterSkillInfo.m_fAtkPower;
			if (nowMonsterSkillInfo.m_bBulletHoming)
			{
				// Homing bullets must carry a Homing component.
				Homing homing = bullet.GetComponent<Homing>();
				homing.m_fASpeed = nowMonsterSkillInfo.m_fBulletHomingSpeed;
			}
			BulletManager.GetClass().AddBullet(bullet);
			angleOffset += angleGap;
		}
	}

	public void FireStayBullet(float _fAtkDirection, MotionData _motionInfo, Vector3 _forward)
	{
		MonsterSkillInfo nowMonsterSkillInfo = GetNowMonsterSkillInfo();
		GameObject stayBullet = UnityEngine.Object.Instantiate(_motionInfo.effectData[0].effectObject) as GameObject;
		stayBullet.transform.position = _motionInfo.effectData[0].StartTransform.position;
		stayBullet.transform.forward = _forward;
		stayBullet.transform.rotation = Quaternion.AngleAxis(_fAtkDirection, Vector3.up);
		stayBullet.GetComponent<BulletStayRange>().m_fLifeTime = nowMonsterSkillInfo.m_fBulletLifeTime;
		stayBullet.GetComponent<BulletStayRange>().m_fAtkDSP = nowMonsterSkillInfo.m_fAtkPower;
		stayBullet.GetComponent<BulletStayRange>().m_fAtkRange = nowMonsterSkillInfo.m_fAtkPowerRange;
		BulletManager.GetClass().AddBullet(stayBullet);
	}

	/// <summary>
	/// Per-frame work of the current skill while the attack animation plays: it waits m_fDelayTime,
	/// then snaps facing and picks the target once, then moves the body or tests melee hits
	/// depending on the skill type.
	/// </summary>
	private void ProcSkill()
	{
		MonsterSkillInfo nowMonsterSkillInfo = GetNowMonsterSkillInfo();
		m_fNowSkillDelayTime += Time.deltaTime;
		if (m_fNowSkillDelayTime < nowMonsterSkillInfo.m_fDelayTime)
		{
			return;
		}
		if (m_bSetSkillTarget)
		{
			// Facing snaps without slerp before the target is read, so m_fAtkDirection matches the
			// aim.
			setLookTarget(false);
			SetSkillTarget();
			m_bSetSkillTarget = false;
		}
		switch (nowMonsterSkillInfo.m_skillType)
		{
		case E_MOB_SKILL_TYPE.SMASH:
			if (m_bActiveAtkCollision)
			{
				HeroController heroController = HeroController.GetClass();
				float angle = UtilityEx.GetRadian(base.gameObject.transform.position.x, base.gameObject.transform.position.z, heroController.transform.position.x, heroController.transform.position.z);
				angle = UtilityEx.GetDegree(angle);
				// Compares the facing angle with the bearing to the hero, wraps the difference into
				// one turn and folds it into one half-turn before the 45-degree cone test.
				angle = Mathf.Abs((m_fAtkDirection + 360f - angle) % 360f);
				if (angle > 180f)
				{
					angle = 360f - angle;
				}
				angle = Mathf.Abs(angle);
				// Example: facing 350 and bearing 10 give (350 + 360 - 10) % 360 = 340, folded to
				// 20, inside the cone. A hit also needs the hero within m_fAtkPowerRange.
				if (angle <= 45f)
				{
					if (UtilityEx.GetDistance(heroController.transform.position, base.gameObject.transform.position) <= nowMonsterSkillInfo.m_fAtkPowerRange)
					{
						heroController.AddDamage(nowMonsterSkillInfo.m_fAtkPower, true);
						m_bActiveAtkCollision = false;
					}
				}
			}
			break;
		case E_MOB_SKILL_TYPE.JUMP_SMASH:
		{
			m_fNowJumpTime += Time.deltaTime;
			float movingTime = nowMonsterSkillInfo.m_fMovingTime;
			// Fraction of the move completed; at 1 or more the monster snaps to the target and the
			// marker is removed. Example: m_fMovingTime 0.5 and 0.25 s elapsed place it halfway
			// along.
			float rate = m_fNowJumpTime / movingTime;
			if (rate >= 1f)
			{
				base.transform.position = m_posSkillTarget;
				RemoveTargetMaker();
			}
			else
			{
				base.transform.position = UtilityEx.GetVector3Lerp(m_posJumpStart, m_posSkillTarget, rate);
			}
			// Landing damage is tested once per window, since the flag is cleared whether or not
			// the hero was in range; a stun is added only when the skill's stun rate is nonzero.
			if (m_bActiveAtkCollision)
			{
				float fAtkPowerRange = nowMonsterSkillInfo.m_fAtkPowerRange;
				float fAtkPower = nowMonsterSkillInfo.m_fAtkPower;
				float heroDistance = UtilityEx.GetDistance(base.transform.position, HeroController.GetClass().transform.position);
				if (heroDistance <= fAtkPowerRange)
				{
					HeroController.GetClass().AddDamage(fAtkPower, true);
					if (nowMonsterSkillInfo.m_fActiveStunRate != 0f)
					{
						HealthState stunState = new HealthState();
						stunState.m_fLifeTime = nowMonsterSkillInfo.m_fStunTime;
						stunState.m_fActiveRate = nowMonsterSkillInfo.m_fActiveStunRate;
						stunState.m_healthState = E_HEALTH_STATE.STUN;
						HeroController.GetClass().AddHealtState(stunState);
					}
				}
				m_bActiveAtkCollision = false;
			}
			break;
		}
		// MOVE_SPIN only moves the body here, along the same path as JUMP_SMASH.
		case E_MOB_SKILL_TYPE.MOVE_SPIN:
		{
			m_fNowJumpTime += Time.deltaTime;
			float movingTime = nowMonsterSkillInfo.m_fMovingTime;
			float rate = m_fNowJumpTime / movingTime;
			if (rate >= 1f)
			{
				base.transform.position = m_posSkillTarget;
				RemoveTargetMaker();
			}
			else
			{
				base.transform.position = UtilityEx.GetVector3Lerp(m_posJumpStart, m_posSkillTarget, rate);
			}
			break;
		}
		case E_MOB_SKILL_TYPE.MOVE_SMASH:
		{
			m_fNowJumpTime += Time.deltaTime;
			float movingTime = nowMonsterSkillInfo.m_fMovingTime;
			float rate = m_fNowJumpTime / movingTime;
			if (rate >= 1f)
			{
				base.transform.position = m_posSkillTarget;
				RemoveTargetMaker();
			}
			else
			{
				base.transform.position = UtilityEx.GetVector3Lerp(m_posJumpStart, m_posSkillTarget, rate);
			}
			if (m_bActiveAtkCollision)
			{
				HeroController heroController = HeroController.GetClass();
				float angle = UtilityEx.GetRadian(base.gameObject.transform.position.x, base.gameObject.transform.position.z, heroController.transform.position.x, heroController.transform.position.z);
				angle = UtilityEx.GetDegree(angle);
				angle = Mathf.Abs((m_fAtkDirection + 360f - angle) % 360f);
				if (angle > 180f)
				{
					angle = 360f - angle;
				}
				angle = Mathf.Abs(angle);
				// Same angle fold as SMASH but with a narrower 30-degree cone, tested from the
				// moving position.
				if (angle <= 30f)
				{
					float heroDistance = UtilityEx.GetDistance(heroController.transform.position, base.gameObject.transform.position);
					if (heroDistance <= nowMonsterSkillInfo.m_fAtkPowerRange)
					{
						heroController.AddDamage(nowMonsterSkillInfo.m_fAtkPower, true);
						m_bActiveAtkCollision = false;
					}
				}
			}
			break;
		}
		// Ranged skills keep turning smoothly toward the target until their window opens and
		// clears m_bUsingSkillSetTarget.
		case E_MOB_SKILL_TYPE.ARROW:
			if (m_bUsingSkillSetTarget)
			{
				setLookTarget(true);
			}
			break;
		case E_MOB_SKILL_TYPE.MAGIC_BALL:
			if (m_bUsingSkillSetTarget)
			{
				setLookTarget(true);
			}
			break;
		case E_MOB_SKILL_TYPE.ANGLE_CANON:
			if (m_bUsingSkillSetTarget)
			{
				setLookTarget(true);
			}
			break;
		case E_MOB_SKILL_TYPE.STAY_BULLET_DELAY:
			if (m_bUsingSkillSetTarget)
			{
				setLookTarget(true);
			}
			break;
		case E_MOB_SKILL_TYPE.AREA_STUN:
			if (m_bUsingSkillSetTarget)
			{
				setLookTarget(true);
			}
			break;
		case E_MOB_SKILL_TYPE.DRAG:
			if (m_bUsingSkillSetTarget)
			{
				setLookTarget(true);
			}
			break;
		case E_MOB_SKILL_TYPE.AREA_FIRE:
			if (m_bUsingSkillSetTarget)
			{
				setLookTarget(true);
			}
			break;
		}
	}

	/// <summary>
	/// Chooses the aim point once per attack. Dashing skills stop 1.5 units short of the target on
	/// the monster's side and keep the monster's height. Example: monster at (10, 0, 0) and hero at
	/// the origin give a target of (1.5, 0, 0). Markers show where leaps and stay zones will land;
	/// AREA_STUN marks the monster's own spot.
	/// </summary>
	private void SetSkillTarget()
	{
		MonsterSkillInfo nowMonsterSkillInfo = GetNowMonsterSkillInfo();
		switch (nowMonsterSkillInfo.m_skillType)
		{
		case E_MOB_SKILL_TYPE.JUMP_SMASH:
			if (m_targetObject == null)
			{
				SelectHero();
			}
			m_posSkillTarget = m_targetObject.transform.position;
			Vector3 jumpOffset = base.gameObject.transform.position - m_posSkillTarget;
			jumpOffset.Normalize();
			jumpOffset *= 1f;
			m_posSkillTarget = m_posSkillTarget + jumpOffset * 1.5f;
			m_posSkillTarget.y = base.transform.position.y;
			m_posJumpStart = base.transform.position;
			CreateTargetMaker(m_posSkillTarget);
			break;
		case E_MOB_SKILL_TYPE.MOVE_SPIN:
			if (m_targetObject == null)
			{
				SelectHero();
			}
			m_posSkillTarget = m_targetObject.transform.position;
			Vector3 spinOffset = base.gameObject.transform.position - m_posSkillTarget;
			spinOffset.Normalize();
			spinOffset *= 1f;
			m_posSkillTarget = m_posSkillTarget + spinOffset * 1.5f;
			m_posSkillTarget.y = base.transform.position.y;
			m_posJumpStart = base.transform.position;
			CreateTargetMaker(m_posSkillTarget);
			break;
		case E_MOB_SKILL_TYPE.ANGLE_CANON:
			if (m_targetObject == null)
			{
				SelectHero();
			}
			m_posSkillTarget = m_targetObject.transform.position;
			break;
		case E_MOB_SKILL_TYPE.MOVE_SMASH:
		{
			if (m_targetObject == null)
			{
				SelectHero();
			}
			m_posSkillTarget = m_targetObject.transform.position;
			Vector3 smashOffset = base.gameObject.transform.position - m_posSkillTarget;
			smashOffset.Normalize();
			smashOffset *= 1f;
			m_posSkillTarget = m_posSkillTarget + smashOffset * 1.5f;
			m_posSkillTarget.y = base.transform.position.y;
			m_posJumpStart = base.transform.position;
			CreateTargetMaker(m_posSkillTarget);
			break;
		}
		case E_MOB_SKILL_TYPE.STAY_BULLET_DELAY:
			if (m_targetObject == null)
			{
				SelectHero();
			}
			m_posSkillTarget = m_targetObject.transform.position;
			CreateTargetMaker(m_posSkillTarget);
			break;
		case E_MOB_SKILL_TYPE.AREA_STUN:
			CreateTargetMakerSize10(base.transform.position);
			break;
		case E_MOB_SKILL_TYPE.AREA_FIRE:
			if (m_targetObject == null)
			{
				SelectHero();
			}
			m_posSkillTarget = m_targetObject.transform.position;
			break;
		case E_MOB_SKILL_TYPE.SMASH:
		case E_MOB_SKILL_TYPE.ARROW:
		case E_MOB_SKILL_TYPE.MAGIC_BALL:
		case E_MOB_SKILL_TYPE.HEAL:
			break;
		}
		// Clearing m_bAcitveSkill makes CheckActiveAttack refuse this slot until the flag is set
		// again.
		nowMonsterSkillInfo.m_bAcitveSkill = false;
	}

	/// <summary>
	/// Resets the per-attack timers when ATTACK begins and clears m_bAcitveSkill, as SetSkillTarget
	/// does.
	/// </summary>
	private void StartSkill()
	{
		m_bUsingSkillSetTarget = true;
		m_fNowSkillDelayTime = 0f;
		m_fNowJumpTime = 0f;
		MonsterSkillInfo nowMonsterSkillInfo = GetNowMonsterSkillInfo();
		nowMonsterSkillInfo.m_bAcitveSkill = false;
	}

	/// <summary>
	/// With bIgnoreCoolTime the answer is true at once; otherwise the delay check must pass and the
	/// slot's m_bAcitveSkill must be set.
	/// </summary>
	public bool CheckActiveAttack(bool bIgnoreCoolTime = false)
	{
		float atkDelay = GetAtkDelay();
		float curAtkDelay = GetCurAtkDelay();
		if (bIgnoreCoolTime)
		{
			return true;
		}
		if (curAtkDelay >= atkDelay)
		{
			MonsterSkillInfo nowMonsterSkillInfo = GetNowMonsterSkillInfo();
			if (nowMonsterSkillInfo.m_bAcitveSkill)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Like CheckActiveAttack, but also needs the target nearer than the current skill's activation
	/// range, even when the cool time is ignored.
	/// </summary>
	public bool CheckActiveAttackForNextAI(bool bIgnoreCoolTime = false)
	{
		float atkDelay = GetAtkDelay();
		float curAtkDelay = GetCurAtkDelay();
		if (bIgnoreCoolTime)
		{
			if (getTargetRange() < GetAtkRange())
			{
				return true;
			}
		}
		else if (curAtkDelay >= atkDelay && getTargetRange() < GetAtkRange())
		{
			MonsterSkillInfo nowMonsterSkillInfo = GetNowMonsterSkillInfo();
			if (nowMonsterSkillInfo.m_bAcitveSkill)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Cycles through the skill list. Example: with three entries the step goes 0, 1, 2, 0.
	/// </summary>
	public void AddAIStep()
	{
		m_nNowAIStep++;
		if (m_AiInfos.Length <= m_nNowAIStep)
		{
			m_nNowAIStep = 0;
		}
	}

	/// <summary>
	/// Two lookups: the AI step indexes m_AiInfos, and that value indexes m_skillInfos.
	/// </summary>
	public MonsterSkillInfo GetNowMonsterSkillInfo()
	{
		int skillIndex = m_AiInfos[m_nNowAIStep];
		return m_mobStatus.m_skillInfos[skillIndex];
	}

	/// <summary>
	/// Boss death close-up: saves the current camera into m_camInfoBase, then applies time scale,
	/// distance and damping from m_camInfoAppare with zero Z offset, centred on this monster.
	/// m_bCamDirection is set first, which makes SetDamage ignore hits and Update hold the agent in
	/// place.
	/// </summary>
	public void RunCamInfoDie()
	{
		InGameManager.GetClass().m_bCamDirection = true;
		MoveCamera moveCamera = Camera.main.GetComponent<MoveCamera>();
		if (moveCamera != null)
		{
			m_camInfoBase.m_fTimeScale = Time.timeScale;
			m_camInfoBase.m_fNextDistance = moveCamera.nextDistance;
			m_camInfoBase.m_fOffsetZ = moveCamera.fOffsetZ;
			m_camInfoBase.m_fMoveSpeed = moveCamera.moveDamping;
			Time.timeScale = m_camInfoAppare.m_fTimeScale;
			moveCamera.TargetObject = base.gameObject;
			moveCamera.nextDistance = m_camInfoAppare.m_fNextDistance;
			moveCamera.fOffsetZ = 0f;
			moveCamera.moveDamping = m_camInfoAppare.m_fMoveSpeed;
			if (m_camInfoAppare.m_fShakeCamTime != 0f)
			{
				moveCamera.RunShakeCam(m_camInfoAppare.m_fShakeCamTime);
			}
		}
	}

	/// <summary>
	/// Boss appear close-up: like RunCamInfoDie, but the distance to restore comes from the area's
	/// m_fCamDis, the appear Z offset is used, and the boss popup is opened.
	/// </summary>
	public void RunCamInfoAppare()
	{
		InGameManager.GetClass().m_bCamDirection = true;
		MoveCamera moveCamera = Camera.main.GetComponent<MoveCamera>();
		if (moveCamera != null)
		{
			m_camInfoBase.m_fTimeScale = Time.timeScale;
			m_camInfoBase.m_fNextDistance = AreaManager.GetClass().GetNowAreaInfo().m_fCamDis;
			m_camInfoBase.m_fOffsetZ = moveCamera.fOffsetZ;
			m_camInfoBase.m_fMoveSpeed = moveCamera.moveDamping;
			Time.timeScale = m_camInfoAppare.m_fTimeScale;
			moveCamera.TargetObject = base.gameObject;
			moveCamera.nextDistance = m_camInfoAppare.m_fNextDistance;
			moveCamera.fOffsetZ = m_camInfoAppare.m_fOffsetZ;
			moveCamera.moveDamping = m_camInfoAppare.m_fMoveSpeed;
			if (m_camInfoAppare.m_fShakeCamTime != 0f)
			{
				moveCamera.RunShakeCam(m_camInfoAppare.m_fShakeCamTime);
			}
		}
		InGameUIManager.GetClass().CreatePopupBossAppare();
	}

	/// <summary>
	/// Ends a close-up: time scale goes to 1 rather than the saved value, the camera follows the
	/// hero again with the saved distance, offset and damping, and m_bCamDirection is cleared even
	/// when no MoveCamera is found.
	/// </summary>
	public void ReleaseCamInfoAppare()
	{
		MoveCamera moveCamera = Camera.main.GetComponent<MoveCamera>();
		if (moveCamera != null)
		{
			Time.timeScale = 1f;
			moveCamera.TargetObject = HeroController.GetClass().gameObject;
			moveCamera.nextDistance = m_camInfoBase.m_fNextDistance;
			moveCamera.fOffsetZ = m_camInfoBase.m_fOffsetZ;
			moveCamera.moveDamping = m_camInfoBase.m_fMoveSpeed;
		}
		InGameManager.GetClass().m_bCamDirection = false;
	}

	/// <summary>
	/// A boss drops seven coins worth 14% of m_nDropGold each, truncated; example: 1000 gold gives
	/// seven coins of 140, 980 in total. Other monsters drop one coin with the full amount. Coins
	/// start 2 units above the monster.
	/// </summary>
	public void MakeGold()
	{
		if (m_bBoss)
		{
			for (int i = 0; i < 7; i++)
			{
				UnityEngine.Object coinPrefab = Resources.Load("Coins/DropCoin");
				Vector3 dropPos = base.transform.position;
				dropPos.y += 2f;
				GameObject coin = UnityEngine.Object.Instantiate(coinPrefab, dropPos, Quaternion.identity) as GameObject;
				coin.GetComponent<CoinEx>().m_nGold = (int)(m_mobStatus.m_nDropGold * 0.14f);
			}
		}
		else
		{
			UnityEngine.Object coinPrefab = Resources.Load("Coins/DropCoin");
			Vector3 dropPos = base.transform.position;
			dropPos.y += 2f;
			GameObject coin = UnityEngine.Object.Instantiate(coinPrefab, dropPos, Quaternion.identity) as GameObject;
			coin.GetComponent<CoinEx>().m_nGold = m_mobStatus.m_nDropGold;
		}
	}

	/// <summary>
	/// Range(0, 100) yields 0 to 99, and &lt;= 10 passes on 11 of them, an 11% chance. Each item
	/// restores 12% of the hero's max HP; a boss drops three, but only in infinity mode, and
	/// otherwise none.
	/// </summary>
	public void MakeHpItem()
	{
		if (UnityEngine.Random.Range(0, 100) <= 10)
		{
			UnityEngine.Object hpItemPrefab = Resources.Load("DropItem/DropItemHp");
			if (m_bBoss)
			{
				if (!MainGameManager.GetClass().m_bSelectInfinityMode)
				{
					return;
				}
				for (int i = 0; i < 3; i++)
				{
					Vector3 dropPos = base.transform.position;
					dropPos.y += 2f;
					GameObject hpItem = UnityEngine.Object.Instantiate(hpItemPrefab, dropPos, Quaternion.identity) as GameObject;
					hpItem.GetComponent<DropHpItem>().m_fHp = HeroController.GetClass().m_heroStatus.m_fMaxHp * 0.12f;
				}
			}
			else
			{
				Vector3 dropPos = base.transform.position;
				dropPos.y += 2f;
				GameObject hpItem = UnityEngine.Object.Instantiate(hpItemPrefab, dropPos, Quaternion.identity) as GameObject;
				hpItem.GetComponent<DropHpItem>().m_fHp = HeroController.GetClass().m_heroStatus.m_fMaxHp * 0.12f;
			}
		}
	}

	public void MakeGuardBall()
	{
	}

	public void AddHealtState(HealthState state)
	{
	}

	/// <summary>
	/// Ignored unless the game is in PLAY. Any call closes the attack window, even for the state
	/// already held; a real change also destroys the old motion's effects not marked
	/// m_bAlwaysCreate before the new state's setup runs.
	/// </summary>
	public void SetMonsterState(E_MONSTER_STATE state)
	{
		if (InGameManager.GetClass() == null)
		{
			return;
		}
		if (InGameManager.GetClass().m_nowGameState != E_INGAME_STATE.PLAY)
		{
			return;
		}
		SetAttackCrashActive(false);
		if (m_nowEenemyState == state)
		{
			return;
		}
		if (m_nowEenemyState != state && m_nowMotionData != null)
		{
			foreach (EffectData effect in m_nowMotionData.effectData)
			{
				if (!effect.m_bAlwaysCreate)
				{
					effect.DestoryEffect();
				}
			}
		}
		m_nowEenemyState = state;
		switch (m_nowEenemyState)
		{
		case E_MONSTER_STATE.HIT:
			m_fHitStayTime = 0f;
			SetAnimation(GetMotionData(E_MONSTER_STATE.HIT), false, true);
			break;
		// Death begins: drops, the boss camera, and the agent and CharacterController switched off
		// while the CapsuleCollider is switched on.
		case E_MONSTER_STATE.DOWN:
			MakeGold();
			MakeHpItem();
			MakeGuardBall();
			if (m_bBoss)
			{
				RunCamInfoDie();
			}
			m_NavMeshAgent.enabled = false;
			if (base.GetComponent<CharacterController>() != null)
			{
				base.GetComponent<CharacterController>().enabled = false;
			}
			base.GetComponent<CapsuleCollider>().enabled = true;
			SetAnimation(GetMotionData(E_MONSTER_STATE.DOWN), false, true);
			RemoveTargetMaker();
			break;
		case E_MONSTER_STATE.DIE:
			if (m_bBoss)
			{
				InGameUIManager.GetClass().ShowBossHpGauage(false, m_mobStatus.m_nMonsterIndex);
			}
			SetAnimation(GetMotionData(E_MONSTER_STATE.DIE), false, true);
			RemoveTargetMaker();
			break;
		case E_MONSTER_STATE.APPEAR:
			SetAnimation(GetMotionData(E_MONSTER_STATE.APPEAR), true, true);
			break;
		case E_MONSTER_STATE.IDLE:
			SetAnimation(GetMotionData(E_MONSTER_STATE.IDLE), true, true);
			SetMoveSpeed(m_mobStatus.m_fNowMoveSpeed);
			setLookTarget(true);
			break;
		case E_MONSTER_STATE.MOVE:
			SetAnimation(GetMotionData(E_MONSTER_STATE.MOVE), true, true);
			setLookTarget(false);
			SetMoveSpeed(m_mobStatus.m_fNowMoveSpeed);
			break;
		// WAIT_ATT backdates m_curAttackTime by two thirds of m_AttackDelayTime, so the first
		// attack comes after one third. Example: delay 0.6 gives a 0.2 s wait. A disabled agent is
		// re-enabled rather than stopped.
		case E_MONSTER_STATE.WAIT_ATT:
			m_bSetSkillTarget = true;
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.SetDestination(base.transform.position);
			}
			else
			{
				m_NavMeshAgent.enabled = true;
			}
			SetAnimation(GetMotionData(E_MONSTER_STATE.IDLE), true, true);
			m_curAttackTime = Time.time - m_AttackDelayTime / 3f * 2f;
			setLookTarget(true);
			break;
		// Each crash window i opens at StartTimes[i] and closes at EndTimes[i], both scaled by
		// m_fPlaySpeedRate. An EndTimes entry of 0 becomes start + 0.025 and is written back into
		// the motion data, so later attacks reuse it.
		case E_MONSTER_STATE.ATTACK:
		{
			m_bSetSkillTarget = true;
			m_bActiveAtkCollision = false;
			MotionData attackMotion = GetMotionData(E_MONSTER_STATE.ATTACK);
			SetAnimation(attackMotion, true, true);
			m_curAttackTime = Time.time;
			setLookTarget(false);
			for (int i = 0; i < attackMotion.Attack_Data.AttackCrashCount; i++)
			{
				TimerEx.GetClass().AddTimerExInfo(attackMotion.Attack_Data.StartTimes[i] * m_fPlaySpeedRate, 1, SetActiveAtk);
				if (attackMotion.Attack_Data.EndTimes[i] == 0f)
				{
					attackMotion.Attack_Data.EndTimes[i] = attackMotion.Attack_Data.StartTimes[i] + 0.025f;
				}
				TimerEx.GetClass().AddTimerExInfo(attackMotion.Attack_Data.EndTimes[i] * m_fPlaySpeedRate, 1, SetNonActiveAtk);
			}
			StartSkill();
			break;
		}
		case E_MONSTER_STATE.STUN:
			SetAnimation(GetMotionData(E_MONSTER_STATE.STUN), false, true);
			break;
		}
	}

	/// <summary>
	/// Ground marker at a fixed height of 0.47; its prefab is loaded once and cached in
	/// m_objTargetMaker.
	/// </summary>
	public void CreateTargetMaker(Vector3 pos)
	{
		pos.y = 0.47f;
		if (m_objTargetMaker == null)
		{
			m_objTargetMaker = Resources.Load("TargetMarker/crosshairMarker_2");
		}
		m_targetMaker = UnityEngine.Object.Instantiate(m_objTargetMaker, pos, Quaternion.identity) as GameObject;
	}

	/// <summary>
	/// Larger area marker used by AREA_STUN, placed at height 0.03; its prefab is loaded on every
	/// call.
	/// </summary>
	public void CreateTargetMakerSize10(Vector3 pos)
	{
		pos.y = 0.03f;
		UnityEngine.Object markerPrefab = Resources.Load("TargetMarker/crosshairMarker_3");
		m_targetMaker = UnityEngine.Object.Instantiate(markerPrefab, pos, Quaternion.identity) as GameObject;
	}

	/// <summary>
	/// Does nothing when no marker exists, so many states can call it freely.
	/// </summary>
	public void RemoveTargetMaker()
	{
		if (!(m_targetMaker == null))
		{
			m_targetMaker.GetComponent<TargetMarker>().RunDestory();
			m_targetMaker = null;
		}
	}

	/// <summary>
	/// Runs only in PLAY. While paused or during a camera close-up the agent is told to stay put,
	/// and pause also skips the rest of the frame. StartCoroutine runs CoMonsterUpdate up to its
	/// yield at once, so MonsterUpdate runs in this same frame.
	/// </summary>
	private void Update()
	{
		if (InGameManager.GetClass().m_nowGameState != E_INGAME_STATE.PLAY)
		{
			return;
		}
		if (MainGameManager.GetClass().m_bPause)
		{
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.SetDestination(base.transform.position);
			}
			return;
		}
		if (InGameManager.GetClass().m_bCamDirection && m_NavMeshAgent.enabled)
		{
			m_NavMeshAgent.SetDestination(base.transform.position);
		}
		StartCoroutine(CoMonsterUpdate());
	}

	private IEnumerator CoMonsterUpdate()
	{
		MonsterUpdate();
		yield return null;
	}

	/// <summary>
	/// Per-frame order: state machine, stay sound, HP gauge, then hit flash. The flash raises
	/// shininess to 20 while m_fHitStayTime is below m_fHitStayTimeMax and sets it back to 2 once
	/// reached; with 0.06 at 60 fps it stays bright for about three frames.
	/// </summary>
	private void MonsterUpdate()
	{
		m_stateUpdateTime += Time.deltaTime;
		ProcMonsterState();
		ProcMotionStayFxSound();
		OnUpdateHpGauage();
		if (!m_bChangeHitColor)
		{
			m_fNowHitColorGap = m_fHitColorGap;
			return;
		}
		m_fNowHitColorGap += Time.deltaTime;
		if (m_fNowHitColorGap >= m_fHitColorGap)
		{
			m_fHitStayTime += Time.deltaTime;
			if (m_fHitStayTime >= m_fHitStayTimeMax)
			{
				foreach (Material material in m_skmr.materials)
				{
					material.SetFloat("_Shininess", 2f);
				}
				m_bChangeHitColor = false;
				m_fNowHitColorGap = 0f;
			}
			else
			{
				foreach (Material material in m_skmr.materials)
				{
					material.SetFloat("_Shininess", 20f);
				}
			}
		}
	}

	/// <summary>
	/// One step of the state machine per frame; most states hold the agent in place by setting its
	/// destination to its own position, and several leave when their animation ends.
	/// </summary>
	private void ProcMonsterState()
	{
		switch (m_nowEenemyState)
		{
		// Non-boss monsters face the hero at once while appearing; bosses keep their pose. When
		// the animation ends a boss also ends its camera close-up and shows its HP bar.
		case E_MONSTER_STATE.APPEAR:
			if (!m_bBoss)
			{
				FindHero();
				setLookTarget(false, m_pHero.transform.position);
			}
			if (!m_animation.isPlaying)
			{
				SetMonsterState(E_MONSTER_STATE.IDLE);
				if (m_bBoss)
				{
					ReleaseCamInfoAppare();
					InGameUIManager.GetClass().ShowBossHpGauage(true, m_mobStatus.m_nMonsterIndex);
				}
			}
			break;
		// IDLE lasts one frame: it goes straight to MOVE or WAIT_ATT by comparing the distance
		// with the current skill's range.
		case E_MONSTER_STATE.IDLE:
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.speed = 0f;
				m_NavMeshAgent.SetDestination(base.transform.position);
			}
			SetMoveSpeed(m_mobStatus.m_fNowMoveSpeed);
			setLookTarget(true);
			if (getTargetRange() >= GetAtkRange())
			{
				SetMonsterState(E_MONSTER_STATE.MOVE);
			}
			else
			{
				SetMonsterState(E_MONSTER_STATE.WAIT_ATT);
			}
			break;
		// While out of range, a non-boss whose current skill is not ready moves on to the next
		// skill, whose range may differ; bosses keep chasing with the same skill.
		case E_MONSTER_STATE.MOVE:
			m_NavMeshAgent.enabled = true;
			SelectHero();
			setLookTarget(false);
			if (getTargetRange() < GetAtkRange())
			{
				SetMonsterState(E_MONSTER_STATE.WAIT_ATT);
			}
			else if (!CheckActiveAttackForNextAI() && !m_bBoss)
			{
				AddAIStep();
			}
			break;
		// Attacks once m_AttackDelayTime has passed since m_curAttackTime if the skill is ready;
		// otherwise a non-boss tries the next skill.
		case E_MONSTER_STATE.WAIT_ATT:
		{
			setLookTarget(true);
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.speed = 0f;
				m_NavMeshAgent.SetDestination(base.transform.position);
			}
			float elapsed = Time.time - m_curAttackTime;
			if (elapsed >= m_AttackDelayTime)
			{
				if (CheckActiveAttack())
				{
					SetMonsterState(E_MONSTER_STATE.ATTACK);
				}
				else if (!m_bBoss)
				{
					AddAIStep();
				}
			}
			break;
		}
		// Skill work runs while the attack animation plays. When it stops, the next skill is
		// chosen first so the range test uses the new skill, and m_curAttackTime is reset after
		// SetMonsterState, overriding the WAIT_ATT backdating so the full delay applies.
		case E_MONSTER_STATE.ATTACK:
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.speed = 0f;
				m_NavMeshAgent.SetDestination(base.transform.position);
			}
			if (!m_animation.isPlaying)
			{
				AddAIStep();
				if (getTargetRange() >= GetAtkRange())
				{
					SetMonsterState(E_MONSTER_STATE.MOVE);
				}
				else
				{
					SetMonsterState(E_MONSTER_STATE.WAIT_ATT);
				}
				m_curAttackTime = Time.time;
				SetAttackCrashActive(false);
			}
			else
			{
				ProcSkill();
			}
			break;
		case E_MONSTER_STATE.HIT:
			if (!m_animation.isPlaying)
			{
				SetMonsterState(E_MONSTER_STATE.IDLE);
			}
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.SetDestination(base.transform.position);
			}
			break;
		// Keeps the window closed every frame while falling; DIE follows once the fall animation
		// ends.
		case E_MONSTER_STATE.DOWN:
			SetAttackCrashActive(false);
			if (!m_animation.isPlaying)
			{
				SetMonsterState(E_MONSTER_STATE.DIE);
			}
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.SetDestination(base.transform.position);
			}
			break;
		case E_MONSTER_STATE.DIE:
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.SetDestination(base.transform.position);
			}
			// m_bDestory: the destroy coroutine has started already.
			if (!m_animation.isPlaying && !m_bDestory)
			{
				// The mesh is hidden at once; RunDestory then runs with no delay.
				m_skmr.enabled = false;
				if (m_bBoss)
				{
					ReleaseCamInfoAppare();
					if (MainGameManager.GetClass().m_bSelectInfinityMode)
					{
						SoundBGMManager.GetClass().PlayBgm(8);
					}
				}
				StartCoroutine(RunDestory(0f));
			}
			break;
		// SetMonsterState ignores the state already held, so this call only closes the attack
		// window; leaving STUN needs another SetMonsterState call.
		case E_MONSTER_STATE.STUN:
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.SetDestination(base.transform.position);
			}
			SetMonsterState(E_MONSTER_STATE.STUN);
			break;
		}
	}

	/// <summary>
	/// Fills live stats from the base table scaled by the wave's rates: HP, move speed capped at
	/// 8.5, gold truncated to an int, and an attack delay at or below 0.01 set to 0.
	/// </summary>
	public void SetMobStat(WaveState state)
	{
		DTMobBaseInfo baseInfo = GameDataManager.GetClass().GetDTMobBaseInfo(m_mobStatus.m_nMonsterIndex);
		m_mobStatus.m_fMaxHp = baseInfo.m_fHp * state.m_fHpRate;
		m_mobStatus.m_fNowHp = baseInfo.m_fHp * state.m_fHpRate;
		m_mobStatus.m_fNowMoveSpeed = baseInfo.m_fMoveSpeed * state.m_fMoveSpeedRate;
		if (m_mobStatus.m_fNowMoveSpeed >= 8.5)
		{
			m_mobStatus.m_fNowMoveSpeed = 8.5f;
		}
		m_mobStatus.m_fCriticalRate = baseInfo.m_fCriticalRate;
		m_mobStatus.m_nDropGold = (int)(baseInfo.m_fDropGold * state.m_fGoldRate);
		m_mobStatus.m_fDropGoldRate = 100f;
		m_AttackDelayTime = baseInfo.m_fAtkDelay * state.m_fAtkDelayRate;
		if (m_AttackDelayTime <= 0.01f)
		{
			m_AttackDelayTime = 0f;
		}
		// Copies AI steps up to the first -1 or the array end. Example: [2, 0, 1, -1, -1] gives
		// m_AiInfos [2, 0, 1].
		DTMobAIInfo aiInfo = GameDataManager.GetClass().GetDTMobAIInfo(baseInfo.m_nAIIndex);
		int aiCount = 0;
		for (int i = 0; i < aiInfo.m_nRunAIValues.Length && aiInfo.m_nRunAIValues[i] != -1; i++)
		{
			aiCount++;
		}
		m_AiInfos = new int[aiCount];
		for (int j = 0; j < aiCount; j++)
		{
			m_AiInfos[j] = aiInfo.m_nRunAIValues[j];
		}
		// Slot k of m_skillInfos is filled from table skill k; -1 skips the slot, and a type
		// mismatch logs an error and leaves the slot unchanged.
		for (int k = 0; k < baseInfo.m_nSkillIndexs.Length; k++)
		{
			if (baseInfo.m_nSkillIndexs[k] != -1)
			{
				DTMobSkillInfo skillInfo = GameDataManager.GetClass().GetDTMobSkillInfo(baseInfo.m_nSkillIndexs[k]);
				if (m_mobStatus.m_skillInfos[k].m_skillType != skillInfo.m_skillType)
				{
					Debug.LogError("몬스터 스킬타입이 다름!!");
					continue;
				}
				m_mobStatus.m_skillInfos[k].m_fActiveAtkRange = skillInfo.m_fActiveAtkRange;
				m_mobStatus.m_skillInfos[k].m_fAtkPower = skillInfo.m_fAtkPower * state.m_fAtkPowerRate;
				m_mobStatus.m_skillInfos[k].m_fAtkPowerRange = skillInfo.m_fAtkPowerRange;
				m_mobStatus.m_skillInfos[k].m_fMoveSpeedRate = skillInfo.m_fMoveSpeedRate;
				m_mobStatus.m_skillInfos[k].m_fBulletSpeed = skillInfo.m_fBulletSpeed * state.m_fBulletSpeedRate;
				// Bullet count is truncated, then capped at 9. Example: 5 bullets at rate 1.5 give
				// 7; at rate 2 they give 10, capped to 9.
				m_mobStatus.m_skillInfos[k].m_nBulletCount = (int)(skillInfo.m_nBulletCount * state.m_fBulletCountRate);
				if (m_mobStatus.m_skillInfos[k].m_nBulletCount >= 9)
				{
					m_mobStatus.m_skillInfos[k].m_nBulletCount = 9;
				}
				m_mobStatus.m_skillInfos[k].m_bBulletHoming = skillInfo.m_bBulletHoming;
				m_mobStatus.m_skillInfos[k].m_fBulletHomingSpeed = skillInfo.m_fBulletHomingSpeed;
				m_mobStatus.m_skillInfos[k].m_fRecoveryHpRate = skillInfo.m_fRecoveryHpRate;
				m_mobStatus.m_skillInfos[k].m_fRecoveryHpRange = skillInfo.m_fRecoveryHpRange;
				// Cool time starts full: both the max and the current value get the scaled amount.
				m_mobStatus.m_skillInfos[k].m_fMaxCoolTime = skillInfo.m_fMaxCoolTime * state.m_fCoolTimeRate;
				m_mobStatus.m_skillInfos[k].m_fNowCoolTime = skillInfo.m_fMaxCoolTime * state.m_fCoolTimeRate;
				m_mobStatus.m_skillInfos[k].m_fActiveStunRate = skillInfo.m_fActiveStunRate;
				m_mobStatus.m_skillInfos[k].m_fStunTime = skillInfo.m_fStunTime;
				m_mobStatus.m_skillInfos[k].m_fDragTime = skillInfo.m_fDragTime;
			}
		}
	}

	/// <summary>
	/// Hit flash timing: a 0.03 s gap and a 0.06 s flash, doubled to 0.12 s when the selected hero
	/// is FUTURE_GUN_MAN.
	/// </summary>
	private void Start()
	{
		m_fNowHitColorGap = 0f;
		m_fHitColorGap = 0.03f;
		m_fHitStayTime = 0f;
		HeroInfo nowSelectHeroInfo = MainGameManager.GetClass().m_playInfo.GetNowSelectHeroInfo();
		m_fHitStayTimeMax = ((nowSelectHeroInfo.m_heroType != E_HERO_TYPE.FUTURE_GUN_MAN) ? 0.06f : 0.12f);
	}

	/// <summary>
	/// A boss spawned during play starts its camera close-up, music and an effect sound chosen by
	/// hero type. Components are then cached and APPEAR is set; outside PLAY, SetMonsterState
	/// ignores that call.
	/// </summary>
	private void Awake()
	{
		if (InGameManager.GetClass() != null && InGameManager.GetClass().m_nowGameState == E_INGAME_STATE.PLAY && m_bBoss)
		{
			RunCamInfoAppare();
			SoundBGMManager.GetClass().PlayBgm(5);
			if (HeroController.GetClass().m_heroStatus.m_heroType == E_HERO_TYPE.FUTURE_GUN_MAN)
			{
				SoundFXManager.GetClass().PlayFx(21, true);
			}
			else
			{
				SoundFXManager.GetClass().PlayFx(18, true);
			}
		}
		// m_skmr must be assigned beforehand; its first material's colour is saved for ChangeColor
		// and ActiveMonsterControler.
		m_initColor = m_skmr.materials[0].color;
		m_mobStatus = GetComponent<MonsterStatus>();
		m_NavMeshAgent = GetComponent<NavMeshAgent>();
		m_NavMeshAgent.collider.isTrigger = false;
		m_NavMeshAgent.SetDestination(base.transform.position);
		SetMonsterState(E_MONSTER_STATE.APPEAR);
		m_fStartHeight = base.transform.position.y;
		SetAttackCrashActive(false);
	}

	/// <summary>
	/// Picks the hero when no target is set, then returns the full 3D distance to it.
	/// </summary>
	public float getTargetRange()
	{
		if (m_targetObject == null)
		{
			SelectHero();
		}
		return Vector3.Distance(base.transform.position, m_targetObject.transform.position);
	}

	public float getTargetRange(Vector3 pos)
	{
		return Vector3.Distance(base.transform.position, pos);
	}

	/// <summary>
	/// Turns toward m_targetObject and stores the world yaw: atan2 of the local point gives the
	/// bearing relative to current facing, and adding the current yaw makes it absolute. Slerp at
	/// 35 * deltaTime turns part way each frame, about 0.58 at 60 fps; otherwise it snaps. With no
	/// target nothing changes.
	/// </summary>
	private void setLookTarget(bool bSlerp)
	{
		if (m_targetObject == null)
		{
			return;
		}
		float angle = 0f;
		Vector3 localTarget = base.transform.InverseTransformPoint(m_targetObject.transform.position);
		angle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg + base.transform.eulerAngles.y + angle;
		Quaternion lookRotation = Quaternion.Euler(0f, angle, 0f);
		if (bSlerp)
		{
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, lookRotation, 35f * Time.deltaTime);
		}
		else
		{
			base.transform.rotation = lookRotation;
		}
		m_fAtkDirection = angle;
		// Wraps the yaw into [0, 360]. Example: -30 becomes 330 and 400 becomes 40.
		while (true)
		{
			bool bNormalized = false;
			if (m_fAtkDirection < 0f)
			{
				m_fAtkDirection += 360f;
			}
			else if (m_fAtkDirection > 360f)
			{
				m_fAtkDirection -= 360f;
			}
			else
			{
				bNormalized = true;
			}
			if (bNormalized)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Same as the other overload but for a fixed point, with a slower 10 * deltaTime slerp; APPEAR
	/// uses it to face the hero.
	/// </summary>
	private void setLookTarget(bool bSlerp, Vector3 posTarget)
	{
		float angle = 0f;
		Vector3 localTarget = base.transform.InverseTransformPoint(posTarget);
		angle = Mathf.Atan2(localTarget.x, localTarget.z) * Mathf.Rad2Deg + base.transform.eulerAngles.y + angle;
		Quaternion lookRotation = Quaternion.Euler(0f, angle, 0f);
		if (bSlerp)
		{
			base.transform.rotation = Quaternion.Slerp(base.transform.rotation, lookRotation, 10f * Time.deltaTime);
		}
		else
		{
			base.transform.rotation = lookRotation;
		}
		m_fAtkDirection = angle;
		while (true)
		{
			bool bNormalized = false;
			if (m_fAtkDirection < 0f)
			{
				m_fAtkDirection += 360f;
			}
			else if (m_fAtkDirection > 360f)
			{
				m_fAtkDirection -= 360f;
			}
			else
			{
				bNormalized = true;
			}
			if (bNormalized)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Applies the clip's wrap mode and speed, blends or cuts to it, records it as m_nowMotionData,
	/// plays start sounds (one at random or all) and, when asked, spawns its non-bullet effects. A
	/// null motion does nothing.
	/// </summary>
	public void SetAnimation(MotionData motion, bool bCrossFade, bool bMakeFx)
	{
		if (motion == null)
		{
			return;
		}

		m_animation[motion.ani_Name].wrapMode = motion.Wrap;
		m_animation[motion.ani_Name].speed = motion.AniSpeed;
		if (bCrossFade)
		{
			m_animation.CrossFade(motion.ani_Name);
		}
		else
		{
			m_animation.Play(motion.ani_Name);
		}
		m_nowMotionData = motion;
		if (m_nowMotionData.fxSoundIndexForStarts != null)
		{
			if (m_nowMotionData.fxSoundRandomPlayForStarts)
			{
				int index = UnityEngine.Random.Range(0, m_nowMotionData.fxSoundIndexForStarts.Length);
				SoundFXManager.GetClass().PlayFx(m_nowMotionData.fxSoundIndexForStarts[index], true);
			}
			else
			{
				foreach (int nFxIndex in m_nowMotionData.fxSoundIndexForStarts)
				{
					SoundFXManager.GetClass().PlayFx(nFxIndex, true);
				}
			}
		}
		if (bMakeFx)
		{
			AddMotionEffect();
		}
	}

	public bool IsPlayAnimation(MotionData motion)
	{
		if (motion == null)
		{
			return false;
		}
		return m_animation.IsPlaying(motion.ani_Name);
	}

	private void AddMotionEffect()
	{
		AddMotionEffect(m_nowMotionData);
	}

	/// <summary>
	/// Bullet effects are skipped because skill code spawns them when a window opens; the rest are
	/// reset and attached to this transform.
	/// </summary>
	private void AddMotionEffect(MotionData motion)
	{
		if (motion == null)
		{
			return;
		}
		if (motion.effectData == null)
		{
			return;
		}
		for (int i = 0; i < motion.effectData.Length; i++)
		{
			if (!motion.effectData[i].isBullet)
			{
				motion.effectData[i].InitEffectData();
				motion.effectData[i].AddEffect(base.transform);
			}
		}
	}

	/// <summary>
	/// Hits are ignored after play ends, during close-ups, at zero HP, and while falling, dead or
	/// appearing. A baseDamage of -1 kills outright. dirBullet is a boxed Vector3 direction or
	/// null.
	/// </summary>
	public void SetDamage(AttackInfo pAttInfo, float baseDamage, object dirBullet = null, bool bMove = true, bool bCritical = false, bool bRunHit = false)
	{
		if (InGameManager.GetClass().m_bEndPlay)
		{
			return;
		}
		if (InGameManager.GetClass().m_bCamDirection)
		{
			return;
		}
		if (m_mobStatus.m_fNowHp <= 0f)
		{
			return;
		}
		if (m_nowEenemyState == E_MONSTER_STATE.DOWN || m_nowEenemyState == E_MONSTER_STATE.DIE || m_nowEenemyState == E_MONSTER_STATE.APPEAR)
		{
			return;
		}
		CreateDamageText(baseDamage, bCritical);
		if (baseDamage == -1f)
		{
			m_mobStatus.m_fNowHp = 0f;
		}
		else
		{
			m_mobStatus.m_fNowHp -= baseDamage;
		}
		if (m_mobStatus.m_fNowHp <= 0f)
		{
			m_bRemoveMobList = true;
			BulletManager.GetClass().ClearBulletTarget(base.gameObject);
			m_mobStatus.m_fNowHp = 0f;
			SetMonsterState(E_MONSTER_STATE.DOWN);
			// Knockback of 2.6 to 3.9 units, since Range(1, 15) gives 1 to 14, times 0.1; the
			// tween lasts half the distance in seconds, 1.3 to 1.95.
			float pushDistance = 2.5f + UnityEngine.Random.Range(1, 15) * 0.1f;
			Vector3 monsterPos = base.gameObject.transform.position;
			Vector3 hitPos;
			if (dirBullet == null)
			{
				// With no bullet direction the hero's position is the hit point: push away from it.
				hitPos = HeroController.GetClass().gameObject.transform.position;
				bMove = false;
			}
			else
			{
				hitPos = (Vector3)dirBullet;
			}
			monsterPos.y = 0f;
			hitPos.y = 0f;
			Vector3 pushVector = Vector3.zero;
			// With bMove the bullet direction itself is scaled; otherwise the push runs from the
			// hit point through the monster on the ground plane.
			if (bMove)
			{
				pushVector = hitPos * pushDistance;
			}
			else
			{
				pushVector = monsterPos - hitPos;
				pushVector.Normalize();
				pushVector *= pushDistance;
			}
			Vector3 pushTarget = base.gameObject.transform.position + pushVector;
			iTween.MoveTo(base.gameObject, pushTarget, pushDistance / 2f);
			// The monster turns against the push, facing where the hit came from.
			Vector3 lookDir = pushVector.normalized;
			lookDir.x *= -1f;
			lookDir.y *= -1f;
			lookDir.z *= -1f;
			base.transform.forward = lookDir;
		}
		else if (m_animation.isPlaying)
		{
			// A surviving monster flashes only while an animation is playing; a flash already
			// running is not restarted.
			if (!m_bChangeHitColor)
			{
				m_bChangeHitColor = true;
				m_fHitStayTime = 0f;
			}
			if (bRunHit)
			{
				// bRunHit needs dirBullet to be non-null, because it is unboxed here.
				CancelMotion((Vector3)dirBullet);
			}
		}
	}

	/// <summary>
	/// Interrupts an attack: enters HIT, removes pending SetActiveAtk timers, pushes along
	/// dirBullet in 0.15 s by 3.0 to 5.4 units (Range(0, 25) gives 0 to 24), clears the marker and
	/// moves to the next skill. dirBullet is not normalized, so its length scales the push.
	/// </summary>
	public void CancelMotion(Vector3 dirBullet)
	{
		SetMonsterState(E_MONSTER_STATE.HIT);
		TimerEx.GetClass().DelTimerExInfo(SetActiveAtk);
		float pushDistance = 3f + UnityEngine.Random.Range(0, 25) * 0.1f;
		Vector3 hitDir = dirBullet;
		hitDir.y = 0f;
		Vector3 pushVector = Vector3.zero;
		pushVector = hitDir * pushDistance;
		Vector3 pushTarget = base.gameObject.transform.position + pushVector;
		iTween.MoveTo(base.gameObject, pushTarget, 0.15f);
		Vector3 lookDir = pushVector.normalized;
		lookDir.x *= -1f;
		lookDir.y *= -1f;
		lookDir.z *= -1f;
		base.transform.forward = lookDir;
		RemoveTargetMaker();
		AddAIStep();
	}

	/// <summary>
	/// Caches the hero's GameObject when a HeroController exists.
	/// </summary>
	public void FindHero()
	{
		HeroController heroController = HeroController.GetClass();
		if ((bool)heroController)
		{
			m_pHero = heroController.gameObject;
		}
	}

	/// <summary>
	/// Targets the hero and, if the agent is on, sends it there; MOVE calls this every frame, so
	/// the destination follows the hero.
	/// </summary>
	public void SelectHero()
	{
		if (m_pHero == null)
		{
			FindHero();
		}
		if (!(m_pHero == null))
		{
			m_targetObject = m_pHero;
			if (m_NavMeshAgent.enabled)
			{
				m_NavMeshAgent.SetDestination(m_targetObject.transform.position);
			}
		}
	}

	/// <summary>
	/// Tints the first material for _delay seconds, then restores the colour saved in Awake.
	/// </summary>
	private IEnumerator ChangeColor(float _delay, Color _color)
	{
		m_skmr.materials[0].color = _color;
		yield return new WaitForSeconds(_delay);
		m_skmr.materials[0].color = m_initColor;
	}

	public float GetAtkPower()
	{
		float atkPower = 0f;
		return atkPower;
	}

	public float GetCurAtkDelay()
	{
		float curAtkDelay = 0f;
		return curAtkDelay * m_fPlaySpeedRate;
	}

	public float GetAtkDelay()
	{
		float atkDelay = 0f;
		return atkDelay + atkDelay * m_fPlaySpeedRate;
	}

	/// <summary>
	/// Activation range of the current skill, used by every in-range test in this class.
	/// </summary>
	public float GetAtkRange()
	{
		return GetNowMonsterSkillInfo().m_fActiveAtkRange;
	}

	private IEnumerator AllStopAni(float _fDelay)
	{
		yield return new WaitForSeconds(_fDelay);
		m_animation.Stop();
		m_animation.animation.Stop();
	}

	/// <summary>
	/// The flag is set before the wait so the DIE branch cannot start a second run. While the hero
	/// lives, child effects are torn down first; the object is destroyed either way.
	/// </summary>
	private IEnumerator RunDestory(float _fDelay)
	{
		m_bDestory = true;
		yield return new WaitForSeconds(_fDelay);
		if (HeroController.GetClass().m_nowState != E_HERO_ACTION_STATE.DIE)
		{
			m_NavMeshAgent.enabled = true;
			base.transform.position = new Vector3(9999f, 9999f, 9999f);
			foreach (EffectData effectData in base.gameObject.GetComponentsInChildren<EffectData>())
			{
				if (!(effectData == null))
				{
					effectData.DestoryEffect();
				}
			}
		}
		DestoryEffects();
		UnityEngine.Object.DestroyObject(base.gameObject);
	}

	/// <summary>
	/// Readies the monster for reuse: mesh shown, destroy flag cleared, colour restored, collider
	/// on and height set to 0.3.
	/// </summary>
	public void ActiveMonsterControler(bool bSummon = false)
	{
		m_skmr.enabled = true;
		m_bDestory = false;
		m_skmr.materials[0].color = m_initColor;
		base.GetComponentInChildren<CapsuleCollider>().enabled = true;
		Vector3 position = base.transform.position;
		position.y = 0.3f;
		base.transform.position = position;
	}

	/// <summary>
	/// Non-attack motions are looked up by the state's enum value, so m_motionDatas must follow
	/// E_MONSTER_STATE order; ATTACK uses the current skill's motion.
	/// </summary>
	public MotionData GetMotionData(E_MONSTER_STATE _motionType)
	{
		if (_motionType == E_MONSTER_STATE.ATTACK)
		{
			return GetNowMonsterSkillInfo().m_motionData;
		}
		return m_motionDatas[(int)_motionType];
	}

	/// <summary>
	/// Speed is scaled by m_fPlaySpeedRate and written to both the field and the agent.
	/// </summary>
	public void SetMoveSpeed(float _fSpeed)
	{
		float addSpeed = 0f;
		m_MoveSpeed = (_fSpeed + addSpeed) * m_fPlaySpeedRate;
		m_NavMeshAgent.speed = (_fSpeed + addSpeed) * m_fPlaySpeedRate;
	}

	/// <summary>
	/// Restores the height recorded in Awake.
	/// </summary>
	private void SetStayHeight()
	{
		Vector3 position = base.transform.position;
		position.y = m_fStartHeight;
		base.transform.position = position;
	}

	/// <summary>
	/// Half the renderer's bounding-box height; the heal effect is placed this far plus 0.1 above a
	/// monster's position.
	/// </summary>
	public float GetModelHeight()
	{
		return m_skmr.bounds.extents.y;
	}

	public Vector3 GetModelBounds()
	{
		return m_skmr.bounds.extents;
	}

	private void OnCollisionStay(Collision collision)
	{
	}

	public void DestoryEffects()
	{
	}

	/// <summary>
	/// True while the target is nearer than the current skill's activation range.
	/// </summary>
	public bool CheckNowSkillRange()
	{
		bool result = true;
		if (getTargetRange() >= GetAtkRange())
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Aims 10 units past the target along the line from the monster. Example: monster at the
	/// origin and target at (5, 0, 0) give (15, 0, 0). m_targetObject must be set.
	/// </summary>
	public void SetOnRushTargetPosition()
	{
		m_posSkillTarget = m_targetObject.transform.position;
		Vector3 rushDir = base.gameObject.transform.position - m_posSkillTarget;
		rushDir.Normalize();
		rushDir *= 10f;
		m_posSkillTarget -= rushDir;
	}

	/// <summary>
	/// Called every frame with the motion's stay sound and false, unlike the true passed for start
	/// sounds.
	/// </summary>
	public void ProcMotionStayFxSound()
	{
		if (!(m_nowMotionData == null))
		{
			SoundFXManager.GetClass().PlayFx(m_nowMotionData.fxSoundIndexForStay, false);
		}
	}

	/// <summary>
	/// Pausing sets the clip speed to 0; resuming restores AniSpeed scaled by m_fPlaySpeedRate.
	/// m_nowMotionData must be set.
	/// </summary>
	public void PauseAnimation(bool bPause)
	{
		if (bPause)
		{
			m_animation[m_nowMotionData.ani_Name].speed = 0f;
		}
		else
		{
			m_animation[m_nowMotionData.ani_Name].speed = m_nowMotionData.AniSpeed * m_fPlaySpeedRate;
		}
	}

	/// <summary>
	/// Only positive damage shows a number, placed 1.5 units from the monster toward the hero and
	/// 1.5 up, so the -1 kill value shows none.
	/// </summary>
	private void CreateDamageText(float fDamage, bool bCritical)
	{
		if (fDamage > 0f)
		{
			m_bNeedGenerateDamageBoard = false;
			Vector3 dir = base.transform.position - HeroController.GetClass().transform.position;
			dir.Normalize();
			Vector3 position = base.transform.position - dir * 1.5f;
			position.y += 1.5f;
			DamageTextGenerator.GetClass().ShowDamageBoard(position, fDamage, bCritical);
		}
	}

	private void ResetGenerateDamageBoardFlag()
	{
		m_bNeedGenerateDamageBoard = true;
	}

	private void SetVisibleHPGauage(bool visible)
	{
		if ((bool)m_hpGauage)
		{
			m_hpGauage.gameObject.SetActive(visible);
		}
	}

	/// <summary>
	/// The bar over the monster shows only while HP is strictly between empty and full, so
	/// full-health and dead monsters hide it. Example: 250 of 1000 shows 0.25. A boss also feeds
	/// the screen gauge, but only when m_hpGauage is set.
	/// </summary>
	private void OnUpdateHpGauage()
	{
		if ((bool)m_hpGauage)
		{
			float value = Mathf.Clamp(m_mobStatus.m_fNowHp / m_mobStatus.m_fMaxHp, 0f, 1f);
			if (value > 0f && value < 1f)
			{
				SetVisibleHPGauage(true);
				m_hpGauage.sliderValue = value;
			}
			else
			{
				SetVisibleHPGauage(false);
			}
			if (m_bBoss)
			{
				InGameUIManager.GetClass().SetBossHpGauage(m_mobStatus.m_fNowHp, m_mobStatus.m_fMaxHp);
			}
		}
	}

	/// <summary>
	/// Adds fValue and caps the result at m_fMaxHp.
	/// </summary>
	public void AddHp(float fValue)
	{
		m_mobStatus.m_fNowHp += fValue;
		if (m_mobStatus.m_fNowHp >= m_mobStatus.m_fMaxHp)
		{
			m_mobStatus.m_fNowHp = m_mobStatus.m_fMaxHp;
		}
	}
}
