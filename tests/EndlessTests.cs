/*
 * Drives endless mode end to end. Each test resets the world, then either starts a run from the
 * lobby or loads the endless scene directly. It sets the controllers' fields for a wave, kill
 * count, gold or saved run, then reads the rendered screen text and the play info. Taps follow the
 * Player's path, with a frame on each side, and scene changes get enough frames to finish before
 * the screen is read. A saved run lives in PlayerPrefs under one key, which the lobby checks
 * before offering to continue.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Endless mode and the gift after a battle through the Player's builders, and the
// rules they rest on.
public class EndlessTests
{
	public EndlessTests()
	{
		// The reset comes first: it empties the engine and deletes the PlayerPrefs file, so no
		// saved run carries from one test into the next, and the builders are then registered on
		// the emptied engine.
		GameWorld.Reset();
		Builders.Register();
	}

	static string ShowScreen()
	{
		StringWriter writer = new StringWriter();
		Program.Show(writer);
		return writer.ToString();
	}

	// As the Player's tap: a frame, so that a popup just opened has wired its buttons, then the click.
	static bool Tap(string path)
	{
		Engine.Frame();
		bool bTapped = Program.Tap(path);
		// The trailing frame lets the tap's effect, such as a closed popup or a resumed battle,
		// show before the screen is read.
		Engine.Frame();
		return bTapped;
	}

	// The lobby's endless button; with a saved run, the answer to its offer to continue.
	static void StartFromLobby(string strAnswer = null)
	{
		Engine.LoadScene("lobby");
		// Two frames let the lobby set up its buttons before the tap.
		Engine.Frames(2);
		Assert.True(Tap("BtnInfinityGameStart"));
		if (strAnswer != null)
		{
			Assert.Contains("CtrlPopupSystemYesNo(Clone)/LabelText: The game was in progress", ShowScreen());
			Assert.True(Tap(strAnswer));
		}
		// Forty frames cover the change to the battle scene, so the HUD is up when the caller
		// reads the screen.
		Engine.Frames(40);
	}

	// The endless scene as the lobby loads it, without the fade.
	static MonsterWaveController LoadEndless()
	{
		// Set before the load, as the lobby does, so that the scene comes up in endless mode.
		MainGameManager.GetClass().m_bSelectInfinityMode = true;
		Engine.LoadScene("battle_map_01_n_i");
		Engine.Frames(2);
		return AreaManager.GetClass().GetNowMonsterWaveController();
	}

	static void DieToResult()
	{
		// 5000 is more than the hero's HP in any of these tests (1000, or 1150 after the HP
		// upgrade), so one hit kills him; the 130 frames let the death play out and the result
		// popup open.
		HeroController.GetClass().AddDamage(5000f);
		Engine.Frames(130);
	}

	[Fact]
	public void EveryThirdWaveALevelUpPausesTheBattleForOneFreeUpgrade()
	{
		MainGameManager main = MainGameManager.GetClass();
		StartFromLobby();
		// Holds the attack pad, pointing up and down by turns, until the level-up pauses the battle.
		for (int i = 0; i < 1500 && !main.m_bPause; i++)
		{
			// i / 15 % 2 switches every 15 frames: frames 0–14 aim at y 260, frames 15–29 at y
			// 140, and so on. The loop stops as soon as the level-up sets m_bPause, or after 1500
			// frames.
			Engine.SetTouch(1, new Vector2(1080f, i / 15 % 2 == 0 ? 260f : 140f));
			Engine.Frame();
		}
		Engine.ReleaseTouch(1);
		Engine.Frame();
		string screen = ShowScreen();
		Assert.Contains("UI/UICamera/LabelWave: 3", screen);
		// Upgrading the HP slot from level 0 to 1 raises max HP from 1000 to 1150, and only one
		// upgrade popup is open.
		Assert.Contains("AnchorCenter/HeroUpgrade_0/Slot_1/info: HP : 1000 -> 1150", screen);
		Assert.DoesNotContain("HeroUpgrade_1", screen);
		Assert.DoesNotContain("UI/UICamera/Star", screen);

		Assert.True(Tap("HeroUpgrade_0/Slot_1/BtnUpgrade"));
		Assert.False(main.m_bPause);
		screen = ShowScreen();
		Assert.DoesNotContain("HeroUpgrade_0", screen);
		Assert.Contains("UI/UICamera/SliderHp/LabelHp: HP 1150 / 1150", screen);
		// Gold is still the starting 1000, so the upgrade picked here cost nothing.
		Assert.Equal(1000, main.m_playInfo.m_nGold);
		Assert.Equal(1, main.m_playInfo.m_listHeroInfo[0].m_heroStatUpGradeInfos[1].m_nLevel);
	}

	[Theory]
	[InlineData("BtnYes", "HP 700 / 1150", "6", "9", "40")]
	[InlineData("BtnNo", "HP 1000 / 1000", "1", "0", "0")]
	public void LeavingFromPauseSavesTheRunThatTheLobbyOffersToContinue(string strAnswer, string strHp, string strWave, string strKills, string strGold)
	{
		MainGameManager main = MainGameManager.GetClass();
		StartFromLobby();
		HeroController.GetClass().m_heroStatus.m_fNowHp = 700f;
		MonsterWaveController wave = AreaManager.GetClass().GetNowMonsterWaveController();
		wave.m_nNowWaveCount = 5;
		wave.m_nNowKillCount = 9;
		InGameManager.GetClass().AddInGameGetGold(40);
		main.m_playerInfinityInfo.m_listHeroInfo[0].m_heroStatUpGradeInfos[1].m_nLevel = 2;

		Assert.True(Tap("BtnPause"));
		Assert.True(Tap("BtnPauseExit"));
		// Forty frames cover the way back to the lobby; by then the run has been saved under the
		// endless key.
		Engine.Frames(40);
		Assert.True(PlayerPrefs.HasKey("dod_game_save_infinity"));
		// The lobby's upgrade panel is the player's own again.
		Assert.Contains("Lobby/AnchorCenter/HeroUpgrade_0/Slot_1/Label_name: HP - LV1", ShowScreen());

		// BtnYes restores the saved HP 700 against the upgraded max of 1150, wave index 5 shown as
		// 6, 9 kills and 40 gold. BtnNo starts a new run at 1000 / 1000 on wave 1, with nothing
		// carried over.
		StartFromLobby(strAnswer);
		string screen = ShowScreen();
		Assert.Contains("UI/UICamera/SliderHp/LabelHp: " + strHp, screen);
		Assert.Contains("UI/UICamera/LabelWave: " + strWave, screen);
		Assert.Contains("UI/UICamera/LabelKill: " + strKills, screen);
		Assert.Contains("UI/UICamera/LabelGold: " + strGold, screen);
		// Wave 6 is a third wave, but not the first one after a resume.
		Assert.NotEqual(E_HERO_ACTION_STATE.LV_UP, HeroController.GetClass().m_nowState);
	}

	[Fact]
	public void WhenTheHeroDiesTheResultShowsTheScoreAndSendsItToTheLeaderboard()
	{
		Social.localUser.Authenticate(null);
		StartFromLobby();
		MonsterWaveController wave = AreaManager.GetClass().GetNowMonsterWaveController();
		wave.m_nNowKillCount = 30;
		wave.m_nNowWaveCount = 11;
		DieToResult();
		string screen = ShowScreen();
		// 30 kills at wave index 11 give a score of 450. The endless result shows no stars, and
		// the death removes the saved run.
		Assert.Contains("CtrlPopupResultInfinity(Clone)/LabelScore: 450", screen);
		Assert.Contains("CtrlPopupResultInfinity(Clone)/LabelKill: 30", screen);
		Assert.DoesNotContain("Star", screen);
		Assert.False(PlayerPrefs.HasKey("dod_game_save_infinity"));

		// ShowLeaderboardUI writes to the console, so its output is caught in a writer and the
		// console is put back before checking that 450 was posted to the endless leaderboard.
		TextWriter stdout = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		Social.ShowLeaderboardUI();
		Console.SetOut(stdout);
		Assert.Contains("LEADERBOARD_INFINITY_SCORE 450", writer.ToString());
	}

	[Fact]
	public void TheGiftShowsAnAdThenAddsHalfTheBattlesGoldWithItsMessage()
	{
		MainGameManager main = MainGameManager.GetClass();
		StartFromLobby();
		InGameManager.GetClass().AddInGameGetGold(110);
		DieToResult();
		// x30 is the number of gifts left today for a player with no gifts used.
		Assert.Contains("BtnGetGift/LabelGiftInfo: x30", ShowScreen());

		Assert.True(Tap("BtnGetGift"));
		string screen = ShowScreen();
		// The gift adds half of the battle's 110 gold: 110 / 2 = 55, so the result shows 110 + 55
		// = 165. One of the 30 gifts is used, and a second tap finds the button off.
		Assert.Contains("CtrlPopupResultInfinity(Clone)/LabelGold: 165", screen);
		Assert.Contains("CtrlPopupSystemOk(Clone)/LabelText: 55 Gold has been", screen);
		Assert.Equal(29, main.m_playInfo.m_nTodayGiftCount);
		Assert.False(Tap("BtnGetGift"));

		Assert.True(Tap("BtnOk"));
		Assert.True(Tap("BtnResultOk"));
		Engine.Frames(40);
		// On leaving, the 165 is added to the starting 1000, giving 1165.
		Assert.Equal(1165, main.m_playInfo.m_nGold);
	}

	[Theory]
	[InlineData(0, 110)]
	[InlineData(30, 0)]
	public void TheGiftButtonIsOffWithNoGiftLeftTodayOrNoGold(int nGiftCount, int nGold)
	{
		LoadEndless();
		MainGameManager.GetClass().m_playInfo.m_nTodayGiftCount = nGiftCount;
		InGameManager.GetClass().m_fNowGetGold = nGold;
		InGameUIManager.GetClass().CreatePopupResult();
		Assert.False(Tap("BtnGetGift"));
		// In both cases the battle's gold must be left as it was, so no half was added.
		Assert.Equal(nGold, InGameManager.GetClass().m_fNowGetGold);
	}

	[Fact]
	public void EndlessChainsTheWavesOfAllStagesThenRepeatsTheLast()
	{
		MonsterWaveController wave = LoadEndless();
		int nWaves = 0;
		for (int nStage = 0; nStage < 40; nStage++)
			nWaves += GameDataManager.GetClass().GetDTStageModeWaveCount(nStage);
		Assert.Equal(nWaves, wave.m_listMonsterWaveInfo.Count);
		Assert.Equal(1, wave.m_listMonsterWaveInfo[0].m_waveStates[0].m_nMobIndex);

		// The buffer is cleared so that anything it holds afterwards comes only from GoNextWave.
		wave.m_listCreateBuffer.Clear();
		// Index nWaves - 1 is the last wave. GoNextWave moves past it, and the run must not end
		// but queue the last wave's states again, while the label keeps counting at nWaves + 1.
		wave.m_nNowWaveCount = nWaves - 1;
		wave.GoNextWave();
		Assert.False(wave.CheckWaveEnd());
		WaveState[] lastStates = wave.m_listMonsterWaveInfo[nWaves - 1].m_waveStates;
		Assert.Same(lastStates[lastStates.Length - 1], wave.m_listCreateBuffer[wave.m_listCreateBuffer.Count - 1]);
		Assert.Contains("UI/UICamera/LabelWave: " + (nWaves + 1), ShowScreen());
	}

	// Waves by index (wave 3 is index 2); a resumed run starts at its saved wave.
	[Theory]
	[InlineData(-1, 2, true)]
	[InlineData(-1, 5, true)]
	[InlineData(-1, 3, false)]
	[InlineData(2, 2, false)]
	[InlineData(2, 5, true)]
	public void ALevelUpComesEveryThirdWaveButNotOnTheFirstAfterAResume(int nSavedWave, int nWave, bool bLevelUp)
	{
		// With -1, reaching index 2 (wave 3) or 5 (wave 6) levels up, but index 3 does not. With a
		// saved wave of 2 the run resumes there, so reaching index 2 gives no level-up, while
		// index 5 still does.
		MainGameManager.GetClass().m_playerInfinityInfo.m_nNowWaveCount = nSavedWave;
		MonsterWaveController wave = LoadEndless();
		wave.m_listCreateBuffer.Clear();
		// One below the target, because GoNextWave advances the index by one before the check.
		wave.m_nNowWaveCount = nWave - 1;
		wave.GoNextWave();
		Assert.Equal(bLevelUp, HeroController.GetClass().m_nowState == E_HERO_ACTION_STATE.LV_UP);
	}
}
