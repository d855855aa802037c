/*
 * Drives the player hero as a per-frame state machine on m_nowState. Input entry points (RunMove,
 * RunAtk, RunRoll, RunUseSkill) check the current state and the active health states, then hand
 * off to SetCharActionState. SetCharActionState is the single transition point: it plays the
 * matching MotionData and schedules delayed callbacks through TimerEx (ActiveHeroBullet, UseSkill,
 * ShowLvUpUpgradePopup). Each frame, Update runs the handler for the current state, applies
 * gravity, refreshes the HP slider, advances m_listHealthState through ProcHealthState and ends
 * the hit flash. Stats come from upgrade tables in SetHeroStat during Start. Fired bullets are
 * spread in fans or full circles around m_fNowAtkDirection.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 히어로 전체관리. 
/// </summary>
public class HeroController : MonoBehaviour
{
	/// <summary>
	/// Overwritten in Awake by each instance, so GetClass returns the most recently awakened hero;
	/// AddHp goes through it even to show its own text.
	/// </summary>
	private static HeroController	s_instance = null;

	/// <summary>
	/// Set from the inspector, not fetched in Awake; movement, gravity, rolling and drag resets all
	/// go through it.
	/// </summary>
	public CharacterController		m_charController = null;			// 기본 캐릭터 컨트롤러

	/// <summary>
	/// Normally changed only through SetCharActionState; ProcRoll is the one place that writes it
	/// directly.
	/// </summary>
	public E_HERO_ACTION_STATE		m_nowState;

	/// <summary>
	/// 현재 방향
	/// </summary>
	public float					m_fNowDirection	= 0.0f;
	/// <summary>
	/// Yaw toward the current target as set by setLookTarget, or a copy of m_fNowDirection when
	/// there is none; it is the centre of bullet fans and of the stun punch cone.
	/// </summary>
	public float					m_fNowAtkDirection = 0.0f;
	/// <summary>
	/// Seconds since the last shot in ProcAtk; zeroed on entering ATK, and preset to m_fAtkGapTime
	/// by ActiveHeroBullet for non-gun bases so the first shot fires on the next frame.
	/// </summary>
	public float					m_fNowAtkTime = 0.0f;

	/// <summary>
	/// Last motion given to PlayAnimation; used to skip replays of the same motion and to stop its
	/// stay effect when another motion starts.
	/// </summary>
	public MotionData				m_nowMotionData = null;

	public GameObject				m_playerModel = null;				// 플레이어 모델.

	public	Animation				m_animation	= null;

	/// <summary>
	/// Indexed by (int)E_HERO_ACTION_STATE, so the array order must follow the enum; null entries
	/// are tolerated by SetAnimationSpeed and PlayAnimation.
	/// </summary>
	public MotionData[]				m_motionDatas = null;

	public HeroStatus				m_heroStatus = null;

	/// <summary>
	/// Holds at most one entry per E_HEALTH_STATE kind, because AddHealtState removes any existing
	/// entry of the same kind before adding the new one.
	/// </summary>
	public List<HealthState>		m_listHealthState = new List<HealthState>();

	/// <summary>
	/// Continuous gun emitter; it runs only in ATK, since both Update and SetCharActionState stop
	/// it for every other state.
	/// </summary>
	public	ParticleBullet			m_heroBullet = null;

	/// <summary>
	/// Multiplier applied to every clip speed, to move speed and to roll speed.
	/// </summary>
	public	float					m_fPlaySpeedRate = 1.0f;

	/// <summary>
	/// Set when the death animation finishes; from then on Update returns at once.
	/// </summary>
	public bool						m_bDestory = false;

	/// <summary>
	/// Hit flash: while true, Update counts m_fHitStayTime up to m_fHitStayTimeMax (0.05 from
	/// Awake) and then restores the material shininess.
	/// </summary>
	public bool						m_bChangeHitColor = false;
	public float					m_fHitStayTime = 0.0f;
	public float					m_fHitStayTimeMax = 0.0f;

	public GameObject				m_objStunFx = null;

	/// <summary>
	/// Blocks a second HP-recover effect until the TimerEx callback OnMakeHpFxValue clears it.
	/// </summary>
	bool							m_bMakeHpFx = false;

	public E_HERO_SKILL_TYPE		m_nowSkillType = E_HERO_SKILL_TYPE.FIRE_BALL;
	/// <summary>
	/// False from RunUseSkill until UseSkill fires; while it is false, the SKILL state keeps
	/// turning the hero toward the target.
	/// </summary>
	private bool					m_bFireSkill = false;
	/// <summary>
	/// True from RunUseSkill until the skill animation ends in Update; while it is true, AddDamage
	/// ignores all damage.
	/// </summary>
	private bool					m_bPlayingSkill = false;

	/// <summary>
	/// Replaced in Awake by a prefab loaded from Resources, so any inspector value is overwritten.
	/// </summary>
	public Object					m_objFxHpRecover = null;

	public ParticleSystem			m_objGunFireFxForGoldMan = null;

	public ParticleSystem			m_objGuardBall = null;

	/// <summary>
	/// 달리며 공격하는 애니메이션.
	/// </summary>
	void SetRunAtkAni()
	{
		// Picks one of four run-attack clips from the attack angle relative to the move angle.
		// Each 90-degree movement sector rotates the table: moving at 0 while attacking at 90
		// gives RUN_ATK_LL, and moving at 90 while attacking at 0 gives RUN_ATK_RR.
		MotionData motionDt = null;

		// Both angles are shifted by 360 and wrapped into 0..360 before the sector tests. A
		// direction of -90 becomes 270 and lands in the last sector, which is centred on 270.
		float fMoveDir = (m_fNowDirection + 360.0f) % 360.0f;
		float fAtkDir = (m_fNowAtkDirection + 360.0f) % 360.0f;

		// Boundaries use <=, so a move angle of exactly 45 falls into the front sector, not the
		// 45..135 one.
		if ( fMoveDir <= 45.0f || fMoveDir >= 315.0f )
		{
			if ( fAtkDir <= 45.0f || fAtkDir >= 315.0f )					motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_F];
			else if ( fAtkDir <= 135.0f )								motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_LL];
			else if ( fAtkDir <= 225.0f )								motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_B];
			else														motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_RR];
		}
		else if ( fMoveDir <= 135.0f )
		{
			if ( fAtkDir <= 45.0f || fAtkDir >= 315.0f )					motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_RR];
			else if ( fAtkDir <= 135.0f )								motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_F];
			else if ( fAtkDir <= 225.0f )								motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_LL];
			else														motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_B];
		}
		else if ( fMoveDir <= 225.0f )
		{
			if ( fAtkDir <= 45.0f || fAtkDir >= 315.0f )					motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_B];
			else if ( fAtkDir <= 135.0f )								motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_RR];
			else if ( fAtkDir <= 225.0f )								motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_F];
			else														motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_LL];
		}
		else
		{
			if ( fAtkDir <= 45.0f || fAtkDir >= 315.0f )					motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_LL];
			else if ( fAtkDir <= 135.0f )								motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_B];
			else if ( fAtkDir <= 225.0f )								motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_RR];
			else														motionDt = m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_F];
		}

		// The chosen array entry may itself be null; in that case nothing is played.
		if ( motionDt != null )
		{
			// Crossfades without effects, and does not restart the clip if it is already the
			// current one and still playing.
			PlayAnimation( motionDt, true, false );
		}
	}

	/// <summary>
	/// 가장 가까운 몬스터를 타겟으로 돌린다.
	/// </summary>
	public GameObject GetTarget()
	{
		// The arc of 360 means m_fNowDirection does not limit the search; callers treat a null
		// result as having no target.
		GameObject objTarget = AreaManager.GetClass().GetNowMonsterWaveController().GetShortestDistanceMonster( transform.position, m_fNowDirection, 360.0f );

		return objTarget;
	}

	/// <summary>
	/// 히어로 기본 공격.
	/// </summary>
	public void RunAtk()
	{
		// Attack is refused while rolling, using a skill, dead, hit or levelling up. If the state
		// is already ATK, SetCharActionState ignores the repeat, so holding the button does not
		// restart the attack.
		if (m_nowState == E_HERO_ACTION_STATE.ROLL || m_nowState == E_HERO_ACTION_STATE.SKILL ||
			m_nowState == E_HERO_ACTION_STATE.DIE ||
			m_nowState == E_HERO_ACTION_STATE.HIT || 
			m_nowState == E_HERO_ACTION_STATE.LV_UP)
		{
			return;
		}

		if (GetHealthState (E_HEALTH_STATE.STUN) != null)
		{
			return;
		}

		if (GetHealthState (E_HEALTH_STATE.DRAGGED) != null)
		{
			return;
		}

		SetCharActionState (E_HERO_ACTION_STATE.ATK);
	}

	/// <summary>
	/// 히어로에게 데미지를 입히는 함수. (HP가 깍인다.)
	/// </summary>
	/// <param name="fDamage">F damage.</param>
	public void AddDamage(float fDamage, bool bHitMotion = true)
	{
		// No damage is taken after play ends, during the camera sequence, after death, while a
		// skill is playing, or while paused.
		if (InGameManager.GetClass().m_bEndPlay)
		{
			return;
		}

		if (InGameManager.GetClass().m_bCamDirection)
		{
			return;
		}

		if (m_nowState == E_HERO_ACTION_STATE.DIE)
		{
			return;
		}

		if ( m_bPlayingSkill ) 
		{
			return;
		}

		if ( MainGameManager.GetClass().m_bPause ) 
		{
			return;
		}

		// A guard ball halves incoming damage: 40 becomes 20.
		if ( GetHealthState (E_HEALTH_STATE.GUARD_BALL) != null)
		{
			fDamage *= 0.5f;
		}

		m_heroStatus.m_fNowHp -= fDamage;

		// HP is clamped at 0 and the hero enters DIE; from then on SetCharActionState refuses
		// every transition.
		if (m_heroStatus.m_fNowHp <= 0.0f)
		{
			m_heroStatus.m_fNowHp = 0.0f;

			SetCharActionState(E_HERO_ACTION_STATE.DIE);
		}
		else
		{

			// Shake and flash start only when no flash is running, so repeated hits within 0.05 s
			// still cost HP and play a sound but do not shake again.
			if (m_bChangeHitColor == false)
			{
				Camera.main.GetComponent<MoveCamera> ().RunShakeCam (0.1f);

				m_bChangeHitColor = true;
				m_fHitStayTime = 0.0f;

				m_playerModel.GetComponent<SkinnedMeshRenderer>().materials[0].SetFloat("_Shininess", 30.0f);
			}

			// With bHitMotion false, damage is taken without leaving the current state.
			if (bHitMotion)
			{
				SetCharActionState (E_HERO_ACTION_STATE.HIT);
			}
		}

		// The hit sound also plays on the lethal hit.
		if ( m_heroStatus.m_heroType == E_HERO_TYPE.FUTURE_GUN_MAN ) 
		{
			SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_2_HIT );
		}
		else
		{
			SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_1_HIT );
		}

		// Shows the damage after guard halving, truncated to an int: 25.9 halved to 12.95 displays
		// as "- 12".
		string strMsg = "- " + ((int)fDamage).ToString ();

		CreateText (strMsg, new Color (1.0f, 0.0f, 0.0f));
	}

	/// <summary>
	/// HP추가.
	/// </summary>
	/// <param name="fHp">F hp.</param>
	public void AddHp(float fHp)
	{
		// Healing is ignored after play ends and after death.
		if (InGameManager.GetClass().m_bEndPlay)
		{
			return;
		}

		if (m_nowState == E_HERO_ACTION_STATE.DIE)
		{
			return;
		}

		m_heroStatus.m_fNowHp += fHp;

		// HP is capped at the maximum.
		if ( m_heroStatus.m_fNowHp >= m_heroStatus.m_fMaxHp ) 
		{
			m_heroStatus.m_fNowHp = m_heroStatus.m_fMaxHp;
		}

		// The text shows the requested amount, not the amount actually restored after the cap:
		// healing 50 at 90/100 still shows " + 50 HP".
		GetClass().CreateText (" + " + ((int)fHp).ToString () + " HP", new Color (1.0f, 1.0f, 1.0f));

		//fx
		if ( m_bMakeHpFx == false ) 
		{
			m_bMakeHpFx = true;

			// The effect is raised 1.4 above the hero and parented to it, so it follows the hero
			// as it moves.
			GameObject newFx = Instantiate( m_objFxHpRecover, transform.position, Quaternion.identity ) as GameObject;

			Vector3 vPos = newFx.transform.position;
			vPos.y += 1.4f;
			newFx.transform.position = vPos;
			newFx.transform.parent = transform;

			// Until this timer calls OnMakeHpFxValue, further heals show text but spawn no new
			// effect.
			TimerEx.GetClass().AddTimerExInfo( 2.1f, 1, OnMakeHpFxValue );
		}
	}

	/// <summary>
	/// TimerEx callback that re-enables the HP-recover effect.
	/// </summary>
	public void OnMakeHpFxValue()
	{
		m_bMakeHpFx = false;
	}

	/// <summary>
	/// Applies a health state with m_fActiveRate as a percentage chance. The new entry replaces any
	/// entry of the same kind, so re-applying a state restarts it.
	/// </summary>
	public void AddHealtState ( HealthState state )
	{
		if (m_nowState == E_HERO_ACTION_STATE.DIE)
		{
			return;
		}

		float fRate = state.m_fActiveRate;
		// A roll in 0..101 passes when it is not above the rate: a rate of 30 applies on rolls up
		// to 30.
		float fRandRate = Random.Range (0.0f, 101.0f);

		if (fRandRate > fRate)
		{
			return;
		}

		// 리스트에 같은 상태가 있으면 지워버리고, 다시 넣는다.
		foreach ( HealthState _state in m_listHealthState )
		{
			if ( _state.m_healthState == state.m_healthState )
			{
				m_listHealthState.Remove( _state );
				break;
			}
		}

		// Only STUN, DRAGGED and GUARD_BALL have entry side effects; the other kinds are only
		// stored.
		switch ( state.m_healthState )
		{
		case E_HEALTH_STATE.POISON:	
			break;

		case E_HEALTH_STATE.STUN:
			{
				// The state change runs before the entry is added, so GetHealthState does not yet
				// see this stun while SetCharActionState runs.
				SetCharActionState(E_HERO_ACTION_STATE.STUN);

				if (m_objStunFx != null)
				{
					m_objStunFx.gameObject.SetActive (true);
					m_objStunFx.particleSystem.Clear (true);
					m_objStunFx.particleSystem.Play (true);
				}
			}
			break;

		case E_HEALTH_STATE.DOWN_MOVE_SPEED:
			break;

		case E_HEALTH_STATE.KNOCK_BACK:
			break;

		case E_HEALTH_STATE.KNOCK_BACK_STUN:
			break;

		case E_HEALTH_STATE.DRAGGED:
			{
				SetCharActionState(E_HERO_ACTION_STATE.DRAGGED);
			}
			break;

		case E_HEALTH_STATE.GUARD_BALL:
			{
				if ( m_objGuardBall != null ) 
				{
					// The guard ball is reset to half scale and its particles restarted on every
					// application.
					m_objGuardBall.gameObject.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
					m_objGuardBall.gameObject.SetActive( true );
					m_objGuardBall.particleSystem.Clear (true);
					m_objGuardBall.particleSystem.Play (true);
				}
			}
			break;
		}

		m_listHealthState.Add (state);
	}

	/// <summary>
	/// 건강상태를 가져온다.
	/// </summary>
	/// <returns>The health state.</returns>
	/// <param name="state">State.</param>
	public HealthState GetHealthState( E_HEALTH_STATE state ) 
	{
		// Linear scan that returns the first entry of the kind, or null. Entries flagged
		// m_bDestory but not yet removed by ProcHealthState still count.
		HealthState healthState = null;

		foreach ( HealthState _state in m_listHealthState ) 
		{
			if ( _state.m_healthState == state ) 
			{
				healthState = _state;
				break;
			}
		}
		
		return healthState;
	}

	/// <summary>
	/// 건강 상태 관리..
	/// </summary>
	public void ProcHealthState()
	{
		// First pass: applies per-frame effects and calls updateEx on every entry not flagged
		// m_bDestory. The second pass below removes flagged entries and runs their exit effects.
		foreach (HealthState state in m_listHealthState)
		{
			if (state.m_bDestory == false)
			{
				switch (state.m_healthState)
				{
				case E_HEALTH_STATE.POISON:
					break;

				case E_HEALTH_STATE.STUN:
					{
					}
					break;

				case E_HEALTH_STATE.DOWN_MOVE_SPEED:
					break;

				case E_HEALTH_STATE.KNOCK_BACK:
					break;

				case E_HEALTH_STATE.KNOCK_BACK_STUN:
					break;

				case E_HEALTH_STATE.DRAGGED:
					{
						// The drag reaches its end point 0.2 s before the lifetime ends, with the
						// fraction clamped at 1. For a lifetime of 1.2, a time of 0.5 gives 0.5 of
						// the way.
						float fTemp = state.m_fNowTime / (state.m_fLifeTime - 0.2f);
						if (fTemp >= 1.0f)
							fTemp = 1.0f;

						Vector3 vPos = Vector3.Lerp (state.m_posStartDragged, state.m_posEndDragged, fTemp);

						// Position is written directly each frame, which overrides movement;
						// RunMove and setGravity both skip while DRAGGED is active.
						gameObject.transform.position = vPos;

						m_charController.Move( Vector3.zero );
					}
					break;

				default:
					break;
				}

				state.updateEx ();
			}
		}

		// Second pass: handles entries that updateEx (or anything else) has flagged for removal.
		for (int i = 0; i < m_listHealthState.Count; i++)
		{
			if (m_listHealthState[i].m_bDestory == true) 
			{
				HealthState healthState = m_listHealthState [i];
				switch (healthState.m_healthState) 
				{
				case E_HEALTH_STATE.POISON:
					{
					}
					break;

				case E_HEALTH_STATE.STUN:
					{
						// Stun end hides the stun effect and returns the hero to IDEL.
						if (m_objStunFx != null)
						{
							m_objStunFx.gameObject.SetActive (false);
							m_objStunFx.particleSystem.Stop (true);
						}

						SetCharActionState(E_HERO_ACTION_STATE.IDEL);
					}
					break;

				case E_HEALTH_STATE.DOWN_MOVE_SPEED:
					break;

				case E_HEALTH_STATE.KNOCK_BACK:
					break;

				case E_HEALTH_STATE.KNOCK_BACK_STUN:
					break;

				case E_HEALTH_STATE.DRAGGED:
					{
						// When a drag ends, a 2.5 second stun (active rate 100) follows. The stun is
						// appended to the list while this loop is still scanning it.
						HealthState state = new HealthState ();
						state.m_fLifeTime = 2.5f;
						state.m_fActiveRate = 100.0f;
						state.m_healthState = E_HEALTH_STATE.STUN;

						AddHealtState (state);
					}
					break;

				case E_HEALTH_STATE.GUARD_BALL:
					{
						if ( m_objGuardBall != null ) 
						{
							FxGuardBall fxGuardBall = m_objGuardBall.GetComponent<FxGuardBall>();
							// The guard ball effect is finished through its FxGuardBall component;
							// m_objGuardBall must carry one.
							fxGuardBall.RunEnd();
						}
					}
					break;
				}

				// AddHealtState above may have shifted the list: remove the expired state itself,
				// then scan again from index 0.
				m_listHealthState.Remove (healthState);
				i = -1;
			}
		}
	}

	/// <summary>
	/// 건강상태를 리스트에서 모두 제거힌다.
	/// </summary>
	public void ClearHealthStateList()
	{
		// Empties the list without running the exit effects that ProcHealthState runs for expired
		// entries.
		m_listHealthState.Clear ();
	}

	// Use this for initialization
	private void Awake () 
	{
		// Hit flash duration in seconds, read by Update.
		m_fHitStayTimeMax = 0.05f;

		// Published before anything else, so other objects' Start can reach this hero through
		// GetClass.
		s_instance = this;

		m_animation = GetComponent<Animation> ();

		m_heroStatus = GetComponent<HeroStatus> ();

		// The gun bullet takes its power from the GUN_BASE skill info and its critical rate from
		// the status, and starts stopped; SetHeroStat may later replace the power.
		if (m_heroBullet != null) 
		{
			HeroSkillInfo skillInfo = m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.GUN_BASE );

			m_heroBullet.m_AtkPower = skillInfo.m_fAtkPower;
			m_heroBullet.m_CriticalRate = m_heroStatus.m_fCriticalRate;

			m_heroBullet.StopEx();
		}

		// Loads the recover effect by resource path; AddHp instantiates it.
		m_objFxHpRecover = Resources.Load ("Effect/fx/fx_hero_hp");


	}

	void Start()
	{
		// Stats are loaded before entering IDEL. In infinity mode with a save present, HP is then
		// overwritten from the saved info, so this order keeps the saved HP rather than the table
		// value.
		SetHeroStat ();
		SetCharActionState (E_HERO_ACTION_STATE.IDEL);

		if (MainGameManager.GetClass ().m_bSelectInfinityMode) 
		{
			if (PlayerPrefs.HasKey ("dod_game_save_infinity") == true) 
			{
				m_heroStatus.m_fNowHp = MainGameManager.GetClass ().m_playerInfinityInfo.m_fNowHp;
			}
		}
	}

	/// <summary>
	/// The single transition point. A request for the current state is ignored, DIE is final, and
	/// LV_UP can only be cut short by DIE while its animation plays.
	/// </summary>
	public void SetCharActionState(E_HERO_ACTION_STATE state)
	{
		if (m_nowState == state)
		{
			return;
		}

		if (m_nowState == E_HERO_ACTION_STATE.DIE)
		{
			return;
		}

		// Any transition to a state other than ATK stops the gun emitter.
		if (state != E_HERO_ACTION_STATE.ATK && m_heroBullet != null)
		{
			m_heroBullet.StopEx();
		}

		// Leaving SKILL restores the area's camera distance that RunUseSkill pulled in by 2.
		if ( m_nowState == E_HERO_ACTION_STATE.SKILL )
		{
			Camera.main.GetComponent<MoveCamera>().nextDistance = AreaManager.GetClass().GetNowAreaInfo().m_fCamDis;
		}

		if (state != E_HERO_ACTION_STATE.DIE && m_nowState == E_HERO_ACTION_STATE.LV_UP && m_animation.isPlaying)
		{
			return;
		}

		// The state is committed before the animation and timers, so callbacks and checks made
		// from here already see the new state.
		m_nowState = state;

		switch (state)
		{
		case E_HERO_ACTION_STATE.START:
			{
				PlayAnimation(m_motionDatas[(int)state], true, true);
			}
			break;

		case E_HERO_ACTION_STATE.IDEL:
			{
				PlayAnimation(m_motionDatas[(int)state], true, true);
			}
			break;

		case E_HERO_ACTION_STATE.RUN:
			{
				PlayAnimation(m_motionDatas[(int)state], true, true);
			}
			break;

		case E_HERO_ACTION_STATE.ATK:
			{
				// Standing still plays the ATK clip with replay forced; moving picks a run-attack
				// clip from the two directions.
				if (CJoyPadControl.GetClass().m_JoypadMove.IsTouched() == false)
				{
					PlayAnimation(m_motionDatas[(int)state], false, false, true);
				}
				else
				{
					SetRunAtkAni();
				}

				m_fNowAtkTime = 0.0f;

				// The bullet starts 0.1 later; entering HIT deletes this timer, so a hit within
				// that window cancels the shot.
				TimerEx.GetClass().AddTimerExInfo(0.1f, 1, ActiveHeroBullet);
			}
			break;

		case E_HERO_ACTION_STATE.SKILL:
			{
				HeroSkillInfo skillInfo = m_heroStatus.GetSkillInfo( m_nowSkillType );

				PlayAnimation(skillInfo.m_motionData, true, true);

				// UseSkill is timed to the first attack start time of the skill motion, so
				// StartTimes must hold at least one entry.
				TimerEx.GetClass().AddTimerExInfo( skillInfo.m_motionData.Attack_Data.StartTimes[0], 1, UseSkill );
			}
			break;

		case E_HERO_ACTION_STATE.ROLL:
			{
				PlayAnimation(m_motionDatas[(int)state], true, true);
			}
			break;

		case E_HERO_ACTION_STATE.DIE:
			{
				// Time runs at half speed and the camera pulls in by 2; Update resets the time
				// scale when the death animation finishes.
				Time.timeScale = 0.5f;

				Camera.main.GetComponent<MoveCamera>().nextDistance = AreaManager.GetClass().GetNowAreaInfo().m_fCamDis - 2.0f;
				Camera.main.GetComponent<MoveCamera>().RunShakeCam( 1.5f );

				// Chooses between the two pain sounds of the hero type with equal chance.
				if ( Random.Range( 0, 2 ) == 0 ) 
				{
					if ( m_heroStatus.m_heroType == E_HERO_TYPE.FUTURE_GUN_MAN ) 
					{
						SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_2_PAIN_01, false );
					}
					else
					{
						SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_1_PAIN_01, false );
					}
				}
				else
				{
					if ( m_heroStatus.m_heroType == E_HERO_TYPE.FUTURE_GUN_MAN ) 
					{
						SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_2_PAIN_02, false );
					}
					else
					{
						SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_1_PAIN_02, false );
					}
				}

				PlayAnimation(m_motionDatas[(int)state], true, true);
			}
			break;

		case E_HERO_ACTION_STATE.HIT:
			{
				TimerEx.GetClass().DelTimerExInfo( ActiveHeroBullet );

				PlayAnimation(m_motionDatas[(int)state], false, false, true);
			}
			break;

		case E_HERO_ACTION_STATE.STUN:
			{
				PlayAnimation(m_motionDatas[(int)state], false, false, true);
			}
			break;

		case E_HERO_ACTION_STATE.DRAGGED:
			{
				PlayAnimation(m_motionDatas[(int)state], false, false, true);
			}
			break;

		case E_HERO_ACTION_STATE.LV_UP:
			{
				// Level-up refills HP, slows time to half speed and opens the upgrade popup after
				// 1.0 through TimerEx; Update restores the time scale when the animation ends.
				m_heroStatus.m_fNowHp = m_heroStatus.m_fMaxHp;

				PlayAnimation( m_motionDatas[(int)state], false, true, true );

				Time.timeScale = 0.5f;

				TimerEx.GetClass().AddTimerExInfo( 1.0f, 1, ShowLvUpUpgradePopup );
			}
			break;
		}
	}

	/// <summary>
	/// With bIgnoreReplay false, the call is skipped when the same motion is current and still
	/// playing. Otherwise the previous stay effect stops, speeds are reapplied, the clip crossfades
	/// and start effects and sounds fire.
	/// </summary>
	public void PlayAnimation(MotionData motion, bool bCrossFade = true, bool bMakeFx = true, bool bIgnoreReplay = false)
	{
		// 애니메이션 재생
		if ( motion == null ) 
		{
			return;
		}

		// 원하는 애니메이션이 이미 플레이 되고있다면 애니메이션을 리플레이하지 않는다.
		if (bIgnoreReplay == false)
		{
			if ( m_nowMotionData == motion )
			{
				if ( m_animation.isPlaying == true )
				{
					return;
				}
			}
		}

		// The stay effect of the previous motion is stopped before the new motion replaces it.
		if ( m_nowMotionData != null )
		{
			if ( m_nowMotionData.stayEffect != null )
			{
				m_nowMotionData.stayEffect.particleSystem.Stop( true );
			}
		}

		m_nowMotionData = motion;


		//애니메이션 재생.
		Animation ani = m_animation;
		// Wrap mode is set on the clip state before the Animation reference is checked.
		ani [motion.ani_Name].wrapMode = motion.Wrap;

		// All clip speeds are reapplied on every call, so a change to m_fPlaySpeedRate takes
		// effect at the next PlayAnimation.
		SetAnimationSpeed ();

		if ( ani )
		{
			// Both branches crossfade; false uses a 0.01 fade for a nearly instant switch.
			if ( bCrossFade )
			{
				ani.CrossFade( motion.ani_Name, 0.05f );
			}
			else
			{
				ani.CrossFade( motion.ani_Name, 0.01f);
			}
		}

		// 이펙트 생성.
		if ( bMakeFx && motion.effectData != null )
		{
			// Every effect entry is initialised, but only index 0 is spawned here; the FireSkill
			// methods and UseSkill use entries 1 and 2.
			for (int cnt = 0; cnt < motion.effectData.Length; cnt++) 
			{
				motion.effectData[cnt].InitEffectData();

				if (cnt < 1) 
				{
					motion.effectData[cnt].AddEffect (motion.effectData[cnt].StartTransform);
				}
			}
		}

		if ( motion.stayEffect ) 
		{
			motion.stayEffect.particleSystem.gameObject.SetActive (true);
			motion.stayEffect.particleSystem.Play ();
		}

		// Sound.
		if ( motion.fxSoundIndexForStarts != null && motion.fxSoundIndexForStarts.Length != 0 ) 
		{
			// Random mode plays one sound picked from the list; otherwise every listed sound plays
			// at once.
			if ( motion.fxSoundRandomPlayForStarts ) 
			{
				int index = Random.Range( 0, motion.fxSoundIndexForStarts.Length );
				SoundFXManager.GetClass().PlayFx( motion.fxSoundIndexForStarts[index] );
			}
			else
			{
				foreach ( int item in motion.fxSoundIndexForStarts ) 
				{
					SoundFXManager.GetClass().PlayFx( item );
				}
			}
		}

	}

	private void SetAnimationSpeed()
	{
		for (int loop=0; loop < m_motionDatas.Length; loop++)
		{

			if (m_motionDatas[loop] == null)
				continue;

			// Speed equals the motion's AniSpeed times the play rate: 1.2 at a rate of 0.5 gives
			// 0.6.
			m_animation[m_motionDatas[loop].ani_Name].speed = m_motionDatas[loop].AniSpeed * m_fPlaySpeedRate;
		}
	}

	public void SetHeroStat()
	{
		// The selected hero's enum value is used as a column index into every upgrade table row.
		int nSelectHeroIndex = (int)MainGameManager.GetClass().m_playInfo.m_nowSelectHero;
		HeroInfo heroInfo;

		if ( MainGameManager.GetClass().m_bSelectInfinityMode ) 
		{
			heroInfo = MainGameManager.GetClass().m_playerInfinityInfo.GetNowSelectHeroInfo();
		}
		else
		{
			heroInfo = MainGameManager.GetClass ().m_playInfo.GetNowSelectHeroInfo();
		}

		// Exactly 8 upgrade slots are read, so m_heroStatUpGradeInfos must hold at least 8; null
		// slots are skipped.
		for (int loop=0; loop < 8; loop++)
		{
			HeroStatUpGradeInfo upGradeInfo = heroInfo.m_heroStatUpGradeInfos[loop];

			if ( upGradeInfo == null )
				continue;

			switch (upGradeInfo.m_upgradeType) 
			{
			case E_HERO_STAT_UPGRADE_TYPE.BASE_ATK_POWER:
				{
					DTHeroBaseATKPower pt = GameDataManager.GetClass().GetDTHeroBaseATKPower(upGradeInfo.m_nLevel);

					m_heroStatus.GetBaseSkillInfo().m_fAtkPower = pt.m_fHeroAtkPowers[nSelectHeroIndex];

					if ( m_heroStatus.GetBaseSkillInfo().m_skillType == E_HERO_SKILL_TYPE.GUN_BASE ) 
					{
						// When the base skill is GUN_BASE, m_heroBullet must exist, because it
						// receives the same power.
						m_heroBullet.m_AtkPower = pt.m_fHeroAtkPowers[nSelectHeroIndex];
					}
				}
				break;
			case E_HERO_STAT_UPGRADE_TYPE.HP:
				{
					DTHeroHp pt = GameDataManager.GetClass().GetDTHeroHp(upGradeInfo.m_nLevel);

					m_heroStatus.m_fMaxHp = pt.m_fHeroHps[nSelectHeroIndex];
					// The HP upgrade sets both maximum and current HP, so it also refills the
					// hero.
					m_heroStatus.m_fNowHp = pt.m_fHeroHps[nSelectHeroIndex];
				}
				break;
			case E_HERO_STAT_UPGRADE_TYPE.BASE_ATK_SPEED:
				{
					DTHeroBaseATKSpeed pt = GameDataManager.GetClass().GetDTHeroBaseATKSpeed(upGradeInfo.m_nLevel);

					SetBaseAtkSpeed( pt.m_fHeroAtkSpeeds[nSelectHeroIndex] );

					// gun duck.
					HeroSkillInfo skillInfo = m_heroStatus.GetBaseSkillInfo();
					skillInfo.m_nBulletCount = pt.m_nHeroBulletCount[ nSelectHeroIndex ];
					// The table's pass count minus one becomes the targeting count: a pass of 1
					// gives 0.
					skillInfo.m_nTargetingCount = pt.m_nHeroBulletPass[ nSelectHeroIndex ] - 1;
				}
				break;
			case E_HERO_STAT_UPGRADE_TYPE.CRITICAL_RATE:
				{
					DTHeroCriticalRate pt = GameDataManager.GetClass().GetDTHeroCriticalRate(upGradeInfo.m_nLevel);

					m_heroStatus.m_fCriticalRate = pt.m_fHeroCrRates[nSelectHeroIndex];
				}
				break;
			case E_HERO_STAT_UPGRADE_TYPE.MOVE_SPEED:
				{
					DTHeroMoveSpeed pt = GameDataManager.GetClass().GetDTHeroMoveSpeed(upGradeInfo.m_nLevel);

					m_heroStatus.m_fMoveSpeed = pt.m_fHeroMoveSpeeds[nSelectHeroIndex];
				}
				break;
			case E_HERO_STAT_UPGRADE_TYPE.ROLL_SPEED:
				{
					DTHeroRollSpeed pt = GameDataManager.GetClass().GetDTHeroRollSpeed(upGradeInfo.m_nLevel);

					m_heroStatus.m_fRollSpeed = pt.m_fHeroRollSpeeds[nSelectHeroIndex];
				}
				break;
			case E_HERO_STAT_UPGRADE_TYPE.STUN_PUNCH:
				{
					DTHeroStunPunch pt = GameDataManager.GetClass().GetDTHeroStunPunch(upGradeInfo.m_nLevel);

					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.STUN_PUNCH ).m_fAtkPower = pt.m_fHeroAtkPowers[nSelectHeroIndex];
					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.STUN_PUNCH ).m_fNowCoolTime = pt.m_fCoolTime;
					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.STUN_PUNCH ).m_fMaxCoolTime = pt.m_fCoolTime;

					// Fixed in-game button slots: STUN_PUNCH uses slot 0, while POWER_CANNON and
					// LIGHTNING_CYCLE both use slot 1.
					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.STUN_PUNCH ).m_nIngameUseBtnSlotIndex = 0;
				}
				break;
			case E_HERO_STAT_UPGRADE_TYPE.POWER_CANNON:
				{
					DTHeroPowerCannon pt = GameDataManager.GetClass().GetDTHeroPowerCannon(upGradeInfo.m_nLevel);

					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.POWER_CANNON ).m_fAtkPower = pt.m_fHeroAtkPowers[nSelectHeroIndex];
					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.POWER_CANNON ).m_fNowCoolTime = pt.m_fCoolTime;
					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.POWER_CANNON ).m_fMaxCoolTime = pt.m_fCoolTime;
					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.POWER_CANNON ).m_nBulletCount = pt.m_nBulletCount;

					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.POWER_CANNON ).m_nIngameUseBtnSlotIndex = 1;
				}
				break;
			case E_HERO_STAT_UPGRADE_TYPE.LIGHTNING_CYCLE:
				{
					DTHeroLightningCycle pt = GameDataManager.GetClass().GetDTHeroLightningCycle(upGradeInfo.m_nLevel);

					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.LIGHTNING_CYCLE ).m_fAtkPower = pt.m_fHeroAtkPower;
					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.LIGHTNING_CYCLE ).m_fNowCoolTime = pt.m_fCoolTime;
					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.LIGHTNING_CYCLE ).m_fMaxCoolTime = pt.m_fCoolTime;
					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.LIGHTNING_CYCLE ).m_nBulletCount = pt.m_nBulletCount;

					m_heroStatus.GetSkillInfo( E_HERO_SKILL_TYPE.LIGHTNING_CYCLE ).m_nIngameUseBtnSlotIndex = 1;
				}
				break;
			}
		}
	}

	public void SetBaseAtkSpeed( float fSpeed )
	{
		// The value is the gap between shots that ProcAtk compares against m_fNowAtkTime.
		m_heroStatus.m_fAtkGapTime = fSpeed;

		// Tests the hero selected in play info, not m_heroType. The bullet gets the speed
		// truncated to an int, so 2.7 becomes 2.
		if ( MainGameManager.GetClass().m_playInfo.m_nowSelectHero == E_HERO_TYPE.YLW_GUN_MAN )
		{
			m_heroBullet.SetAtkSpeed( (int)fSpeed );
		}
	}

	public void CreateText (string strMsg, Color color)
	{
		// Text appears 1.5 above the hero's position.
		Vector3 vPos = transform.position;
		vPos.y += 1.5f;

		DamageTextGenerator.GetClass().ShowHeroMsgBoard( vPos, strMsg, color );
	}

	/// <summary>
	/// TimerEx callback from entering ATK. A gun base starts the emitter; other bases preset the
	/// shot timer to the gap time so ProcAtk fires on its next frame.
	/// </summary>
	public void ActiveHeroBullet()
	{
		HeroSkillInfo skillInfo = m_heroStatus.GetBaseSkillInfo();

		if (skillInfo.m_skillType == E_HERO_SKILL_TYPE.GUN_BASE)
		{
			if (m_heroBullet != null)
			{
				m_heroBullet.PlayEx();
			}
		}
		else
		{
			m_fNowAtkTime = m_heroStatus.m_fAtkGapTime;
		}
	}

	public void ShowLvUpUpgradePopup()
	{
		InGameUIManager.GetClass().ShowHeroUpgradePopup( true );
	}

	/// <summary>
	/// Pulls the controller down by nFallSpeed times deltaTime each frame. It skips while dragged
	/// or while the controller is disabled.
	/// </summary>
	void setGravity( int nFallSpeed )
	{
		// 중력이 적용되지 않는 경우 처리
		if (GetHealthState (E_HEALTH_STATE.DRAGGED) != null)
			return;

		if (m_charController.enabled == false)
			return;


		if (m_charController.isGrounded == false)
		{
			// nFallSpeed is in units per second. It is only applied while the controller is
			// off the ground.
			float fPower = -(nFallSpeed * Time.deltaTime);
			Vector3 vDir = new Vector3 (0.0f, fPower, 0.0f);
			
			m_charController.Move (vDir);
		}
	}
	
	/// <summary>
	/// Per-frame movement input. It is refused while paused, dead, outside PLAY, rolling, using a
	/// skill, levelling up, hit, stunned or dragged.
	/// </summary>
	public void RunMove( float fDirection )
	{
		if ( MainGameManager.GetClass().m_bPause ) 
		{
			return;
		}

		if ( m_nowState == E_HERO_ACTION_STATE.DIE ) 
		{
			return;
		}

		if (InGameManager.GetClass().m_nowGameState != E_INGAME_STATE.PLAY)
		{
			return;
		}

		if (m_nowState == E_HERO_ACTION_STATE.ROLL || m_nowState == E_HERO_ACTION_STATE.SKILL || 
			m_nowState == E_HERO_ACTION_STATE.LV_UP ||
			m_nowState == E_HERO_ACTION_STATE.HIT )
		{
			return;
		}

		if (GetHealthState (E_HEALTH_STATE.STUN) != null)
		{
			return;
		}

		if (GetHealthState (E_HEALTH_STATE.DRAGGED) != null)
		{
			return;
		}

		// Slow percentage and a held attack both cut speed: a slow of 30 gives 0.7, and holding
		// attack makes it 0.6. Step = move speed × 0.6 × play rate × deltaTime.
		float fMoveSpeedRate = 1.0f;
		
		HealthState pGetHealthState = GetHealthState( E_HEALTH_STATE.DOWN_MOVE_SPEED);
		if( pGetHealthState != null)
		{
			fMoveSpeedRate -= pGetHealthState.m_fApplyRate * 0.01f;
		}

		GameObject target = GetTarget ();

		if (CJoyPadControl.GetClass().m_JoypadAtk.IsTouched())
		{
			fMoveSpeedRate -= 0.1f;
		}

		// With a target and attack held, the hero snaps to the move direction, steps, then snaps
		// to face the target. That last step also rewrites m_fNowDirection to the attack yaw.
		if (target != null)
		{
			//AtkB
			if (CJoyPadControl.GetClass().m_JoypadAtk.IsTouched())
			{
				m_fNowDirection = fDirection;
				SetCharacterDir(false);

				m_charController.Move(transform.forward * ((m_heroStatus.m_fMoveSpeed * fMoveSpeedRate) * m_fPlaySpeedRate) * Time.deltaTime);
				setLookTarget(false);
			}

			//Not AtkB
			else
			{
				m_fNowDirection = fDirection;
				SetCharacterDir(true);

				m_charController.Move(transform.forward * ((m_heroStatus.m_fMoveSpeed * fMoveSpeedRate) * m_fPlaySpeedRate) * Time.deltaTime);
			}
		}
		else
		{
			m_fNowDirection = fDirection;
			SetCharacterDir(true);

			m_charController.Move (transform.forward * ((m_heroStatus.m_fMoveSpeed * fMoveSpeedRate) * m_fPlaySpeedRate) * Time.deltaTime);
		}

		// Only IDEL switches to RUN, so moving while attacking keeps ATK.
		if (m_nowState == E_HERO_ACTION_STATE.IDEL)
		{
			SetCharActionState(E_HERO_ACTION_STATE.RUN);
		}
	}


	/// <summary>
	/// 가장 가까운 객체를 타겟으로 돌린다.
	/// </summary>
	private void setLookTarget( bool bSlerp )
	{
		// Turns toward the nearest monster and stores that yaw in both direction fields; with no
		// target, the attack direction copies the move direction.
		if (m_nowState == E_HERO_ACTION_STATE.DIE)
		{
			return;
		}

		GameObject target = GetTarget ();

		if (target == null)
		{
			//타겟이 없는 경우에는 현재 방향으로
			m_fNowAtkDirection = m_fNowDirection;
			return;
		}

		float	fAngle;
		Vector3 vRelative;
		Quaternion vRotation;

		// Adds a 2-degree offset to the aim, except for FUTURE_GUN_MAN.
		float fAddValue = 2.0f;

		if (m_heroStatus.m_heroType == E_HERO_TYPE.FUTURE_GUN_MAN)
		{
			fAddValue = 0.0f;
		}

		// Atan2 of the local x and z gives the angle relative to the current facing; adding the
		// current yaw makes it world yaw. A target directly to the right at yaw 30 gives 90 + 30 +
		// 2 = 122.
		vRelative = transform.InverseTransformPoint( target.transform.position );
		fAngle = Mathf.Atan2( vRelative.x, vRelative.z ) * Mathf.Rad2Deg + transform.eulerAngles.y + fAddValue;

		vRotation = Quaternion.Euler (0, fAngle, 0);

		if (bSlerp)
		{
			// Quaternion.Slerp clamps its factor to 1, so at 100 × deltaTime the turn is a snap
			// whenever deltaTime is 0.01 or more.
			transform.rotation = Quaternion.Slerp (transform.rotation, vRotation, 100.0f * Time.deltaTime);
		}
		else
		{
			transform.rotation = vRotation;
		}

		// The attack yaw is kept as computed, while m_fNowDirection is wrapped into 0..360: -30
		// becomes 330 and 400 becomes 40.
		m_fNowAtkDirection = fAngle;
		m_fNowDirection = m_fNowAtkDirection;

		while( true )
		{
			if ( m_fNowDirection < 0.0f )
			{
				m_fNowDirection += 360.0f;
			}
			else if ( m_fNowDirection > 360.0f )
			{
				m_fNowDirection -= 360.0f;
			}
			else
			{
				break;
			}
		}
	}

	/// <summary>
	/// 캐릭터의 방향 설정.
	/// </summary>
	private void SetCharacterDir(bool slerp)
	{
		Quaternion vRot;
		float fDirValue;

		// The stored direction is converted by UtilityEx.GetDirectionAddCamDirection before it
		// becomes the body's yaw.
		fDirValue = UtilityEx.GetDirectionAddCamDirection( m_fNowDirection );
		vRot = Quaternion.Euler( 0.0f, fDirValue, 0.0f );

		if (slerp)
		{
			// Eases toward the target yaw with a factor of 35 × deltaTime, so the turn is spread
			// over a few frames.
			transform.rotation = Quaternion.Slerp (transform.rotation, vRot, 35.0f * Time.deltaTime);
		}
		else
		{
			transform.rotation = vRot;
		}
	}

	/// <summary>
	/// Per-frame roll: the hero faces m_fNowDirection at once and moves at roll speed until the
	/// roll animation stops.
	/// </summary>
	public void ProcRoll()
	{
		SetCharacterDir(false);

		float addValue = 0.0f;

		if (m_charController.enabled)
		{
			m_charController.Move(transform.forward * (((m_heroStatus.m_fRollSpeed + addValue) * m_fPlaySpeedRate)) * Time.deltaTime);
		}

		// The roll continues while its clip plays; the code below runs only once it has finished.
		if (m_animation.isPlaying)
		{
			return;
		}

		if (CJoyPadControl.GetClass().m_JoypadAtk.IsTouched() == true)
		{
			// IDEL is written directly so that RunAtk passes its ROLL check without playing the
			// idle clip first.
			m_nowState = E_HERO_ACTION_STATE.IDEL;

			RunAtk();
		}
		else
		{
			SetCharActionState(E_HERO_ACTION_STATE.IDEL);
		}
	}

	public void RunRoll()
	{
		// A roll is refused while already rolling, dead, using a skill, levelling up, hit, stunned
		// or dragged.
		if (m_nowState == E_HERO_ACTION_STATE.ROLL || m_nowState == E_HERO_ACTION_STATE.DIE ||
			m_nowState == E_HERO_ACTION_STATE.SKILL || 
			m_nowState == E_HERO_ACTION_STATE.LV_UP ||
			m_nowState == E_HERO_ACTION_STATE.HIT)
		{
			return;
		}

		if (GetHealthState (E_HEALTH_STATE.STUN) != null)
		{
			return;
		}

		if (GetHealthState (E_HEALTH_STATE.DRAGGED) != null)
		{
			return;
		}

		// Roll count kept by InGameManager.
		InGameManager.GetClass().m_nUseRollCount += 1;

		SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.COM_DODGE );

		// Play Animation
		m_fNowDirection = CJoyPadControl.GetClass().m_JoypadMove.axisDegree * -1;

		// The roll direction is the negated joystick angle set just above, and it is held for the
		// whole roll.
		SetCharActionState(E_HERO_ACTION_STATE.ROLL);
	}

	public void FireSkillLightningGun( float _fAtkDirection, MotionData _motionInfo, Transform _startTransform, Vector3 _forward  )
	{
		// Fires only while in ATK.
		if (m_nowState != E_HERO_ACTION_STATE.ATK)
		{
			return;
		}

		SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_2_ATT ); 

		// 캐릭터 정보 얻기.
		HeroSkillInfo skillInfo = m_heroStatus.GetBaseSkillInfo();

		// With no target, aim along the hero's current forward instead of the given direction.
		GameObject target = GetTarget();
		if ( target == null ) 
		{
			Vector3 vDir = gameObject.transform.forward;
			float fTemp = UtilityEx.GetRadian( 0.0f, 0.0f, vDir.x, vDir.z );
			float fD = UtilityEx.GetDegree(fTemp);

			_fAtkDirection = fD;
		}

		// Bullets are spread 15 degrees apart around the aim. For 3 bullets the offset starts at
		// -15, giving directions aim+15, aim and aim-15.
		int nWayCount = skillInfo.m_nBulletCount;

		// 탄발을 정면을 기준으로 분산한다. 15도씩 벌리기.
		float fAddDirection = ( nWayCount - 1 ) * 15.0f / 2.0f;
		fAddDirection *= -1;

		for (int loop=0; loop < skillInfo.m_nBulletCount; loop++)
		{
			// Rotation And Dir.
			float fFireDir = _fAtkDirection - fAddDirection;

			// Rotation is set at spawn and set again after forward is assigned, so the fan angle
			// is what the bullet ends up with; +360 keeps the stored direction positive.
			GameObject vObjBullet = Instantiate( _motionInfo.effectData[0].effectObject, _startTransform.position, 
			                                     Quaternion.AngleAxis(fFireDir + 360.0f, Vector3.up)) as GameObject; 

			vObjBullet.transform.position = _startTransform.position;
			vObjBullet.transform.forward = gameObject.transform.forward;
			vObjBullet.transform.rotation = Quaternion.AngleAxis(fFireDir + 360.0f, Vector3.up);

			//Bullet
			BulletLightning vBulletInfo = vObjBullet.GetComponent<BulletLightning>();

			vBulletInfo.m_fLifeTime = skillInfo.m_fBulletLifeTime;
			vBulletInfo.m_fDirection = fFireDir + 360.0f;
			vBulletInfo.m_fSpeed = skillInfo.m_fBulletSpeed;
			vBulletInfo.m_AtkPower = skillInfo.m_fAtkPower;
			vBulletInfo.m_nTargetingCount = skillInfo.m_nTargetingCount;

			// Each bullet is registered with BulletManager after its fields are set.
			BulletManager.GetClass().AddBullet(vObjBullet);

			// 각도 증가.
			fAddDirection += 15.0f;
		}


	}

	public void FireSkillFireBall( float _fAtkDirection, MotionData _motionInfo, Transform _startTransform, Vector3 _forward  )
	{
		// Fires only while in ATK; same fan layout as the lightning gun but 9 degrees apart.
		if (m_nowState != E_HERO_ACTION_STATE.ATK)
		{
			return;
		}

		SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_1_PROJ_FIRE );

		// 캐릭터 정보 얻기.
		HeroSkillInfo skillInfo = m_heroStatus.GetBaseSkillInfo();

		GameObject target = GetTarget();

		if (target == null)
		{
			Vector3 vDir = gameObject.transform.forward;
			float fTemp = UtilityEx.GetRadian( 0.0f, 0.0f, vDir.x, vDir.z );
			float fD = UtilityEx.GetDegree(fTemp);

			_fAtkDirection = fD;
		}


		// For 2 bullets the offset starts at -4.5, giving aim+4.5 and aim-4.5.
		int nWayCount = skillInfo.m_nBulletCount;

		// 탄발을 정면을 기준으로 분산한다. 9도씩 벌리기.
		float fAddDirection = ( nWayCount - 1 ) * 9.0f / 2.0f;
		fAddDirection *= -1;

		for (int loop=0; loop < skillInfo.m_nBulletCount; loop++)
		{
			// Rotation And Dir.
			float fFireDir = _fAtkDirection - fAddDirection;

			GameObject vObjBullet = Instantiate( _motionInfo.effectData[0].effectObject, _startTransform.position, 
			                                     Quaternion.AngleAxis(fFireDir + 360.0f, Vector3.up)) as GameObject; 

			vObjBullet.transform.position = _startTransform.position;
			vObjBullet.transform.forward = gameObject.transform.forward;
			vObjBullet.transform.rotation = Quaternion.AngleAxis(fFireDir + 360.0f, Vector3.up);


			//Bullet
			Bullet vBulletInfo = vObjBullet.GetComponent<Bullet>();
			
			vBulletInfo.m_fLifeTime = skillInfo.m_fBulletLifeTime;
			vBulletInfo.m_fDirection = fFireDir + 360.0f;
			vBulletInfo.m_fSpeed = skillInfo.m_fBulletSpeed;
			vBulletInfo.m_AtkPower = skillInfo.m_fAtkPower;
			// Bullets fly straight, with effects not parented and no auto-targeting.
			vBulletInfo.m_bEffectLinkParent = false;
			vBulletInfo.m_bAutoTargeting = false;

			BulletManager.GetClass().AddBullet(vObjBullet);
			
			// 각도 증가.
			fAddDirection += 9.0f;
		}
	}

	public void FireSkillPowerCannon( float _fAtkDirection, MotionData _motionInfo, Transform _startTransform, Vector3 _forward )
	{
		// Fires only while in SKILL.
		if (m_nowState != E_HERO_ACTION_STATE.SKILL)
		{
			return;
		}

		// 캐릭터 정보 얻기.
		HeroSkillInfo skillInfo = m_heroStatus.GetSkillInfo(E_HERO_SKILL_TYPE.POWER_CANNON);

		// Raises the stored bullet count to at least 4; the value is written back to the skill
		// info, not just used locally.
		if (skillInfo.m_nBulletCount <= 4)
		{
			skillInfo.m_nBulletCount = 4;
		}

		GameObject target = GetTarget();

		if (target == null)
		{
			Vector3 vDir = gameObject.transform.forward;
			float fTemp = UtilityEx.GetRadian( 0.0f, 0.0f, vDir.x, vDir.z );
			float fD = UtilityEx.GetDegree(fTemp);
			
			_fAtkDirection = fD;
		}

		// Bullets are spread evenly around a full circle. For 4 the step is 90 and the offset
		// starts at -90, giving aim+90, aim, aim-90 and aim-180.
		int nWayCount = skillInfo.m_nBulletCount;

		// 탄발을 전방위로 같은 간격으로 분산한다.
		float fAddDirection = 360.0f / nWayCount;
		float fAddTemp = -1.0f * fAddDirection;

		for (int loop=0; loop < skillInfo.m_nBulletCount; loop++)
		{
			// Rotation And Dir.
			float fFireDir = _fAtkDirection - fAddTemp;

			// Uses effect entry 1 of the skill motion, not entry 0.
			GameObject vObjBullet = Instantiate( _motionInfo.effectData[1].effectObject, _startTransform.position, 
			                                     Quaternion.AngleAxis(fFireDir + 360.0f, Vector3.up)) as GameObject; 
			
			vObjBullet.transform.position = _startTransform.position;
			vObjBullet.transform.forward = gameObject.transform.forward;
			vObjBullet.transform.rotation = Quaternion.AngleAxis(fFireDir + 360.0f, Vector3.up);

			//Bullet
			Bullet vBulletInfo = vObjBullet.GetComponent<Bullet>();

			vBulletInfo.m_fLifeTime = skillInfo.m_fBulletLifeTime;
			vBulletInfo.m_fDirection = fFireDir + 360.0f;
			vBulletInfo.m_fSpeed = skillInfo.m_fBulletSpeed;
			// The bullet itself does no damage; it deals the skill's power over the skill's range
			// through its end effect.
			vBulletInfo.m_AtkPower = 0.0f;
			vBulletInfo.m_bEndEffectBullet = true;
			vBulletInfo.m_fEndEffectBulletAtkPower = skillInfo.m_fAtkPower;
			vBulletInfo.m_fEndEffectBulletAtkRange = skillInfo.m_fAtkPowerRange;
			vBulletInfo.m_bEffectLinkParent = false;
			vBulletInfo.m_bAutoTargeting = false;

			BulletManager.GetClass().AddBullet(vObjBullet);
			
			// 각도 증가.
			fAddTemp += fAddDirection;
		}

		SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_1_SKILL_B ); 
	}

	public void FireSkillLightningCycle()
	{
		// Fires only while in SKILL.
		if (m_nowState != E_HERO_ACTION_STATE.SKILL)
		{
			return;
		}

		// 캐릭터 정보 얻기.
		HeroSkillInfo skillInfo = m_heroStatus.GetSkillInfo(E_HERO_SKILL_TYPE.LIGHTNING_CYCLE);
		
		MotionData _motionInfo = skillInfo.m_motionData;

		// 정렬.
		GameObject target = AreaManager.GetClass().GetNowMonsterWaveController().GetShortestDistanceMonster( transform.position, 0.0f, 360.0f );

		// The wave's appear-point list is sorted with the nearest monster's position, or with the
		// hero's position when there is none.
		if ( target != null ) 
		{
			AreaManager.GetClass().GetNowMonsterWaveController().m_mobAppearPointList.SortPos( target.transform.position );
		}
		else
		{
			AreaManager.GetClass().GetNowMonsterWaveController().m_mobAppearPointList.SortPos( transform.position );
		}

		// One stay-range field is placed on each of the first m_nBulletCount points, so the list
		// must hold at least that many.
		for (int loop=0; loop < skillInfo.m_nBulletCount; loop++)
		{
			Vector3 vPos = Vector3.zero;
			vPos = AreaManager.GetClass().GetNowMonsterWaveController().m_mobAppearPointList.m_listAppearPointInfo[loop].m_pos;
			// Fields are placed just above ground level at y = 0.01.
			vPos.y = 0.01f;

			GameObject vObjBullet = Instantiate( _motionInfo.effectData[1].effectObject, vPos, 
			                                     Quaternion.identity) as GameObject; 


			vObjBullet.transform.position = vPos;

			//Bullet
			BulletStayRange vBulletInfo = vObjBullet.GetComponent<BulletStayRange>();
			
			vBulletInfo.m_fLifeTime = skillInfo.m_fBulletLifeTime;
			vBulletInfo.m_fAtkDSP = skillInfo.m_fAtkPower;
			vBulletInfo.m_fAtkRange = skillInfo.m_fAtkPowerRange;
			
			BulletManager.GetClass().AddBullet(vObjBullet);
		}

		SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_2_SKILL_B );
	}

	/// <summary>
	/// Runs each frame in ATK: releasing the attack button returns to IDEL; otherwise the hero
	/// turns toward the target and fires whenever the gap time is reached.
	/// </summary>
	public void ProcAtk()
	{
		if (CJoyPadControl.GetClass().m_JoypadAtk.IsTouched() == false) 
		{
			SetCharActionState(E_HERO_ACTION_STATE.IDEL);
		}

		else
		{
			// Run And Atk.
			if (CJoyPadControl.GetClass().m_JoypadMove.IsTouched() == false) 
			{
				// Standing still keeps the ATK clip running; the replay check stops it restarting
				// every frame.
				setLookTarget (true);
				PlayAnimation (m_motionDatas [(int)E_HERO_ACTION_STATE.ATK], true, false);
			}
			else
			{
				SetRunAtkAni();
				setLookTarget (true);
			}

			HeroSkillInfo skillInfo = m_heroStatus.GetBaseSkillInfo();

			// LIGHTNING_GUN fires only for FUTURE_GUN_MAN and FIRE_BALL only for GOLD_GUN_MAN,
			// though the shot timer resets for any hero. With a gap of 0.25, a shot fires on the
			// first frame at or past 0.25, and any excess time is dropped.
			if (skillInfo.m_skillType == E_HERO_SKILL_TYPE.LIGHTNING_GUN)
			{
				m_fNowAtkTime += Time.deltaTime;
				
				if (m_fNowAtkTime >= m_heroStatus.m_fAtkGapTime)
				{
					m_fNowAtkTime = 0.0f;

					if (m_heroStatus.m_heroType == E_HERO_TYPE.FUTURE_GUN_MAN)
					{
						FireSkillLightningGun (m_fNowAtkDirection, m_motionDatas [(int)E_HERO_ACTION_STATE.ATK], 
						                       m_motionDatas [(int)E_HERO_ACTION_STATE.ATK].effectData [0].StartTransform, transform.forward);
					}
				}
			}
			else if (skillInfo.m_skillType == E_HERO_SKILL_TYPE.FIRE_BALL)
			{
				m_fNowAtkTime += Time.deltaTime;
				
				if (m_fNowAtkTime >= m_heroStatus.m_fAtkGapTime)
				{
					m_fNowAtkTime = 0.0f;
					
					if (m_heroStatus.m_heroType == E_HERO_TYPE.GOLD_GUN_MAN)
					{
						FireSkillFireBall (m_fNowAtkDirection, m_motionDatas [(int)E_HERO_ACTION_STATE.ATK], 
						                       m_motionDatas [(int)E_HERO_ACTION_STATE.ATK].effectData [0].StartTransform, transform.forward);

						if ( m_objGunFireFxForGoldMan != null ) 
						{
							m_objGunFireFxForGoldMan.Play( true );
							// The muzzle flash is stopped 0.1 later by OnStopGunFireFxForGoldMan.
							TimerEx.GetClass().AddTimerExInfo( 0.1f, 1, OnStopGunFireFxForGoldMan );
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Only turns toward the target.
	/// </summary>
	public void ProcSkill()
	{
		setLookTarget (true);
	}

	/// <summary>
	/// TimerEx callback that ends the gold gunner's muzzle flash.
	/// </summary>
	public void OnStopGunFireFxForGoldMan()
	{
		m_objGunFireFxForGoldMan.Stop( true );
	}

	public void RunUseSkill( E_HERO_SKILL_TYPE type )
	{
		// A skill is refused while paused, dead, levelling up, stunned or dragged, or when the
		// skill is not active.
		if ( MainGameManager.GetClass().m_bPause ) 
		{
			return;
		}

		if ( m_nowState == E_HERO_ACTION_STATE.DIE || m_nowState == E_HERO_ACTION_STATE.LV_UP ) 
		{
			return;
		}

		if (GetHealthState (E_HEALTH_STATE.STUN) != null)
		{
			return;
		}

		if (GetHealthState (E_HEALTH_STATE.DRAGGED) != null)
		{
			return;
		}

		HeroSkillInfo skillInfo = m_heroStatus.GetSkillInfo( type );

		if (skillInfo.m_bAcitveSkill == false)
		{
			return;
		}

		// Damage immunity starts here and lasts until the SKILL animation ends in Update.
		m_bPlayingSkill = true;

		// Clearing the flag here stops the same skill from being triggered again until it is set
		// true.
		skillInfo.m_bAcitveSkill = false;

		setLookTarget ( true );

		// The camera pulls in by 2; SetCharActionState restores it when SKILL is left.
		Camera.main.GetComponent<MoveCamera>().nextDistance = AreaManager.GetClass().GetNowAreaInfo().m_fCamDis - 2.0f;

		m_bFireSkill = false;
		m_nowSkillType = type;

		// m_nowSkillType must be set before this call, because the SKILL case reads it to pick the
		// motion and schedule UseSkill.
		SetCharActionState (E_HERO_ACTION_STATE.SKILL);
		SoundFXManager.GetClass ().PlayFx ((int)GameConstants.E_FX_SOUND.HR_SKILL_B_START);
	}

	/// <summary>
	/// TimerEx callback at the skill's attack start time. It stops the hero turning and fires the
	/// effect of m_nowSkillType.
	/// </summary>
	public void UseSkill()
	{
		m_bFireSkill = true;

		HeroSkillInfo skillInfo = m_heroStatus.GetSkillInfo( m_nowSkillType );

		switch ( m_nowSkillType ) 
		{
		case E_HERO_SKILL_TYPE.GUN_BASE:
			{
			}
			break;

		case E_HERO_SKILL_TYPE.FIRE_BALL:
			{
				FireSkillFireBall ( m_fNowAtkDirection, skillInfo.m_motionData, skillInfo.m_motionData.effectData[1].StartTransform, transform.forward);
			}
			break;

		case E_HERO_SKILL_TYPE.POWER_CANNON:
			{
				FireSkillPowerCannon( m_fNowAtkDirection, skillInfo.m_motionData, skillInfo.m_motionData.effectData[1].StartTransform, transform.forward );
				InGameManager.GetClass().m_nUseSkillCount += 1;
			}
			break;

		case E_HERO_SKILL_TYPE.GRENADE_EXPLOSION:
			{
				
			}
			break;

		case E_HERO_SKILL_TYPE.GRENADE_LIGHTNING:
			{
				
			}
			break;

		case E_HERO_SKILL_TYPE.GRENADE_ICE:
			{
				
			}
			break;

		case E_HERO_SKILL_TYPE.STUN_PUNCH:
			{
				// The punch effect faces the hero's current forward.
				Vector3 vDir = gameObject.transform.forward;
				float fTemp = UtilityEx.GetRadian( 0.0f, 0.0f, vDir.x, vDir.z );
				float fD = UtilityEx.GetDegree(fTemp);
				
				GameObject vObjSkill = Instantiate( skillInfo.m_motionData.effectData[1].effectObject, 
				                                    skillInfo.m_motionData.effectData[1].StartTransform.position, 
				                                    Quaternion.AngleAxis(fD + 360.0f, Vector3.up)) as GameObject;
				
				vObjSkill.transform.position = skillInfo.m_motionData.effectData[1].StartTransform.position;
				vObjSkill.transform.forward = gameObject.transform.forward;
				
				// 광역 스턴
				List<MonsterController> listMonster = AreaManager.GetClass().GetNowMonsterWaveController().GetDistanceMonsterList( transform.position, skillInfo.m_fAtkPowerRange );
				
				foreach (MonsterController item in listMonster)
				{
					// Bearing from the hero to the monster, in the same degree form as
					// m_fNowAtkDirection.
					float fTemp1 = UtilityEx.GetRadian( gameObject.transform.position.x, gameObject.transform.position.z, item.gameObject.transform.position.x, item.gameObject.transform.position.z ); 
					
					fTemp1 = UtilityEx.GetDegree(fTemp1);
					// Only monsters within 45 degrees either side of the aim direction are hit.
					// The difference is wrapped into one turn and folded so that 350 counts as 10.
					fTemp1 = Mathf.Abs( ( m_fNowAtkDirection + 360.0f - fTemp1 ) % 360.0f );
					
					if ( fTemp1 > 180.0f )
					{
						fTemp1 = 360.0f - fTemp1;
					}
					
					fTemp1 = Mathf.Abs( fTemp1 );
					
					if ( fTemp1 <= 45.0f )
					{
						bool bCritical = false;
						
						// A roll of 0..99 crits when it is not above the truncated rate: a rate of
						// 20 crits on 21 of the 100 values.
						int iRandValue = Random.Range( 0, 100 );
						int fRateCri = (int)m_heroStatus.m_fCriticalRate;
						
						if ( iRandValue <= fRateCri )
						{
							bCritical = true;
						}
						
						float fDamage = skillInfo.m_fAtkPower;
						
						if ( bCritical )
						{
							fDamage *= 2.0f;
						}
						
						item.SetDamage( null, fDamage, transform.forward, true, bCritical );
						
						Vector3 vVector = item.transform.position - transform.position;
						// The hit effect appears half the hero-to-monster offset beyond the
						// monster, 2 units up.
						Vector3 vPos = item.transform.position + vVector * 0.5f;
						vPos.y += 2.0f;
						
						Instantiate(skillInfo.m_motionData.effectData[2].effectObject, vPos, Quaternion.identity);
					}
				}
				
				// Shake, skill counter and sound happen even when no monster is hit.
				Camera.main.GetComponent<MoveCamera>().RunShakeCam( 0.1f );
				InGameManager.GetClass().m_nUseSkillCount += 1;

				SoundFXManager.GetClass().PlayFx( (int)GameConstants.E_FX_SOUND.HR_1_HIT_SPEC ); 
			}
			break;

		case E_HERO_SKILL_TYPE.LIGHTNING_CYCLE:
			{
				FireSkillLightningCycle();
				Camera.main.GetComponent<MoveCamera>().RunShakeCam( 0.2f );
				InGameManager.GetClass().m_nUseSkillCount += 1;
			}
			break;
		}
	}

	/// <summary>
	/// Returns the instance set in Awake, or null before any hero has awakened.
	/// </summary>
	public static HeroController GetClass()
	{
		return s_instance;
	}

	private void Update()
	{
		// Nothing runs after death has finished or while paused.
		if ( m_bDestory ) 
		{
			return;
		}

		if ( MainGameManager.GetClass().m_bPause ) 
		{
			return;
		}

		// 상태 관리.
		if (m_nowState != E_HERO_ACTION_STATE.ATK && m_heroBullet != null ) 
		{
			m_heroBullet.StopEx();
		}

		switch (m_nowState)
		{
			// 히어로 시작.
		case E_HERO_ACTION_STATE.START:
			{
				// The intro clip plays once, then the hero goes to IDEL.
				if (m_animation.isPlaying == false)
					SetCharActionState(E_HERO_ACTION_STATE.IDEL);
			}
			break;
		
			// 히어로 대기.
		case E_HERO_ACTION_STATE.IDEL:
			{
			}
			break;

			// 히어로 달리기.
		case E_HERO_ACTION_STATE.RUN:
			{
			}
			break;

			// 히어로 기본공격.
		case E_HERO_ACTION_STATE.ATK:
			{
				ProcAtk();
			}
			break;

		case E_HERO_ACTION_STATE.SKILL:
			{
				// Before the skill fires, the hero keeps turning toward the target; afterwards its
				// facing is frozen.
				if ( m_bFireSkill == false ) 
				{
					setLookTarget (true);
				}

				// The skill ends when its animation stops, and only then does damage immunity end.
				if (m_animation.isPlaying == false)
				{
					SetCharActionState (E_HERO_ACTION_STATE.IDEL);
					m_bPlayingSkill = false;
				}
			}
			break;

			// 히어로 회피하기.
		case E_HERO_ACTION_STATE.ROLL:
			{
				ProcRoll();
			}
			break;

		case E_HERO_ACTION_STATE.DIE:
			{
				if (m_animation.isPlaying == false)
				{
					// The loss popup opens once the death animation ends, normal time resumes and
					// m_bDestory stops all further updates.
					InGameUIManager.GetClass().CreatePopUpWinLose( false );

					Time.timeScale = 1.0f;

					m_bDestory = true;
				}
			}
			break;

		case E_HERO_ACTION_STATE.HIT:
			{
				if (m_animation.isPlaying == false)
				{
					SetCharActionState( E_HERO_ACTION_STATE.IDEL);
				}
			}
			break;

		case E_HERO_ACTION_STATE.LV_UP:
			{
				if (m_animation.isPlaying == false)
				{
					// The time scale is restored before returning to IDEL, because
					// SetCharActionState would otherwise refuse to leave LV_UP.
					Time.timeScale = 1.0f;
					SetCharActionState( E_HERO_ACTION_STATE.IDEL);
				}
			}
			break;
		}

		// 기본 중력.
		setGravity( 10 );

		// UI 업데이트.
		ProcHeroStatusUI();

		// 건강 상태 관리.
		ProcHealthState ();

		// Gravity, UI and health states run after the state handler each frame, and the hit flash
		// ends once 0.05 s have passed since the last flash started.
		if ( m_bChangeHitColor )
		{
			m_fHitStayTime += Time.deltaTime;

			if (m_fHitStayTime >= m_fHitStayTimeMax)
			{
				m_playerModel.GetComponent<SkinnedMeshRenderer>().materials[0].SetFloat("_Shininess", 2.0f);
				m_bChangeHitColor = false;
			}
		}
	}

	public void ProcHeroStatusUI()
	{
		// The HP fraction is clamped to 0..1: 30 of 120 gives 0.25.
		float fHpRate = Mathf.Clamp (m_heroStatus.m_fNowHp / m_heroStatus.m_fMaxHp, 0.0f, 1.0f );

		InGameUIManager.GetClass().SetSliderHp( fHpRate );
	}
}
