using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stage battle, the monsters' side (waves, chasing, skills, damage, death and drops, bosses, meteors)
// through the Player's builders, and the rules it rests on.
public class MonsterTests
{
	public MonsterTests()
	{
		GameWorld.Reset();
		Builders.Register();
	}

	// Starts a stage as the lobby's stage slot does and runs its first frame (the first wave queued).
	static MonsterWaveController StartStage(int nStage, E_HERO_TYPE heroType = E_HERO_TYPE.BASE_GUN_MAN)
	{
		MainGameManager main = MainGameManager.GetClass();
		main.m_playInfo.m_nowSelectHero = heroType;
		main.m_bSelectInfinityMode = false;
		main.m_nNowSelectStageIndex = nStage;
		Engine.LoadScene("battle_map_01_n_s");
		Engine.Frame();
		return AreaManager.GetClass().GetNowMonsterWaveController();
	}

	// A monster of the index as a wave state of plain rates would bring it, alone in the wave.
	static MonsterController Spawn(MonsterWaveController wave, int nMob)
	{
		wave.m_listCreateBuffer.Clear();
		wave.CreateMonster(new WaveState { m_nMobIndex = nMob, m_nMobCount = 1, m_fHpRate = 1f, m_fAtkDelayRate = 1f, m_fMoveSpeedRate = 1f, m_fBulletSpeedRate = 1f, m_fAtkPowerRate = 1f, m_fCoolTimeRate = 1f, m_fGoldRate = 1f, m_fBulletCountRate = 1f });
		return wave.m_listMonster.Last();
	}

	static string ShowScreen()
	{
		StringWriter writer = new StringWriter();
		Program.Show(writer);
		return writer.ToString();
	}

	static bool Exists(string name)
	{
		return Engine.GameObjects.Any(go => go.name == name);
	}

	static float HeroHp()
	{
		return HeroController.GetClass().m_heroStatus.m_fNowHp;
	}

	[Fact]
	public void MonstersOfTheFirstWaveAppearThenChaseAndSmashTheHero()
	{
		MonsterWaveController wave = StartStage(0);
		// The list's children are the appear points; the list itself stays active.
		Assert.Equal(6, wave.m_mobAppearPointList.m_listAppearPointInfo.Count);
		Assert.True(wave.m_mobAppearPointList.gameObject.activeSelf);
		Engine.Frames(16);
		MonsterController mob = wave.m_listMonster.Single();
		Assert.Equal(1, mob.m_mobStatus.m_nMonsterIndex);
		Vector3 vAppear = mob.transform.position;
		// It enters for its 1 s clip, then chases.
		Engine.Frames(29);
		Assert.Equal(E_MONSTER_STATE.APPEAR, mob.m_nowEenemyState);
		Engine.Frames(3);
		Assert.Equal(E_MONSTER_STATE.MOVE, mob.m_nowEenemyState);
		Assert.Equal(3, wave.m_listMonster.Count);

		// Monster 1 walks up to its smash range (2) and smashes for 20.
		Vector3 vHero = HeroController.GetClass().transform.position;
		Engine.Frames(30);
		Assert.True(Vector3.Distance(mob.transform.position, vHero) < Vector3.Distance(vAppear, vHero) - 2f);
		for (int i = 0; i < 90 && HeroHp() == 1000f; i++)
			Engine.Frame();
		Engine.Frame();
		Assert.Contains("UI/UICamera/SliderHp/LabelHp: HP 980 / 1000", ShowScreen());
	}

