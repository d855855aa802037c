// The start's builder of the stage battle scene (battle_map_01_n_s) and of the prefabs it loads: the
// hero of the selected type, the HUD, the pads and buttons, the cameras, the managers, the area with
// its waves, and the battle popups. The monsters come from BuildMonsterParts (Monsters.cs).
using System.Collections.Generic;
using UnityEngine;

public static partial class Builders
{
	static partial void BuildMonsterParts(GameObject root);

	static partial void RegisterBattle()
	{
		Engine.RegisterScene("battle_map_01_n_s", delegate { BuildBattle(); });

		Engine.RegisterPrefab("UI/Prefabs/CtrlPopUpPause", BuildPopUpPause);
		Engine.RegisterPrefab("UI/Prefabs/CtrlPopUpBossAppare", () => BattleSprite(Obj<CtrlPopUpBossAppare>("CtrlPopUpBossAppare", null).gameObject));
		Engine.RegisterPrefab("UI/Prefabs/CtrlPopUpWinLose", BuildPopUpWinLose);
		Engine.RegisterPrefab("UI/Prefabs/CtrlPopupResultStage", BuildPopupResultStage);
		Engine.RegisterPrefab("Effect/fx/fx_hero_hp", () => new GameObject("fx_hero_hp"));

		// The bullets and effects that the heroes' MotionData hold.
		Engine.RegisterPrefab("Hero/bullet_fire_ball", () => HeroBullet<Bullet>("bullet_fire_ball"));
		Engine.RegisterPrefab("Hero/bullet_lightning", () => HeroBullet<BulletLightning>("bullet_lightning"));
		Engine.RegisterPrefab("Hero/bullet_power_cannon", () => HeroBullet<Bullet>("bullet_power_cannon"));
		Engine.RegisterPrefab("Hero/bullet_lightning_cycle", () => Obj<BulletStayRange>("bullet_lightning_cycle", null).gameObject);
		Engine.RegisterPrefab("Hero/fx_stun_punch", () => new GameObject("fx_stun_punch"));
		Engine.RegisterPrefab("Hero/fx_stun_punch_hit", () => new GameObject("fx_stun_punch_hit"));
	}

	// The battle scene's objects; returns the HUD, so that a mode built on this scene can add to it.
	public static InGameUIManager BuildBattle()
	{
		HeroController hero = BuildHero(MainGameManager.GetClass().m_playInfo.m_nowSelectHero);

		MoveCamera moveCamera = Obj<MoveCamera>("Main Camera", null);
		moveCamera.gameObject.tag = "MainCamera";
		moveCamera.gameObject.AddComponent<Camera>();
		moveCamera.TargetObject = hero.gameObject;

		Obj<InGameManager>("InGameManager", null);
		InGameUIManager ui = BuildBattleUI();

		// One area around the hero's start: its wave controller, its appear points and its walls.
		GameObject map = Obj("Map", null);
		AreaInfo area = Obj<AreaInfo>("Area0", map);
		BoxCollider areaBox = area.gameObject.AddComponent<BoxCollider>();
		areaBox.isTrigger = true;
		areaBox.size = new Vector3(40f, 4f, 40f);
		area.m_areaWallIn = Obj<AreaWall>("WallIn", area.gameObject);
		area.m_areaWallOut = Obj<AreaWall>("WallOut", area.gameObject);
		area.m_areaWallIn.gameObject.SetActive(false);
		area.m_areaWallOut.gameObject.SetActive(false);
		Obj<AreaManager>("AreaManager", map).m_areaInfos = new AreaInfo[] { area };

		MonsterWaveController wave = Obj<MonsterWaveController>("MobWave", area.gameObject);
		wave.m_listMonster = new List<MonsterController>();
		wave.m_listMonsterWaveInfo = new List<MonsterWaveInfo>();
		wave.m_listCreateBuffer = new List<WaveState>();
		// The list takes its children's positions as the appear points.
		GameObject points = Obj<MonsterAppearPointList>("AppearPoints", wave.gameObject).gameObject;
		Vector3[] pointPositions = { new Vector3(0f, 0f, 8f), new Vector3(8f, 0f, 0f), new Vector3(-8f, 0f, 0f), new Vector3(0f, 0f, -8f), new Vector3(6f, 0f, 6f), new Vector3(-6f, 0f, 6f) };
		for (int i = 0; i < pointPositions.Length; i++)
			Obj("Point" + i, points).transform.position = pointPositions[i];

		BuildMonsterParts(map);
		return ui;
	}

