// The start's builders of the battle's monsters (PrefabsContainer's prefabs, with the bullets and
// effects of their skills) and of the prefabs that monsters and drops load by path: only the objects
// and fields the scripts look up, with blank placeholders for art.
using UnityEngine;

public static partial class Builders
{
	// The monster indices the tables use.
	static readonly int[] s_nMobIndexs = { 1, 2, 3, 4, 5, 6, 20, 21 };

	// The clips of the motions MonsterController plays by E_MONSTER_STATE (WAIT_ATT plays IDLE's,
	// ATTACK the skill's; nothing sets HIT or STUN).
	static readonly string[] s_strMobClips = { "appear", "idle", "move", null, null, null, null, "down", "die" };

	static partial void RegisterMonsters()
	{
		foreach (int nMob in s_nMobIndexs)
		{
			int nIndex = nMob;
			Engine.RegisterPrefab("Monsters/mob_" + nMob, () => Monster(nIndex));
		}
		Engine.RegisterPrefab("Coins/DropCoin", DropCoin);
		Engine.RegisterPrefab("DropItem/DropItemHp", DropItemHp);
		Engine.RegisterPrefab("TargetMarker/crosshairMarker_2", () => Marker("crosshairMarker_2"));
		Engine.RegisterPrefab("TargetMarker/crosshairMarker_3", () => Marker("crosshairMarker_3"));
		Engine.RegisterPrefab("Effect/bullets/bullet_wave_Meteo", () =>
		{
			BulletStayRange meteo = Obj<BulletStayRange>("bullet_wave_Meteo", null);
			meteo.m_bOwnerPlayer = false;
			return meteo.gameObject;
		});
	}

	static partial void BuildMonsterParts(GameObject root)
	{
		PrefabsContainer container = Obj<PrefabsContainer>("PrefabsContainer", root);
		container.m_buffers = new GameObject[0];
		container.m_monsterPrefab = new Object[22];
		foreach (int nMob in s_nMobIndexs)
			container.m_monsterPrefab[nMob] = Resources.Load("Monsters/mob_" + nMob);
	}

	static GameObject Monster(int nMob)
	{
		MonsterController mob = Obj<MonsterController>("mob_" + nMob, null);
		GameObject go = mob.gameObject;
		go.layer = (int)E_LAYER_KIND.MONSTER;
		go.AddComponent<CapsuleCollider>();
		go.AddComponent<NavMeshAgent>();
		mob.m_animation = go.AddComponent<Animation>();
		mob.m_skmr = go.AddComponent<SkinnedMeshRenderer>();
		mob.m_bBoss = nMob >= 20;
		// Any state but APPEAR, so that Awake's SetMonsterState(APPEAR) plays the entrance.
		mob.m_nowEenemyState = E_MONSTER_STATE.IDLE;
		mob.m_AiInfos = new int[1];
		mob.m_hpGauage = Obj<UISlider>("HpGauge", go);

		BoxCollider atk = Obj<BoxCollider>("AtkCollider", go);
		atk.isTrigger = true;
		atk.size = new Vector3(3f, 2f, 3f);
		atk.gameObject.AddComponent<MonsterAtkCollider>().m_mobCtrl = mob;

		mob.m_motionDatas = new MotionData[s_strMobClips.Length];
		for (int i = 0; i < s_strMobClips.Length; i++)
		{
			if (s_strMobClips[i] != null)
				mob.m_motionDatas[i] = MobMotion(mob, s_strMobClips[i], i == (int)E_MONSTER_STATE.IDLE || i == (int)E_MONSTER_STATE.MOVE ? WrapMode.Loop : WrapMode.Once, 1f);
		}

		// The skills in the slots of MobBaseInfo's Skill_n columns, as SetMobStat reads them; it
		// leaves the delay, moving time and bullet life time to the prefab, which holds the table's.
		mob.m_mobStatus = go.AddComponent<MonsterStatus>();
		mob.m_mobStatus.m_nMonsterIndex = nMob;
		int[] nSkillIndexs = System.Array.FindAll(GameDataManager.GetClass().GetDTMobBaseInfo(nMob).m_nSkillIndexs, n => n != -1);
		mob.m_mobStatus.m_skillInfos = new MonsterSkillInfo[nSkillIndexs.Length];
		for (int i = 0; i < nSkillIndexs.Length; i++)
		{
			DTMobSkillInfo dtSkill = GameDataManager.GetClass().GetDTMobSkillInfo(nSkillIndexs[i]);
			MonsterSkillInfo skill = new MonsterSkillInfo();
			skill.m_skillType = dtSkill.m_skillType;
			skill.m_fDelayTime = dtSkill.m_fDelayTime;
			skill.m_fMovingTime = dtSkill.m_fMovingTime;
			skill.m_fBulletLifeTime = dtSkill.m_fBulletLifeTime;
			// One attack window for every skill: after the longest delay (0.5 s), until the moving
			// skills have landed (delay + moving time, up to 1.2 s).
			skill.m_motionData = MobMotion(mob, "skill_" + i, WrapMode.Once, 1.5f);
			skill.m_motionData.Attack_Data = new AttackInfo();
			skill.m_motionData.Attack_Data.StartTimes = new float[] { 0.8f };
			skill.m_motionData.Attack_Data.EndTimes = new float[] { 1.2f };
			skill.m_motionData.effectData = MobSkillEffects(mob, skill.m_skillType);
			mob.m_mobStatus.m_skillInfos[i] = skill;
		}
		return go;
	}