	// Each monster closes in and uses its skills on the hero: what its skills spawn shows, the hero
	// loses HP, and nothing goes wrong on the way.
	[Theory]
	[InlineData(1, "AtkCollider")]
	[InlineData(2, "mob_bullet(Clone)")]
	[InlineData(3, "crosshairMarker_2(Clone)")]
	[InlineData(4, "crosshairMarker_2(Clone)")]
	[InlineData(5, "fx_heal_cast(Clone)")]
	[InlineData(6, "mob_canon(Clone)")]
	[InlineData(20, "crosshairMarker_3(Clone)")]
	[InlineData(21, "fx_drag(Clone)")]
	public void EachMonsterUsesItsSkillsOnTheHero(int nMob, string strSkillObject)
	{
		StringWriter errors = new StringWriter();
		TextWriter stderr = Console.Error;
		Console.SetError(errors);
		HashSet<string> seen = new HashSet<string>();
		try
		{
			MonsterWaveController wave = StartStage(0);
			MonsterController mob = Spawn(wave, nMob);
			for (int i = 0; i < 450; i++)
			{
				Engine.Frame();
				seen.UnionWith(Engine.GameObjects.Select(go => go.name));
			}
			Assert.NotEqual(E_MONSTER_STATE.APPEAR, mob.m_nowEenemyState);
		}
		finally
		{
			Console.SetError(stderr);
		}
		Assert.Contains(strSkillObject, seen);
		Assert.True(HeroHp() < 1000f);
		Assert.DoesNotContain("Error", errors.ToString());
	}

	// A smash (monster 1) and a moving smash (boss 20 at its AI step 1) hit the hero in front when
	// the monster faces just west of north and the hero steps to just east of it before the hit.
	[Theory]
	[InlineData(1, 0, 980f)]
	[InlineData(20, 1, 940f)]
	public void ASmashHitsTheHeroInFrontAcrossTheNorthOfItsFacing(int nMob, int nAIStep, float fHpLeft)
	{
		MonsterWaveController wave = StartStage(0);
		MonsterController mob = Spawn(wave, nMob);
		mob.m_nNowAIStep = nAIStep;
		for (int i = 0; i < 300 && mob.m_nowEenemyState != E_MONSTER_STATE.ATTACK; i++)
			Engine.Frame();
		// The facing is taken at the end of the skill's delay (0.3 s), the hit window opens at 0.8 s.
		mob.transform.position = new Vector3(0f, 0f, -1.5f);
		Transform hero = HeroController.GetClass().transform;
		hero.position = new Vector3(-0.2f, 0f, 0f);
		Engine.Frames(15);
		Assert.True(mob.m_fAtkDirection > 350f);
		hero.position = new Vector3(0.2f, 0f, 0f);
		Engine.Frames(15);
		Assert.Equal(fHpLeft, HeroHp());
	}

	// The hero's stun punch, aimed at the nearest monster just west of north, also hits the one
	// beside it just east of north.
	[Fact]
	public void TheStunPunchHitsBothMonstersInFrontEitherSideOfNorth()
	{
		MonsterWaveController wave = StartStage(0);
		MonsterController west = Spawn(wave, 1);
		MonsterController east = Spawn(wave, 1);
		for (int i = 0; i < 300 && east.m_nowEenemyState == E_MONSTER_STATE.APPEAR; i++)
			Engine.Frame();
		west.transform.position = new Vector3(-0.1f, 0f, 2f);
		east.transform.position = new Vector3(0.15f, 0f, 2.5f);
		Assert.True(Program.Tap("BtnSkill1"));
		Engine.Frames(30);
		Assert.True(west.m_mobStatus.m_fNowHp < west.m_mobStatus.m_fMaxHp);
		Assert.True(east.m_mobStatus.m_fNowHp < east.m_mobStatus.m_fMaxHp);
	}

	[Fact]
	public void AHitMonsterShowsItsGaugeAndWhenKilledDropsACoinForTheGoldAndCountsAKill()
	{
		MonsterWaveController wave = StartStage(0);
		Engine.Frames(50);
		MonsterController mob = wave.m_listMonster[0];
		// No damage while it appears.
		MonsterController appearing = wave.m_listMonster.Last();
		Assert.Equal(E_MONSTER_STATE.APPEAR, appearing.m_nowEenemyState);
		appearing.SetDamage(null, 40f, Vector3.forward);
		Assert.Equal(100f, appearing.m_mobStatus.m_fNowHp);

		mob.SetDamage(null, 40f, Vector3.forward);
		Engine.Frame();
		string screen = ShowScreen();
		Assert.Contains("mob_1(Clone)/HpGauge [slider 0.60]", screen);
		Assert.Contains("DamageText: 40", screen);

		mob.SetDamage(null, 60f, Vector3.forward);
		Assert.Equal(E_MONSTER_STATE.DOWN, mob.m_nowEenemyState);
		Assert.True(Exists("DropCoin(Clone)"));
		Engine.Frames(90);
		screen = ShowScreen();
		Assert.Contains("UI/UICamera/LabelKill: 1", screen);
		Assert.Contains("UI/UICamera/LabelGold: 10", screen);
		Assert.False(Exists("DropCoin(Clone)"));
		Assert.True(mob == null);
		Assert.Equal(2, wave.m_listMonster.Count);
	}