	// The hero of a type, as its prefab would be: status with its skills, controller, motions and bullets.
	static HeroController BuildHero(E_HERO_TYPE heroType)
	{
		GameObject go = Obj("Hero", null);
		go.layer = (int)E_LAYER_NUM.HERO;
		HeroController hero = go.AddComponent<HeroController>();
		hero.m_charController = go.AddComponent<CharacterController>();
		go.AddComponent<Animation>();
		hero.m_playerModel = Obj("Model", go);
		hero.m_playerModel.AddComponent<SkinnedMeshRenderer>();
		hero.m_objStunFx = Obj<ParticleSystem>("StunFx", go).gameObject;
		hero.m_objStunFx.SetActive(false);
		Transform muzzle = Obj("Muzzle", go).transform;
		muzzle.localPosition = new Vector3(0f, 0.5f, 0.6f);

		// Motions in the order of E_HERO_ACTION_STATE; the skills carry their own.
		hero.m_motionDatas = new MotionData[15];
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.IDEL] = HeroMotion(go, "idle", WrapMode.Loop, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.RUN] = HeroMotion(go, "run", WrapMode.Loop, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.ATK] = HeroMotion(go, "attack", WrapMode.Loop, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.ROLL] = HeroMotion(go, "roll", WrapMode.Once, 0.5f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.DIE] = HeroMotion(go, "die", WrapMode.Once, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.HIT] = HeroMotion(go, "hit", WrapMode.Once, 0.3f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.STUN] = HeroMotion(go, "stun", WrapMode.Loop, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.DRAGGED] = HeroMotion(go, "dragged", WrapMode.Loop, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.LV_UP] = HeroMotion(go, "lv_up", WrapMode.Once, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_F] = HeroMotion(go, "run_attack_f", WrapMode.Loop, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_LL] = HeroMotion(go, "run_attack_l", WrapMode.Loop, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_B] = HeroMotion(go, "run_attack_b", WrapMode.Loop, 1f);
		hero.m_motionDatas[(int)E_HERO_ACTION_STATE.RUN_ATK_RR] = HeroMotion(go, "run_attack_r", WrapMode.Loop, 1f);

		// The basic attack has no button (slot -1) and no cool time; the skills get their slots
		// and cool times from the upgrade tables.
		HeroSkillInfo baseSkill = new HeroSkillInfo();
		baseSkill.m_nIngameUseBtnSlotIndex = -1;
		baseSkill.m_bAcitveSkill = true;
		HeroSkillInfo stunPunch = HeroSkill(go, E_HERO_SKILL_TYPE.STUN_PUNCH, "skill_stun_punch", muzzle, "Hero/fx_stun_punch", "Hero/fx_stun_punch_hit");
		stunPunch.m_fAtkPowerRange = 4f;
		HeroSkillInfo secondSkill;
		switch (heroType)
		{
		case E_HERO_TYPE.GOLD_GUN_MAN:
			baseSkill.m_skillType = E_HERO_SKILL_TYPE.FIRE_BALL;
			baseSkill.m_fBulletSpeed = 15f;
			baseSkill.m_fBulletLifeTime = 1f;
			HeroBulletOfAttack(hero, "Hero/bullet_fire_ball", muzzle);
			break;
		case E_HERO_TYPE.FUTURE_GUN_MAN:
			baseSkill.m_skillType = E_HERO_SKILL_TYPE.LIGHTNING_GUN;
			baseSkill.m_fBulletSpeed = 20f;
			baseSkill.m_fBulletLifeTime = 0.8f;
			HeroBulletOfAttack(hero, "Hero/bullet_lightning", muzzle);
			break;
		default:
			baseSkill.m_skillType = E_HERO_SKILL_TYPE.GUN_BASE;
			hero.m_heroBullet = Obj<ParticleSystem>("GunBullet", go).gameObject.AddComponent<ParticleBullet>();
			hero.m_heroBullet.transform.localPosition = muzzle.localPosition;
			break;
		}
		if (heroType == E_HERO_TYPE.FUTURE_GUN_MAN)
		{
			secondSkill = HeroSkill(go, E_HERO_SKILL_TYPE.LIGHTNING_CYCLE, "skill_lightning_cycle", muzzle, "Hero/bullet_lightning_cycle", null);
			secondSkill.m_fBulletLifeTime = 1f;
			secondSkill.m_fAtkPowerRange = 2.5f;
		}
		else
		{
			secondSkill = HeroSkill(go, E_HERO_SKILL_TYPE.POWER_CANNON, "skill_power_cannon", muzzle, "Hero/bullet_power_cannon", null);
			secondSkill.m_fBulletSpeed = 12f;
			secondSkill.m_fBulletLifeTime = 0.5f;
			secondSkill.m_fAtkPowerRange = 3f;
		}