	static MotionData MobMotion(MonsterController mob, string strClip, WrapMode wrap, float fLength)
	{
		MotionData motion = mob.gameObject.AddComponent<MotionData>();
		motion.ani_Name = strClip;
		motion.Wrap = wrap;
		motion.effectData = new EffectData[0];
		mob.m_animation[strClip].length = fLength;
		return motion;
	}

	// The bullets and effects a skill spawns itself when its attack window opens (isBullet keeps
	// the motion from spawning them when it starts).
	static EffectData[] MobSkillEffects(MonsterController mob, E_MOB_SKILL_TYPE type)
	{
		GameObject[] objs;
		switch (type)
		{
		case E_MOB_SKILL_TYPE.ARROW:
		case E_MOB_SKILL_TYPE.MAGIC_BALL:
			Bullet bullet = Obj<Bullet>("mob_bullet", null);
			bullet.m_bOwnerPlayer = false;
			bullet.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			if (type == E_MOB_SKILL_TYPE.MAGIC_BALL)
				bullet.gameObject.AddComponent<Homing>();
			objs = new[] { bullet.gameObject };
			break;
		case E_MOB_SKILL_TYPE.HEAL:
			objs = new[] { Obj("fx_heal_cast", null), Obj("fx_heal", null) };
			break;
		case E_MOB_SKILL_TYPE.ANGLE_CANON:
			objs = new[] { Obj<BulletAngleCanon>("mob_canon", null).gameObject };
			break;
		case E_MOB_SKILL_TYPE.STAY_BULLET_DELAY:
		case E_MOB_SKILL_TYPE.AREA_FIRE:
			objs = new[] { Obj<BulletStayRange>("mob_stay_bullet", null).gameObject };
			break;
		case E_MOB_SKILL_TYPE.DRAG:
			objs = new[] { Obj("fx_drag", null) };
			break;
		default:
			return new EffectData[0];
		}

		EffectData[] effects = new EffectData[objs.Length];
		for (int i = 0; i < objs.Length; i++)
		{
			effects[i] = mob.gameObject.AddComponent<EffectData>();
			effects[i].effectObject = objs[i];
			effects[i].StartTransform = mob.transform;
			effects[i].isBullet = true;
		}
		return effects;
	}

	static GameObject DropCoin()
	{
		CoinEx coin = Obj<CoinEx>("DropCoin", null);
		coin.m_objShadow = Obj("shadow", coin.gameObject);
		coin.gameObject.AddComponent<ParticleFX03.Rotating>();
		return coin.gameObject;
	}

	static GameObject DropItemHp()
	{
		DropHpItem item = Obj<DropHpItem>("DropItemHp", null);
		item.m_objShadow = Obj("shadow", item.gameObject);
		item.gameObject.AddComponent<ParticleFX03.Rotating>();
		return item.gameObject;
	}

	// A flat marker on the ground: its controller only lets it fall there.
	static GameObject Marker(string strName)
	{
		GameObject marker = Obj(strName, null);
		CharacterController controller = marker.AddComponent<CharacterController>();
		controller.radius = 0.01f;
		controller.height = 0.01f;
		marker.AddComponent<TargetMarker>();
		return marker;
	}
}
