/*
 * Checks start-up against a world rebuilt by GameWorld.Reset, which the constructor calls; xUnit
 * makes a new instance for each test, so every test begins from that state. The areas covered are
 * table loading and the new-player defaults, reading a save back, the language chosen for strings,
 * the frame-driven TimerEx and the enabled rules of CButton. Time only advances through
 * Engine.Frame and Engine.Frames, so each wait is counted in frames, not seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Start-up (tables, new player or save, language) and the rules it rests on.
public class StartUpTests
{
	public StartUpTests()
	{
		GameWorld.Reset();
	}

	[Fact]
	public void StartUpLoadsAllTablesAndMakesANewPlayer()
	{
		MainGameManager main = MainGameManager.GetClass();
		// Two frames are enough for the download count and flag below to read complete.
		Engine.Frames(2);

		GameDataManager data = GameDataManager.GetClass();
		Assert.Equal(55, data.m_nNowDownloadCompleteCount);
		Assert.True(data.m_bDownloadComplete);
		// Each stage index from 0 to 39 must have at least one wave in the loaded table.
		Assert.Equal(40, Enumerable.Range(0, 40).Count(stage => data.GetDTStageModeWaveCount(stage) > 0));

		Assert.Equal(1000, main.m_playInfo.m_nGold);
		Assert.Equal(3, main.m_playInfo.m_listHeroInfo.Count);
		Assert.All(main.m_playInfo.m_listHeroInfo, hero =>
		{
			Assert.True(hero.m_bBuy);
			Assert.Equal(8, hero.m_heroStatUpGradeInfos.Length);
			Assert.All(hero.m_heroStatUpGradeInfos, upgrade => Assert.Equal(1, upgrade.m_nLevel));
		});
	}

	[Fact]
	public void ASaveIsReadBackOnTheNextRunAndTheGiftCountRefillsOnANewDay()
	{
		PlayerInfo player = MainGameManager.GetClass().m_playInfo;
		player.m_nGold = 4321;
		player.m_nStageClearIndex = 7;
		player.m_nStageClearStars[3] = 2;
		player.m_listHeroInfo[1].m_heroStatUpGradeInfos[4].m_nLevel = 3;
		player.m_nTodayGiftCount = 0;
		// After this save, Reset with keepPrefs true drops the in-memory objects but keeps
		// PlayerPrefs, so each value below can only have come back through the save.
		player.SaveData();

		GameWorld.Reset(keepPrefs: true);
		player = MainGameManager.GetClass().m_playInfo;
		Assert.Equal(4321, player.m_nGold);
		Assert.Equal(7, player.m_nStageClearIndex);
		Assert.Equal(2, player.m_nStageClearStars[3]);
		Assert.Equal(3, player.m_listHeroInfo[1].m_heroStatUpGradeInfos[4].m_nLevel);
		// The count stays 0 because the stored day is still today, so no refill happens.
		Assert.Equal(0, player.m_nTodayGiftCount);

		// Day % 28 + 1 never equals today's day: day 5 gives 6, day 28 gives 1 and day 31 gives 4,
		// so the next load sees a new day and refills the count to 30.
		player.m_nTodayDay = System.DateTime.Now.Day % 28 + 1;
		player.SaveData();
		GameWorld.Reset(keepPrefs: true);
		Assert.Equal(30, MainGameManager.GetClass().m_playInfo.m_nTodayGiftCount);
	}

	[Theory]
	[InlineData(SystemLanguage.Korean, "ko", "골드")]
	[InlineData(SystemLanguage.Japanese, "ja", "ゴールド")]
	[InlineData(SystemLanguage.Chinese, "zh", "金")]
	[InlineData(SystemLanguage.English, "en", "Gold")]
	public void StringsFollowTheSystemLanguage(SystemLanguage language, string code, string gold)
	{
		Application.systemLanguage = language;
		StringManager strings = StringManager.GetClass();
		Assert.Equal(code, strings.m_language);
		// String index 0 is the word for gold in each language, so it shows that the table matches
		// the language code.
		Assert.Equal(gold, strings.GetString(0));
	}

	[Fact]
	public void TimerExCallsOnceAfterItsDelayAndNeverWhenCancelled()
	{
		int calls = 0, cancelledCalls = 0;
		TimerEx.GetClass().AddTimerExInfo(0.5f, 1, () => calls++);
		TimerExInfo cancelled = TimerEx.GetClass().AddTimerExInfo(0.2f, 1, () => cancelledCalls++);
		// This timer is deleted as soon as it is added, before any frame runs.
		TimerEx.GetClass().DelTimerExInfo(TimerEx.GetClass().AddTimerExInfo(0.2f, 1, () => cancelledCalls++));
		Engine.Frames(2);
		// This one is deleted after it has already waited two frames, and it never fires either.
		TimerEx.GetClass().DelTimerExInfo(cancelled);
		Engine.Frames(10);
		// Twelve frames are too few for the 0.5 second delay and twenty are enough, so these
		// counts depend on the frame step Engine uses.
		Assert.Equal(0, calls);
		Engine.Frames(8);
		Assert.Equal(1, calls);
		Engine.Frames(30);
		// With a repeat count of 1, thirty more frames bring no second call.
		Assert.Equal(1, calls);
		Assert.Equal(0, cancelledCalls);
	}

	[Fact]
	public void TimerExHoldsWhileTheGameIsPaused()
	{
		int calls = 0;
		TimerEx.GetClass().AddTimerExInfo(0.1f, 1, () => calls++);
		Engine.Frame();
		MainGameManager.GetClass().m_bPause = true;
		// While m_bPause is set, frames pass but the 0.1 second timer does not move on.
		Engine.Frames(10);
		Assert.Equal(0, calls);
		MainGameManager.GetClass().m_bPause = false;
		Engine.Frames(5);
		Assert.Equal(1, calls);
	}

	[Fact]
	public void CButtonFiresOnClickOnlyWhileEnabled()
	{
		GameObject go = new GameObject("Button");
		BoxCollider box = go.AddComponent<BoxCollider>();
		CButton button = go.AddComponent<CButton>();
		int clicks = 0;
		button.m_btnFun = () => clicks++;

		// Only this first message counts; disabling the component or the BoxCollider each blocks
		// the click.
		go.SendMessage("OnClick");
		button.enabled = false;
		go.SendMessage("OnClick");
		button.enabled = true;
		box.enabled = false;
		go.SendMessage("OnClick");
		Assert.Equal(1, clicks);

		// SetActiveButton with true lets a click through again and with false blocks it, so the
		// total reaches only 2.
		button.SetActiveButton(true, false);
		go.SendMessage("OnClick");
		button.SetActiveButton(false, false);
		go.SendMessage("OnClick");
		Assert.Equal(2, clicks);
	}
}
