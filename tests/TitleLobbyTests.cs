/*
 * Drives the game the way a user at the console would: Type feeds command lines to Program.Command
 * and returns what they printed, and Screen prints the scene through "show", with each line giving
 * an object path followed by its sprite or label text. Assertions match substrings of that text.
 * Each test starts from GameWorld.Reset with the network marked reachable. StartInLobby taps start
 * and runs 35 frames; the login test shows the title still up after 20 frames and the lobby after
 * 15 more. Printed temporarily swaps Console.Out to catch what the store and the platform's score
 * screens write there.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The title, lobby, upgrades, gold store, stage select, saving and sound through
// the Player's builders, typed commands and frame loop, and the rules they rest on.
public class TitleLobbyTests
{
	public TitleLobbyTests()
	{
		GameWorld.Reset();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
	}

	/// <summary>
	/// This property is re-read on each use because every Reset puts a new m_playInfo in place.
	/// </summary>
	static PlayerInfo Player { get { return MainGameManager.GetClass().m_playInfo; } }

	// Runs typed commands; returns what they printed.
	static string Type(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
			Program.Command(line, output);
		return output.ToString();
	}

	static string Screen()
	{
		return Type("show");
	}

	static void StartInLobby()
	{
		Program.Start();
		Type("tap BtnGameStart", "frames 35");
	}

	static GameObject Find(string name)
	{
		// First throws if no object has the name, so a missing object fails the test there.
		return Engine.GameObjects.First(go => go.name == name);
	}

	// What the platform's screens and the store print on the console.
	static string Printed(Action action)
	{
		TextWriter old = System.Console.Out;
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			// Restoring in finally keeps Console.Out valid for later tests even when the action
			// throws.
			System.Console.SetOut(old);
		}
		return output.ToString();
	}

	[Fact]
	public void TheTitleScreenShowsAtStartUp()
	{
		Program.Start();
		string screen = Screen();
		Assert.Contains("Title/AnchorCenter/BtnGameStart [sprite ]", screen);
		Assert.Contains("Title/AnchorCenter/BtnLogin [sprite ]", screen);
		Assert.Contains("Title/HeroView_0 [sprite ]", screen);
		Assert.Contains("Title/BossView_0 [sprite ]", screen);
	}

	[Theory]
	[InlineData(0, 0, 0, false)]
	[InlineData(12, 2, 2, false)]
	[InlineData(38, 1, 7, false)]
	[InlineData(39, 1, 7, true)]
	public void TheTitleShowsTheHeroAndTheBossOfTheProgress(int nClearIndex, int nHero, int nBoss, bool bAllClear)
	{
		Player.m_nStageClearIndex = nClearIndex;
		Player.m_nowSelectHero = (E_HERO_TYPE)nHero;
		Program.Start();
		// Only the view and effect lines are kept, trimmed and sorted, so the sets must match
		// exactly: no extra hero or boss view, and AllClearFx only at clear index 39, not 38.
		string[] views = Screen().Split('\n').Where(line => line.Contains("View") || line.Contains("AllClearFx")).ToArray();
		string[] expected = { "Title/HeroView_" + nHero + " [sprite ]", "Title/BossView_" + nBoss + " [sprite ]" };
		if (bAllClear)
			expected = expected.Concat(new[] { "Title/AllClearFx [sprite ]" }).ToArray();
		Assert.Equal(expected.OrderBy(s => s), views.Select(s => s.Trim()).OrderBy(s => s));
	}

	[Fact]
	public void TitleLoginEscapeAndGameStart()
	{
		Program.Start();
		// While offline, login opens the internet popup; once back online, login authenticates and
		// the button goes away.
		Type("offline on", "tap BtnLogin", "frames 1");
		Assert.Contains("CtrlPopupSystemOk(Clone)/LabelText: Please connect to the Internet!", Screen());
		Type("tap BtnOk", "offline off", "tap BtnLogin", "frames 1");
		Assert.True(Social.localUser.authenticated);
		Assert.DoesNotContain("BtnLogin", Screen());
		Assert.DoesNotContain("CtrlPopupSystemOk", Screen());

		Type("key Escape", "frames 1");
		Assert.Contains("quit the game?", Screen());
		Type("tap BtnNo", "frames 1");
		Assert.DoesNotContain("CtrlPopupSystemYesNo", Screen());

		Type("tap BtnGameStart", "frames 20");
		Assert.Contains("Title/", Screen());
		Type("frames 15");
		Assert.Contains("Lobby/AnchorCenter/LabelGold: 1,000", Screen());
		Assert.DoesNotContain("Title/", Screen());

		Program.Start();
		Type("key Escape", "frames 1");
		// Command returns false once the quit prompt is confirmed, and Engine records the request
		// to quit.
		Assert.False(Program.Command("tap BtnYes", TextWriter.Null));
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void LobbyChangeHeroTogglesScreensAndEscapeToTitle()
	{
		StartInLobby();
		Assert.Contains("HeroUpgrade_0/LabelName: Black King", Screen());
		Assert.DoesNotContain("HeroUpgrade_1", Screen());

		Type("tap BtnChangeChar");
		Assert.Contains("HeroUpgrade_1/LabelName: Jack", Screen());
		Assert.DoesNotContain("HeroUpgrade_0", Screen());
		Assert.True(Find("HeroView_1").GetComponent<Animation>().IsPlaying("select"));
		Assert.Contains(SoundFXManager.GetClass().m_NowPlayList, fx => fx.m_nFXIndex == 11);
		// Two more taps come back to hero 0 after three changes in all.
		Type("tap BtnChangeChar", "tap BtnChangeChar");
		Assert.Contains("HeroUpgrade_0/LabelName: Black King", Screen());

		Type("tap BtnLowQuality");
		Assert.Contains("BtnLowQuality/LowQualityOn", Screen());
		Assert.True(Player.m_bLowQuality);
		// The setting is written into the save JSON as soon as it is toggled, under the key
		// LOW_QUALITY with the string "1".
		Assert.Contains("\"LOW_QUALITY\":\"1\"", PlayerPrefs.GetString("dod_game_save"));

		Assert.Contains("Leaderboards of", Printed(() => Type("tap BtnShowScore")));
		Assert.Contains("Achievements of", Printed(() => Type("tap BtnShowAchievement")));

		Type("key Escape", "frames 1");
		Assert.Contains("go to the title screen?", Screen());
		Type("tap BtnYes", "frames 35");
		Assert.Contains("Title/AnchorCenter/BtnGameStart", Screen());
	}

	[Fact]
	public void UpgradesSpendGoldUpToMaxAndOfferTheStoreWhenShort()
	{
		StartInLobby();
		Type("tap HeroUpgrade_0/Slot_0/BtnUpgrade", "tap HeroUpgrade_0/Slot_0/BtnUpgrade");
		string screen = Screen();
		// Starting from 1000, the costs of levels 1 and 2 are 200 and 400, which leaves 1000 - 200
		// - 400 = 400; level 3 costs 800.
		Assert.Contains("LabelGold: 400", screen);
		Assert.Contains("HeroUpgrade_0/Slot_0/Label_name: Base Attack - LV3", screen);
		Assert.Contains("HeroUpgrade_0/Slot_0/info: ATK : 14 -> 17", screen);
		Assert.Contains("HeroUpgrade_0/Slot_0/Label_price: 800", screen);
		Assert.Equal(3, Player.m_listHeroInfo[0].m_heroStatUpGradeInfos[0].m_nLevel);

		Type("tap HeroUpgrade_0/Slot_0/BtnUpgrade", "frames 1");
		Assert.Contains("The gold is low.", Screen());
		// The refused upgrade spends nothing, and confirming the prompt opens the gold store.
		Assert.Contains("LabelGold: 400", Screen());
		Type("tap BtnYes", "frames 1");
		Assert.Contains("PopupBuyGold/LabelTitle: Gold buying", Screen());

		Player.m_nGold = 5000;
		Type("tap BtnGoldExit", "tap HeroUpgrade_0/Slot_0/BtnUpgrade", "tap HeroUpgrade_0/Slot_0/BtnUpgrade");
		screen = Screen();
		// Starting from 5000, levels 3 and 4 cost 800 and 1600, which leaves 2600; at level 5 the
		// button and price are gone.
		Assert.Contains("LabelGold: 2,600", screen);
		Assert.Contains("HeroUpgrade_0/Slot_0/Label_name: Base Attack - LV5", screen);
		Assert.Contains("HeroUpgrade_0/Slot_0/Label_Max: MAX", screen);
		Assert.DoesNotContain("HeroUpgrade_0/Slot_0/Label_price", screen);
		Assert.Contains("nothing to tap", Type("tap HeroUpgrade_0/Slot_0/BtnUpgrade"));

		// Refilled below the cap, the slot sells again.
		Player.m_listHeroInfo[0].m_heroStatUpGradeInfos[0].m_nLevel = 4;
		// The slot is redrawn from the edited level by SetHeroStatInfo before it is tapped.
		Find("HeroUpgrade_0").GetComponent<CtrlHeroUpgrade>().SetHeroStatInfo();
		Type("tap HeroUpgrade_0/Slot_0/BtnUpgrade");
		Assert.Contains("HeroUpgrade_0/Slot_0/Label_name: Base Attack - LV5", Screen());
	}

	[Fact]
	public void TheGoldStoreAnswersUnpaidAndCloses()
	{
		StartInLobby();
		Type("tap BtnBuyGold1", "frames 1");
		string store = Printed(() => Type("tap BtnBuyGold1000", "tap BtnBuyGold3000", "tap BtnBuyGold5000", "tap BtnBuyGold10000"));
		// Each of the four store buttons logs one line ending in ": unpaid", and the gold stays at
		// 1000.
		Assert.Equal(4, store.Split('\n').Count(line => line.EndsWith(": unpaid")));
		Assert.Equal(1000, Player.m_nGold);
		Type("tap BtnGoldExit");
		Assert.DoesNotContain("PopupBuyGold", Screen());
		// Escape closes the gold store without also opening the quit prompt.
		Type("tap BtnBuyGold2", "frames 1", "key Escape", "frames 1");
		Assert.DoesNotContain("PopupBuyGold", Screen());
		Assert.DoesNotContain("CtrlPopupSystemYesNo", Screen());

		Type("tap BtnBuyGold1", "frames 1");
		// AnswerPaid is a static setting, so it is put back in finally to keep it from carrying
		// into later tests.
		InAppStore.AnswerPaid = true;
		try
		{
			Printed(() => Type("tap BtnBuyGold3000", "frames 1"));
		}
		finally
		{
			InAppStore.AnswerPaid = false;
		}
		// The paid 3000 pack is added to the starting 1000.
		Assert.Contains("LabelGold: 4,000", Screen());
		Assert.Contains("The payment has been completed.", Screen());
	}

	[Fact]
	public void StageSelectPagesStarsLocksAndAnOpenStage()
	{
		Player.m_nStageClearIndex = 11;
		Player.m_nStageClearStars[0] = 3;
		Player.m_nStageClearStars[10] = 2;
		StartInLobby();
		Type("tap BtnStageSelect", "frames 12");
		string screen = Screen();
		// With 40 stages, four pages are shown.
		Assert.Contains("PopupStageSelect/LabelStageInfo: 1 / 4", screen);
		// Star objects are numbered from 0, so three stars show Star_2, while two stars show
		// Star_1 but not Star_2.
		Assert.Contains("Page_1/Stage_1/Star_2", screen);
		Assert.DoesNotContain("Stage_11", screen);

		Type("tap BtnRight", "frames 12");
		screen = Screen();
		Assert.Contains("PopupStageSelect/LabelStageInfo: 2 / 4", screen);
		Assert.DoesNotContain("Page_1/", screen);
		Assert.Contains("Page_2/Stage_11/BackClear", screen);
		Assert.Contains("Page_2/Stage_11/Star_1", screen);
		Assert.DoesNotContain("Page_2/Stage_11/Star_2", screen);
		Assert.Contains("Page_2/Stage_12/BackOpen", screen);
		Assert.Contains("Page_2/Stage_13/LockIcon", screen);
		Assert.Contains("nothing to tap", Type("tap Stage_13"));

		Type("tap Stage_12");
		// Slot names count from 1 while indexes count from 0, so Stage_12 selects index 11, the
		// first stage not yet cleared.
		Assert.Equal(11, MainGameManager.GetClass().m_nNowSelectStageIndex);
		Assert.False(MainGameManager.GetClass().m_bSelectInfinityMode);
		Assert.Equal(E_SCENE_TYPE.BATTLE_I, MainGameManager.GetClass().m_nowSceneType);
		Assert.NotNull(Find("FadeInOut").GetComponent<FadeInOut>());
	}

	[Fact]
	public void ProgressIsThereOnTheNextRun()
	{
		StartInLobby();
		// One HP upgrade costs 200, which leaves 800.
		Type("tap HeroUpgrade_0/Slot_1/BtnUpgrade", "tap BtnActiveSound", "key Escape", "frames 1", "tap BtnYes", "frames 35");

		AssertTheUpgradeAndTheSoundAreKept();
	}

	// A new run with the same PlayerPrefs: the HP upgrade, the gold spent on it and the sound off.
	static void AssertTheUpgradeAndTheSoundAreKept()
	{
		// Keeping PlayerPrefs means the upgrade, the gold and the sound setting can only come back
		// from the save.
		GameWorld.Reset(keepPrefs: true);
		StartInLobby();
		string screen = Screen();
		Assert.Contains("LabelGold: 800", screen);
		Assert.Contains("HeroUpgrade_0/Slot_1/Label_name: HP - LV2", screen);
		Assert.DoesNotContain("SoundOn", screen);
	}

	[Fact]
	public void QuittingThePlayerClosesTheAppAndKeepsTheProgress()
	{
		StartInLobby();
		// Run reads lines until "quit", and the check that follows shows the progress was saved on
		// the way out.
		Program.Run(new StringReader("tap HeroUpgrade_0/Slot_1/BtnUpgrade\ntap BtnActiveSound\nframes 2\nquit\n"), new StringWriter());

		AssertTheUpgradeAndTheSoundAreKept();
	}

	[Fact]
	public void MusicPlaysAndTheSoundToggleMutesMusicAndEffects()
	{
		StartInLobby();
		AudioSource music = SoundBGMManager.GetClass().m_BgmAudioSource;
		Assert.True(music.isPlaying);
		Assert.Contains("BtnActiveSound/SoundOn", Screen());

		// Tapping BtnChangeChar plays an effect, so the empty list shows that effects are muted
		// too.
		Type("tap BtnActiveSound", "tap BtnChangeChar", "frames 1");
		Assert.False(music.isPlaying);
		Assert.Empty(SoundFXManager.GetClass().m_NowPlayList);
		Assert.DoesNotContain("SoundOn", Screen());

		Type("tap BtnActiveSound", "tap BtnChangeChar", "frames 1");
		Assert.True(music.isPlaying);
		// Single also checks that exactly one effect is in the list.
		Assert.True(SoundFXManager.GetClass().m_NowPlayList.Single().audio.isPlaying);

		// Muted while fading out to another track, the music stays off when the fade ends.
		SoundBGMManager.GetClass().PlayBgm(5);
		// The sixty frames let the fade started by PlayBgm run its course.
		Type("tap BtnActiveSound", "frames 60");
		Assert.False(music.isPlaying);
	}

	// The price is the current level's cost; the table's last level shows MAX.
	[Theory]
	[InlineData(0, 0, 1, "Label_price: 200")]
	[InlineData(0, 3, 4, "Label_price: 1,200")]
	[InlineData(2, 7, 2, "Label_price: 500")]
	[InlineData(1, 2, 5, "Label_Max: MAX")]
	[InlineData(2, 7, 5, "Label_Max: MAX")]
	public void UpgradePriceAndMaxLevel(int nHero, int nSlot, int nLevel, string strShown)
	{
		Player.m_nowSelectHero = (E_HERO_TYPE)nHero;
		Player.m_listHeroInfo[nHero].m_heroStatUpGradeInfos[nSlot].m_nLevel = nLevel;
		StartInLobby();
		// Adding NewLine stops a shorter price from matching the start of a longer one.
		Assert.Contains("HeroUpgrade_" + nHero + "/Slot_" + nSlot + "/" + strShown + Environment.NewLine, Screen());
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(9, 10)]
	[InlineData(39, 40)]
	public void StagesUpToTheClearIndexAreOpen(int nClearIndex, int nOpen)
	{
		Player.m_nStageClearIndex = nClearIndex;
		StartInLobby();
		Type("tap BtnStageSelect");
		CtrlStageSlot[] slots = UnityEngine.Object.FindObjectsOfType(typeof(CtrlStageSlot)).Cast<CtrlStageSlot>().ToArray();
		// Slots for all 40 stages exist, not just the shown page.
		Assert.Equal(40, slots.Length);
		Assert.Equal(nOpen, slots.Count(slot => slot.m_bOpen && slot.GetComponent<BoxCollider>().enabled));
		// Stage indexes count from 0, so clear index 9 opens ten stages and 39 opens all forty.
		Assert.All(slots, slot => Assert.Equal(slot.m_nStageIndex <= nClearIndex, slot.m_bOpen));
	}

	[Theory]
	[InlineData(0, "0")]
	[InlineData(999, "999")]
	[InlineData(1000, "1,000")]
	[InlineData(100000, "100,000")]
	[InlineData(1234567, "1,234,567")]
	public void CountsAreWrittenWithCommas(int nCount, string strText)
	{
		// Thousands are grouped with commas, and numbers below 1000 are left as they are.
		Assert.Equal(strText, UtilityEx.SetCountComma(nCount));
	}
}