	[Fact]
	public void AnHpItemAMonsterDropsHealsTheHeroByTwelvePercentOfHisMaxHp()
	{
		MonsterWaveController wave = StartStage(0);
		Engine.Frames(45);
		HeroController hero = HeroController.GetClass();
		hero.m_heroStatus.m_fNowHp = 500f;
		MonsterController mob = wave.m_listMonster[0];
		// An item drops with a chance of 11 in 100.
		for (int i = 0; i < 100 && !Exists("DropItemHp(Clone)"); i++)
			mob.MakeHpItem();
		GameObject item = Engine.GameObjects.Single(go => go.name == "DropItemHp(Clone)");
		Engine.Frames(30);
		Assert.True(Vector3.Distance(item.transform.position, hero.transform.position) > 2f);
		Assert.Equal(500f, hero.m_heroStatus.m_fNowHp);

		// Within 2 of the hero it flies to him.
		hero.transform.position = item.transform.position;
		Engine.Frames(30);
		Assert.False(Exists("DropItemHp(Clone)"));
		Assert.Equal(620f, hero.m_heroStatus.m_fNowHp);
	}

	[Fact]
	public void TheBossOfTheLastWaveEntersThenShowsItsGaugeAndDropsSevenCoins()
	{
		// Stage 10's last wave (index 3) brings boss 20 first.
		MonsterWaveController wave = StartStage(9);
		wave.m_listCreateBuffer.Clear();
		wave.m_nNowWaveCount = 2;
		Engine.Frames(17);
		MonsterController boss = wave.m_listMonster.Single();
		Assert.True(boss.m_bBoss);
		// Its entrance plays at 0.7 speed behind the banner.
		Engine.Frames(40);
		Assert.Equal(0.7f, Time.timeScale);
		string screen = ShowScreen();
		Assert.Contains("CtrlPopUpBossAppare(Clone)", screen);
		Assert.DoesNotContain("SliderBossHp", screen);

		Engine.Frames(5);
		Assert.Equal(1f, Time.timeScale);
		screen = ShowScreen();
		Assert.Contains("UI/UICamera/SliderBossHp [slider 1.00]", screen);
		Assert.Contains("UI/UICamera/SliderBossHp/LabelBossHp: BOSS HP 2900 / 2900", screen);
		Assert.Contains("UI/UICamera/SliderBossHp/SprBossIcon [sprite boss_7]", screen);

		boss.SetDamage(null, 725f, Vector3.forward);
		Engine.Frame();
		Assert.Contains("UI/UICamera/SliderBossHp [slider 0.75]", ShowScreen());

		// 7 coins of 14 % of its 300 x 1.18 gold each.
		boss.SetDamage(null, -1f, Vector3.forward);
		Assert.Equal(7, Engine.GameObjects.Count(go => go.name == "DropCoin(Clone)"));
		Engine.Frames(120);
		screen = ShowScreen();
		Assert.DoesNotContain("SliderBossHp", screen);
		Assert.Contains("UI/UICamera/LabelGold: " + 7 * 49, screen);
		Assert.Equal(1f, Time.timeScale);
	}

	// A marker lies flat on the ground: the hero's gun shoots over it.
	[Fact]
	public void TheHeroShootsAMonsterOverATargetMarker()
	{
		MonsterWaveController wave = StartStage(0);
		MonsterController mob = Spawn(wave, 1);
		Engine.Frames(35);
		UnityEngine.Object.Instantiate(Resources.Load("TargetMarker/crosshairMarker_2"), new Vector3(3f, 0.47f, 0f), Quaternion.identity);
		// Right of the attack pad's centre: the hero runs right, shooting the monster ahead of him.
		Engine.SetTouch(1, new Vector2(1130f, 200f));
		Engine.Frames(20);
		Assert.True(mob.m_mobStatus.m_fNowHp < 100f);
	}

