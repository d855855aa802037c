/*
 * Plays stage battles end to end. The constructor resets GameWorld and registers the builders and
 * a lobby scene. StartStage writes the hero, mode and stage into MainGameManager, loads the battle
 * scene and runs two frames. Each test then drives touches, key presses and taps through Engine
 * and Program, advances frames, and checks the text from ShowScreen or the managers' fields. Frame
 * counts read as game time at 30 frames a second with a time scale of 1, so 30 frames are one
 * second.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The stage battle (the hero's side) and pause through the Player's builders, and the
// rules they rest on.
public class BattleTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so the reset and the registrations run before
	/// every test.
	/// </summary>
	public BattleTests()
	{
		GameWorld.Reset();
		Builders.Register();
		// An empty scene stands in for the lobby here.
		Engine.RegisterScene("lobby", () => new GameObject("Lobby"));
	}

	// Starts a stage as the lobby's stage slot does and runs its first frames.
	static HeroController StartStage(E_HERO_TYPE heroType, int nStage = 0)
	{
		// The selection fields are set before LoadScene, and the hero is looked up only after two
		// frames have run; the default stage is index 0, whose stars and clear index later tests
		// read.
		MainGameManager main = MainGameManager.GetClass();
		main.m_playInfo.m_nowSelectHero = heroType;
		main.m_bSelectInfinityMode = false;
		main.m_nNowSelectStageIndex = nStage;
		Engine.LoadScene("battle_map_01_n_s");
		Engine.Frames(2);
		return HeroController.GetClass();
	}

	static string ShowScreen()
	{
		// Captures what Program.Show writes into a string, so tests can search it with Contains or
		// Count.
		StringWriter writer = new StringWriter();
		Program.Show(writer);
		return writer.ToString();
	}

	static int Count(string screen, string strPath)
	{
		// Counts lines, not hits: a line that holds the path twice counts once, and a line with a
		// longer path that contains it counts as well.
		return screen.Split('\n').Count(line => line.Contains(strPath));
	}

	static bool Exists(string name)
	{
		// Names must match whole, so a cloned prefab is looked for with its (Clone) suffix, as in
		// fx_stun_punch(Clone).
		return Engine.GameObjects.Any(go => go.name == name);
	}

	static void Tap(string path)
	{
		// Passing the path as the message names the control when Program.Tap returns false; the
		// tap is then given one frame.
		Assert.True(Program.Tap(path), path);
		Engine.Frame();
	}

	// Holds the attack pad, pointing up and down by turns so that the hero stays in the area.
	static void Fight(int nFrames)
	{
		// i / 15 % 2 switches every 15 frames: frames 0 to 14 hold y 260, frames 15 to 29 hold y
		// 140, and so on, half a second each, while x 1080 stays on the attack pad.
		for (int i = 0; i < nFrames; i++)
		{
			Engine.SetTouch(1, new Vector2(1080f, i / 15 % 2 == 0 ? 260f : 140f));
			Engine.Frame();
		}
		// Lifting finger 1 and running one more frame ends the touch, so later checks see the pad
		// released.
		Engine.ReleaseTouch(1);
		Engine.Frame();
	}

	[Fact]
	public void TheHudShowsHpKillsWaveAndGold()
	{
		StartStage(E_HERO_TYPE.GOLD_GUN_MAN);
		string screen = ShowScreen();
		Assert.Contains("UI/UICamera/SliderHp/LabelHp: HP 900 / 900", screen);
		Assert.Contains("UI/UICamera/SliderHp [slider 1.00]", screen);
		Assert.Contains("UI/UICamera/LabelKill: 0", screen);
		Assert.Contains("UI/UICamera/LabelWave: 1/3", screen);
		Assert.Contains("UI/UICamera/LabelGold: 0", screen);
		Assert.Equal(3, Count(screen, "UI/UICamera/Star"));

		// Jack earns double gold.
		InGameManager.GetClass().AddInGameGetGold(15);
		Assert.Contains("UI/UICamera/LabelGold: 30", ShowScreen());
	}

	[Fact]
	public void TheMovePadMovesTheHeroUntilReleased()
	{
		HeroController hero = StartStage(E_HERO_TYPE.BASE_GUN_MAN);
		// Right of the move pad's centre (200, 200): the hero runs to the camera's right (+x).
		Engine.SetTouch(0, new Vector2(300f, 200f));
		// Fifteen frames are half a second of running; the z range checks that the hero kept to
		// the x axis.
		Engine.Frames(15);
		Assert.Equal(E_HERO_ACTION_STATE.RUN, hero.m_nowState);
		Assert.True(hero.transform.position.x > 2f);
		Assert.InRange(hero.transform.position.z, -0.5f, 0.5f);

		Engine.ReleaseTouch(0);
		// Two frames let the hero stop; x is then compared exactly, so the five frames after must
		// not move it at all.
		Engine.Frames(2);
		Vector3 vStop = hero.transform.position;
		Engine.Frames(5);
		Assert.Equal(E_HERO_ACTION_STATE.IDEL, hero.m_nowState);
		Assert.Equal(vStop.x, hero.transform.position.x);
	}

	[Theory]
	[InlineData(E_HERO_TYPE.BASE_GUN_MAN, 10)]
	[InlineData(E_HERO_TYPE.GOLD_GUN_MAN, 25)]
	[InlineData(E_HERO_TYPE.FUTURE_GUN_MAN, 14)]
	public void TheAttackPadAimsAtTheNearestMonsterAndShoots(E_HERO_TYPE heroType, int nDamage)
	{
		HeroController hero = StartStage(heroType);
		// The test waits two and a half seconds before holding the pad, then holds it for 20
		// frames; nDamage is the number each hero type's shot must show.
		Engine.Frames(75);
		Engine.SetTouch(1, new Vector2(1080f, 140f));
		Engine.Frames(20);
		Assert.Equal(E_HERO_ACTION_STATE.ATK, hero.m_nowState);
		Vector3 vToTarget = hero.GetTarget().transform.position - hero.transform.position;
		Assert.InRange(Vector3.Angle(hero.transform.forward, vToTarget), 0f, 5f);
		Assert.Contains("DamageText: " + nDamage, ShowScreen());
	}

	[Fact]
	public void TheRollButtonRollsTheHeroForItsClip()
	{
		HeroController hero = StartStage(E_HERO_TYPE.GOLD_GUN_MAN);
		Tap("BtnRoll");
		Assert.Equal(E_HERO_ACTION_STATE.ROLL, hero.m_nowState);
		// Twenty frames, two thirds of a second, end the roll; by then the hero must stand 4 to 8
		// units along z, and one roll is counted.
		Engine.Frames(20);
		Assert.Equal(E_HERO_ACTION_STATE.IDEL, hero.m_nowState);
		Assert.InRange(hero.transform.position.z, 4f, 8f);
		Assert.Equal(1, InGameManager.GetClass().m_nUseRollCount);
	}

	[Theory]
	[InlineData(E_HERO_TYPE.BASE_GUN_MAN, E_HERO_SKILL_TYPE.POWER_CANNON)]
	[InlineData(E_HERO_TYPE.FUTURE_GUN_MAN, E_HERO_SKILL_TYPE.LIGHTNING_CYCLE)]
	public void SkillButtonsUseTheSkillsOfTheirSlotsThenCoolDown(E_HERO_TYPE heroType, E_HERO_SKILL_TYPE secondSkill)
	{
		HeroController hero = StartStage(heroType);
		Tap("BtnSkill1");
		Assert.Equal(E_HERO_ACTION_STATE.SKILL, hero.m_nowState);
		Assert.Equal(E_HERO_SKILL_TYPE.STUN_PUNCH, hero.m_nowSkillType);
		// The tap's frame plus these 40 make 41 frames, about 1.37 s, which leaves about 8.63 of
		// the 10 s cool time, matching the 0.86 the cool-time sprite must show.
		Engine.Frames(40);
		Assert.Equal(E_HERO_ACTION_STATE.IDEL, hero.m_nowState);
		Assert.True(Exists("fx_stun_punch(Clone)"));
		// Stun punch cools down for 10 s: the button does nothing meanwhile.
		Assert.Contains("UI/UICamera/BtnSkill1/SprCoolTime1 [sprite  0.86]", ShowScreen());
		Tap("BtnSkill1");
		Assert.Equal(E_HERO_ACTION_STATE.IDEL, hero.m_nowState);

		Tap("BtnSkill2");
		// Ten frames in, POWER_CANNON must have left 4 Bullet objects and LIGHTNING_CYCLE 2
		// BulletStayRange objects, with two skill uses counted in all.
		Engine.Frames(10);
		Assert.Equal(secondSkill, hero.m_nowSkillType);
		if (secondSkill == E_HERO_SKILL_TYPE.POWER_CANNON)
			Assert.Equal(4, Object.FindObjectsOfType(typeof(Bullet)).Length);
		else
			Assert.Equal(2, Object.FindObjectsOfType(typeof(BulletStayRange)).Length);
		Assert.Equal(2, InGameManager.GetClass().m_nUseSkillCount);

		// Once the skill is over, tapping it while it cools leaves the hero open to damage.
		Engine.Frames(25);
		Tap("BtnSkill2");
		hero.AddDamage(100f);
		Assert.Equal(hero.m_heroStatus.m_fMaxHp - 100f, hero.m_heroStatus.m_fNowHp);

		// 10 * 30 frames are stun punch's 10 s cool time, after which the button works again.
		Engine.Frames(10 * 30);
		Tap("BtnSkill1");
		Assert.Equal(E_HERO_SKILL_TYPE.STUN_PUNCH, hero.m_nowSkillType);
	}

	[Fact]
	public void WhenTheHeroDiesTheLosePopupThenTheResultShowWithoutStars()
	{
		HeroController hero = StartStage(E_HERO_TYPE.FUTURE_GUN_MAN);
		// Stage 0 is given two stars before the loss; 5000 damage is far over this hero's 800 HP,
		// which the HUD shows after the retry.
		MainGameManager.GetClass().m_playInfo.m_nStageClearStars[0] = 2;
		hero.AddDamage(5000f);
		// 65 frames, a little over 2 s, bring the lose popup with no HUD stars; 62 more frames
		// replace it with a result that has score 0 and no stars.
		Engine.Frames(65);
		string screen = ShowScreen();
		Assert.Equal(0, Count(screen, "UI/UICamera/Star"));
		Assert.Contains("CtrlPopUpWinLose(Clone)/SprLose", screen);
		Assert.DoesNotContain("SprWin", screen);

		Engine.Frames(62);
		screen = ShowScreen();
		Assert.DoesNotContain("CtrlPopUpWinLose", screen);
		Assert.Contains("CtrlPopupResultStage(Clone)/LabelScore: 0", screen);
		Assert.Equal(0, Count(screen, "ResultStar"));

		// Retry: the stage again, and it keeps the stars it had.
		Tap("BtnRetry");
		Engine.Frames(40);
		screen = ShowScreen();
		Assert.Contains("UI/UICamera/SliderHp/LabelHp: HP 800 / 800", screen);
		Assert.Contains("UI/UICamera/LabelWave: 1/3", screen);
		Assert.DoesNotContain("CtrlPopupResultStage", screen);
		Assert.Equal(E_HERO_ACTION_STATE.IDEL, HeroController.GetClass().m_nowState);
		Assert.Equal(2, MainGameManager.GetClass().m_playInfo.m_nStageClearStars[0]);
	}

	[Fact]
	public void ClearingAllWavesShowsWinThenTheResultAndOkBringsTheGoldStarsAndNextStage()
	{
		MainGameManager main = MainGameManager.GetClass();
		StartStage(E_HERO_TYPE.BASE_GUN_MAN);
		// 520 frames, about 17.3 s, of fighting must end the stage.
		Fight(520);
		Assert.True(InGameManager.GetClass().m_bEndPlay);
		Engine.Frames(40);
		string screen = ShowScreen();
		Assert.Contains("CtrlPopUpWinLose(Clone)/SprWin", screen);
		Assert.DoesNotContain("SprLose", screen);

		Engine.Frames(80);
		int nGold = InGameManager.GetClass().m_fNowGetGold;
		Assert.True(nGold > 0);
		screen = ShowScreen();
		Assert.Contains("CtrlPopupResultStage(Clone)/LabelGold: " + nGold, screen);
		Assert.Contains("CtrlPopupResultStage(Clone)/LabelKill: 12", screen);
		Assert.Contains("CtrlPopupResultStage(Clone)/LabelPlayTime: 00 : 1", screen);
		Assert.Contains("CtrlPopupResultStage(Clone)/LabelScore: 360", screen);
		Assert.Equal(3, Count(screen, "ResultStar"));

		Tap("BtnResultOk");
		Engine.Frames(40);
		Assert.True(Exists("Lobby"));
		// The play info held 1000 gold before the stage, so the stage's gold is added once; stage
		// 0 stores its three stars and the clear index moves to 1.
		Assert.Equal(1000 + nGold, main.m_playInfo.m_nGold);
		Assert.Equal(3, main.m_playInfo.m_nStageClearStars[0]);
		Assert.Equal(1, main.m_playInfo.m_nStageClearIndex);
	}

	[Fact]
	public void PauseByButtonOrEscapeFreezesTheBattleResumesAndExitsToTheLobby()
	{
		MainGameManager main = MainGameManager.GetClass();
		HeroController hero = StartStage(E_HERO_TYPE.BASE_GUN_MAN);
		Tap("BtnSkill1");
		// The used skill leaves a cool time that is still running, so a pause can be seen freezing
		// it.
		Engine.Frames(40);
		HeroSkillInfo skill = hero.m_heroStatus.GetSkillInfo(E_HERO_SKILL_TYPE.STUN_PUNCH);
		float fCoolTime = skill.m_fNowCoolTime;
		float fPlayTime = InGameManager.GetClass().m_fPlayTime;

		Tap("BtnPause");
		Engine.Frames(30);
		Assert.True(main.m_bPause);
		Assert.Contains("CtrlPopUpPause(Clone)/BtnPauseResume", ShowScreen());
		Assert.Equal(fCoolTime, skill.m_fNowCoolTime);
		Assert.Equal(fPlayTime, InGameManager.GetClass().m_fPlayTime);

		Tap("BtnPauseResume");
		Engine.Frame();
		Assert.False(main.m_bPause);
		Assert.DoesNotContain("CtrlPopUpPause", ShowScreen());
		// Unpaused, m_fNowCoolTime rises again within one frame.
		Assert.True(skill.m_fNowCoolTime > fCoolTime);

		Engine.PressKey(KeyCode.Escape);
		Engine.Frames(2);
		Assert.True(main.m_bPause);
		Engine.PressKey(KeyCode.Escape);
		Engine.Frames(2);
		Assert.False(main.m_bPause);
		Assert.DoesNotContain("CtrlPopUpPause", ShowScreen());

		// The boss banner goes after a moment, and Escape pauses again.
		InGameUIManager.GetClass().CreatePopupBossAppare();
		Engine.Frames(62);
		Assert.DoesNotContain("CtrlPopUpBossAppare", ShowScreen());
		Engine.PressKey(KeyCode.Escape);
		Engine.Frames(2);
		Assert.True(main.m_bPause);
		Tap("BtnPauseExit");
		Engine.Frames(40);
		Assert.True(Exists("Lobby"));
		Assert.False(Exists("Hero"));
		Assert.False(main.m_bPause);
	}

	[Theory]
	[InlineData(1000f, 3)]
	[InlineData(751f, 3)]
	[InlineData(750f, 2)]
	[InlineData(401f, 2)]
	[InlineData(400f, 1)]
	public void StarsFollowTheHpRatioOnTheHudAndTheResult(float fHp, int nStars)
	{
		// The cases put the steps at 750 and 400 HP, and a value on a step gets the lower count:
		// 750 gives 2, 400 gives 1.
		HeroController hero = StartStage(E_HERO_TYPE.BASE_GUN_MAN);
		hero.m_heroStatus.m_fNowHp = fHp;
		Engine.Frame();
		Assert.Equal(nStars, Count(ShowScreen(), "UI/UICamera/Star"));

		// A win is set first, since after a loss the result shows no stars at all.
		InGameUIManager.GetClass().m_bWin = true;
		InGameUIManager.GetClass().CreatePopupResult();
		Assert.Equal(nStars, Count(ShowScreen(), "ResultStar"));
	}

	[Theory]
	[InlineData(30, 11, true, 1350)]
	[InlineData(8, 2, true, 240)]
	[InlineData(30, 4, false, 300)]
	[InlineData(10, 14, false, 150)]
	public void TheResultScoreIsTenPerKillRaisedByWavesAndAWin(int nKills, int nWaveIndex, bool bWin, int nScore)
	{
		StartStage(E_HERO_TYPE.BASE_GUN_MAN);
		MonsterWaveController wave = AreaManager.GetClass().GetNowMonsterWaveController();
		// Kills and wave index are written straight into the current wave controller, so the score
		// rests on them alone; for example, 8 kills at index 2 with a win give 240.
		wave.m_nNowKillCount = nKills;
		wave.m_nNowWaveCount = nWaveIndex;
		InGameUIManager.GetClass().m_bWin = bWin;
		InGameUIManager.GetClass().CreatePopupResult();
		string screen = ShowScreen();
		Assert.Contains("CtrlPopupResultStage(Clone)/LabelScore: " + nScore, screen);
		Assert.Contains("CtrlPopupResultStage(Clone)/LabelKill: " + nKills, screen);
	}

	[Theory]
	[InlineData(2, 2, 3, true)]
	[InlineData(5, 2, 5, false)]
	public void ClearingAStageOpensTheNextOnlyOnItsFirstClear(int nClearIndex, int nStage, int nNewClearIndex, bool bNewClear)
	{
		// Case one plays stage 2 with clear index 2, its first clear, which moves the index to 3
		// and sets m_bNewClear; case two plays it with the index already at 5, which stays.
		StartStage(E_HERO_TYPE.BASE_GUN_MAN, nStage);
		MainGameManager main = MainGameManager.GetClass();
		main.m_playInfo.m_nStageClearIndex = nClearIndex;
		MonsterWaveController wave = AreaManager.GetClass().GetNowMonsterWaveController();
		// With the create buffer emptied and the last wave reached, GoNextWave ends the stage at
		// once.
		wave.m_listCreateBuffer.Clear();
		wave.m_nNowWaveCount = wave.m_listMonsterWaveInfo.Count - 1;
		wave.GoNextWave();
		Assert.True(InGameManager.GetClass().m_bEndPlay);
		Assert.Equal(nNewClearIndex, main.m_playInfo.m_nStageClearIndex);
		Assert.Equal(bNewClear, main.m_bNewClear);
	}
}