		HeroStatus status = go.AddComponent<HeroStatus>();
		status.m_heroType = heroType;
		status.m_skillInfos = new HeroSkillInfo[] { baseSkill, stunPunch, secondSkill };
		return hero;
	}

	// A hero motion on its own child object, with the Animation clip it names.
	static MotionData HeroMotion(GameObject hero, string aniName, WrapMode wrap, float fLength)
	{
		MotionData motion = Obj<MotionData>("Motion_" + aniName, hero);
		motion.ani_Name = aniName;
		motion.Wrap = wrap;
		hero.GetComponent<Animation>()[aniName].length = fLength;
		return motion;
	}

	// A skill: its motion fires at 0.3 s; effectData[1] is what it fires from the start transform,
	// effectData[2] the hit effect (stun punch).
	static HeroSkillInfo HeroSkill(GameObject hero, E_HERO_SKILL_TYPE type, string aniName, Transform start, string strFire, string strHit)
	{
		HeroSkillInfo skill = new HeroSkillInfo();
		skill.m_skillType = type;
		skill.m_motionData = HeroMotion(hero, aniName, WrapMode.Once, 1f);
		skill.m_motionData.Attack_Data = new AttackInfo();
		skill.m_motionData.Attack_Data.StartTimes = new float[] { 0.3f };
		skill.m_motionData.effectData = new EffectData[strHit == null ? 2 : 3];
		skill.m_motionData.effectData[0] = skill.m_motionData.gameObject.AddComponent<EffectData>();
		skill.m_motionData.effectData[1] = HeroEffect(skill.m_motionData, strFire, start);
		if (strHit != null)
			skill.m_motionData.effectData[2] = HeroEffect(skill.m_motionData, strHit, start);
		return skill;
	}

	// The basic attack's bullet: effectData[0] of the attack motion.
	static void HeroBulletOfAttack(HeroController hero, string strBullet, Transform start)
	{
		MotionData attack = hero.m_motionDatas[(int)E_HERO_ACTION_STATE.ATK];
		attack.effectData = new EffectData[] { HeroEffect(attack, strBullet, start) };
	}

	static EffectData HeroEffect(MotionData motion, string strPrefab, Transform start)
	{
		EffectData effect = motion.gameObject.AddComponent<EffectData>();
		effect.effectObject = (GameObject)Resources.Load(strPrefab);
		effect.StartTransform = start;
		return effect;
	}

	static GameObject HeroBullet<T>(string name) where T : Component
	{
		GameObject go = Obj<T>(name, null).gameObject;
		go.AddComponent<BoxCollider>().isTrigger = true;
		return go;
	}

	// The HUD on the UI camera: HP, boss gauge, kills, wave, gold, stars, pause, the two pads and
	// the skill and roll buttons.
	static InGameUIManager BuildBattleUI()
	{
		InGameUIManager ui = Obj<InGameUIManager>("UI", null);
		ui.m_uiCamera = Obj<Camera>("UICamera", ui.gameObject);
		GameObject cam = ui.m_uiCamera.gameObject;

		ui.m_sliderHp = Obj<UISlider>("SliderHp", cam);
		Label("LabelHp", ui.m_sliderHp.gameObject);
		ui.m_sliderBossHp = Obj<UISlider>("SliderBossHp", cam);
		ui.m_labelBossHp = Label("LabelBossHp", ui.m_sliderBossHp.gameObject);
		ui.m_sprBossIcon = Sprite("SprBossIcon", ui.m_sliderBossHp.gameObject, "");
		ui.m_sliderBossHp.gameObject.SetActive(false);
		ui.m_labelKillCount = Label("LabelKill", cam);
		ui.m_labelKillCount.text = "0";
		ui.m_labelWaveCount = Label("LabelWave", cam);
		ui.m_labelGold = Label("LabelGold", cam);
		ui.m_sprStars = new UISprite[] { Sprite("Star1", cam, ""), Sprite("Star2", cam, ""), Sprite("Star3", cam, "") };
		ui.m_btnPause = SpriteButton("BtnPause", cam);
		ui.m_uiAnchorCenter = Obj<UIAnchor>("AnchorCenter", cam);

		CJoyPadControl pads = cam.AddComponent<CJoyPadControl>();
		pads.m_JoypadMove = BattleJoyPad("JoyPadMove", ui.m_uiCamera, 200f);
		pads.m_JoypadAtk = BattleJoyPad("JoyPadAtk", ui.m_uiCamera, 1080f);
		pads.m_btnSkill1 = SpriteButton("BtnSkill1", cam);
		ui.m_sprSkill_1_CoolTime = Sprite("SprCoolTime1", pads.m_btnSkill1.gameObject, "");
		pads.m_btnSkill2 = SpriteButton("BtnSkill2", cam);
		ui.m_sprSkill_2_CoolTime = Sprite("SprCoolTime2", pads.m_btnSkill2.gameObject, "");
		pads.m_btnRoll = SpriteButton("BtnRoll", cam);
		// Far from the battle field, so that no collider of the UI meets one of the field.
		ui.m_uiCamera.transform.position = new Vector3(0f, 0f, -1000f);
		return ui;
	}

	// A pad whose touch area (its collider) is centred on screen point (x, 200).
	static CJoyPad BattleJoyPad(string name, Camera uiCamera, float x)
	{
		CJoyPad pad = Obj<CJoyPad>(name, uiCamera.gameObject);
		pad.transform.localPosition = new Vector3(x, 200f, 10f);
		pad.gameObject.AddComponent<UISprite>();
		pad.gameObject.AddComponent<BoxCollider>().size = new Vector3(300f, 300f, 1f);
		pad.TouchAreaSize_X = 300f;
		pad.TouchAreaSize_Y = 300f;
		pad.UICamera = uiCamera;
		return pad;
	}

	// A blank sprite on the object, so that the screen shows it.
	static GameObject BattleSprite(GameObject go)
	{
		go.AddComponent<UISprite>();
		return go;
	}

	static GameObject BuildPopUpPause()
	{
		CtrlPopUpPause popup = Obj<CtrlPopUpPause>("CtrlPopUpPause", null);
		BattleSprite(popup.gameObject);
		popup.m_btnPause = SpriteButton("BtnPauseResume", popup.gameObject);
		popup.m_btnExit = SpriteButton("BtnPauseExit", popup.gameObject);
		return popup.gameObject;
	}

	static GameObject BuildPopUpWinLose()
	{
		CtrlPopUpWinLose popup = Obj<CtrlPopUpWinLose>("CtrlPopUpWinLose", null);
		popup.m_sprWin = Sprite("SprWin", popup.gameObject, "");
		popup.m_sprLose = Sprite("SprLose", popup.gameObject, "");
		return popup.gameObject;
	}

	static GameObject BuildPopupResultStage()
	{
		CtrlPopupResult popup = PopupResult("CtrlPopupResultStage");
		GameObject go = popup.gameObject;
		popup.m_sprStars = new UISprite[] { Sprite("ResultStar1", go, ""), Sprite("ResultStar2", go, ""), Sprite("ResultStar3", go, "") };
		return go;
	}

	// The result popup of both modes: gold, kills, play time and score, and its three buttons.
	static CtrlPopupResult PopupResult(string name)
	{
		CtrlPopupResult popup = Obj<CtrlPopupResult>(name, null);
		GameObject go = popup.gameObject;
		popup.m_labelGoldT = Label("LabelGoldT", go);
		popup.m_labelGold = Label("LabelGold", go);
		popup.m_labelKillT = Label("LabelKillT", go);
		popup.m_labelKill = Label("LabelKill", go);
		popup.m_labelPlayTimeT = Label("LabelPlayTimeT", go);
		popup.m_labelPlayTime = Label("LabelPlayTime", go);
		popup.m_labelScoreT = Label("LabelScoreT", go);
		popup.m_labelScore = Label("LabelScore", go);
		popup.m_btnRetry = SpriteButton("BtnRetry", go);
		popup.m_btnOk = SpriteButton("BtnResultOk", go);
		popup.m_btnGetGift = SpriteButton("BtnGetGift", go);
		popup.m_labelGiftInfo = Label("LabelGiftInfo", popup.m_btnGetGift.gameObject);
		return popup;
	}
}