	[Fact]
	public void AMeteorFallsWhereItsMarkerShowedTheHero()
	{
		// Stage 11 drops a meteor of 50 x 1.1 every 9 s; no monster comes, to leave the hero alone.
		MonsterWaveController wave = StartStage(10);
		wave.m_nLimitMonsterCount = 0;
		Engine.Frames(9 * 30 - 10);
		for (int i = 0; i < 20 && !Exists("crosshairMarker_2(Clone)"); i++)
			Engine.Frame();
		GameObject marker = Engine.GameObjects.Single(go => go.name == "crosshairMarker_2(Clone)");
		Assert.Equal(new Vector3(0f, 0.47f, 0f), marker.transform.position);
		Engine.Frames(44);
		Assert.Equal(1000f, HeroHp());
		Engine.Frames(2);
		Assert.Equal(945f, HeroHp());
		Engine.Frames(30);
		Assert.False(Exists("crosshairMarker_2(Clone)"));
	}

	[Fact]
	public void WavesSpawnTheirMonstersInTableOrderNeverMoreThanSevenAlive()
	{
		MonsterWaveController wave = StartStage(10);
		HeroController hero = HeroController.GetClass();
		hero.m_heroStatus.m_fMaxHp = hero.m_heroStatus.m_fNowHp = 1e6f;
		string[] spawned = new string[4];
		HashSet<MonsterController> seen = new HashSet<MonsterController>();
		int nMaxAlive = 0;
		for (int i = 0; i < 3000 && !wave.m_bEndWave; i++)
		{
			Engine.Frame();
			foreach (MonsterController mob in wave.m_listMonster.Where(seen.Add))
				spawned[wave.m_nNowWaveCount] += mob.m_mobStatus.m_nMonsterIndex;
			nMaxAlive = Math.Max(nMaxAlive, wave.m_listMonster.Count);
			// Monsters are killed only once the cap holds back the rest, or none are left to come.
			if (wave.m_listMonster.Count == wave.m_nLimitMonsterCount || wave.m_listCreateBuffer.Count == 0)
			{
				foreach (MonsterController mob in wave.m_listMonster.ToArray())
					mob.SetDamage(null, -1f, Vector3.forward);
			}
		}
		Assert.True(wave.m_bEndWave);
		Assert.Equal(new[] { "5555666", "66666111", "111111222", "2222222333" }, spawned);
		Assert.Equal(7, nMaxAlive);
		string screen = ShowScreen();
		Assert.Contains("UI/UICamera/LabelKill: 34", screen);
		Assert.Contains("UI/UICamera/LabelWave: 4/4", screen);
	}

	// A hit takes its power from the monster's HP, twice that on a critical hit (the hero's
	// critical rate in percent); a monster that is appearing takes none.
	[Theory]
	[InlineData(0f, false, 60f)]
	[InlineData(100f, false, 20f)]
	[InlineData(100f, true, 100f)]
	public void AFireballHitsAMonsterForItsPowerOrTwiceOnACriticalHit(float fCriticalRate, bool bAppearing, float fHpLeft)
	{
		MonsterWaveController wave = StartStage(0, E_HERO_TYPE.GOLD_GUN_MAN);
		Engine.Frames(60);
		HeroController.GetClass().m_heroStatus.m_fCriticalRate = fCriticalRate;
		MonsterController mob = bAppearing ? Spawn(wave, 1) : wave.m_listMonster[0];
		GameObject fireball = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Hero/bullet_fire_ball"), mob.transform.position, Quaternion.identity);
		fireball.GetComponent<Bullet>().m_AtkPower = 40f;
		fireball.GetComponent<Bullet>().m_fLifeTime = 1f;
		Engine.Frame();
		Assert.Equal(fHpLeft, mob.m_mobStatus.m_fNowHp);
		Assert.False(Exists("bullet_fire_ball(Clone)"));
	}
}
