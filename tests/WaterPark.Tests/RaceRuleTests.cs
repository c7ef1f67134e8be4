/*
 * Runs races from the menu scenes and checks the rules at their end: pay, stars, unlocks, video
 * bonuses, pause, retry, and moving on to the next race or back to the menu. RaceRun.Install
 * starts the menu and records each loaded scene's name in Loaded. Start picks a race and returns
 * its manager once the countdown reads GO!, and Finish steps frames until the level-complete panel
 * shows. The tests then compare the manager's panels and texts, StageSelection and PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenFulcrum.Track;
using static SceneBuilder;

// Picks a race on the menu and runs it to "GO!", or on to its result.
public static class RaceRun
{
	/// <summary>
	/// Scene names in load order. Tests clear the list just before the load they check.
	/// </summary>
	public static readonly List<string> Loaded = new List<string>();

	public static void Install()
	{
		RaceScenes.Install();
		Loaded.Clear();
		SceneManager.sceneLoaded += (scene, mode) => Loaded.Add(scene.name);
		EngineLoop.RunFrame(1f / 60f);
	}

	public static SlideGameplayManager Start(int index)
	{
		Program.Pick(index);
		return ToGo();
	}

	// The countdown of a newly loaded race, not of the one left.
	public static SlideGameplayManager ToGo(SlideGameplayManager left = null)
	{
		// Waits up to 1200 frames, 20 s at 60 fps, and returns null if no countdown reaches GO! in
		// that time. The cast makes the check against left a plain reference comparison, so the
		// race being left is never returned.
		for (int i = 0; i < 60 * 20; i++)
		{
			EngineLoop.RunFrame(1f / 60f);
			SlideGameplayManager race = Object.FindObjectOfType<SlideGameplayManager>();
			if (race != null && (object)race != left && race.startCountdownText.text == "GO!") return race;
		}
		return null;
	}

	public static void Finish(SlideGameplayManager race)
	{
		// Stops at the level-complete panel or after 7200 frames, 120 s of race time.
		for (int i = 0; i < 60 * 120 && !Get<GameObject>(race, "LevelCompleteUI").activeSelf; i++)
			EngineLoop.RunFrame(1f / 60f);
	}

	public static float PlayerZ()
	{
		// The player's cart is the one not of the AI subtype. If there is no such cart, the result
		// is NaN and every comparison on it fails.
		foreach (TrackCartWaterSlide cart in Object.FindObjectsOfType<TrackCartWaterSlide>())
			if (!(cart is TrackCartWaterSlideAI)) return cart.transform.position.z;
		return float.NaN;
	}
}

public class RaceRuleTests : EngineTest
{
	[Fact]
	public void LosingOnPositionPaysTheCoinsButGivesNoStarsOrUnlock()
	{
		// Race 6 is open; its opponent rides at 19 m/s, faster than the player gets to the pool.
		PlayerPrefs.SetInt("SlideGameplayStage", 5);
		RaceRun.Install();
		SlideGameplayManager race = RaceRun.Start(5);
		Object.FindObjectOfType<UIInputEvents>().OnLeftDown();
		// The camera follows the player, and the opponent's finish ends nothing of the player's.
		FollowPlayer follow = Make<FollowPlayer>("Follow Camera");
		Transform ai = Object.FindObjectOfType<SlideControlsAI>().transform, end = GameObject.Find("CompleteTrack").transform;
		// Waits up to 60 s for the opponent to pass 5 m beyond the end of the track, then checks
		// that the camera is 0 to 10 m behind the player.
		Assert.True(EndlessScene.Until(() => ai.position.z > end.position.z + 5f, 60f));
		Assert.InRange(follow.transform.position.z - RaceRun.PlayerZ(), -10f, 0f);
		Text clock = Object.FindObjectOfType<Timer>().timerLabel;
		// The player's clock must keep running after the opponent has finished.
		string time = clock.text;
		Run(0.5f);
		Assert.NotEqual(time, clock.text);
		RaceRun.Finish(race);

		Assert.True(race.LosePanel.activeSelf);
		Assert.False(race.WinPanel.activeSelf);
		Assert.Contains(">2<", race.RacePositionText.text);
		foreach (string star in new[] { "Star1", "Star2", "Star3" })
			Assert.False(Get<GameObject>(race, star).activeSelf);
		Assert.False(PlayerPrefs.HasKey("StarStage5"));
		Assert.Equal(5, StageSelection.Instance.UnlockedLevel);
		Assert.Equal(5, PlayerPrefs.GetInt("SlideGameplayStage"));
		// The coins still pay: 20 of 35 gives a total of 57, and cash is the starting 40 plus 57.
		Assert.Equal("Coins collected: 20/35", race.CoinResultText.text);
		Assert.Equal("Total reward: 57 cash", race.CashRewardText[0].text);
		Assert.Equal(40 + 57, PlayerPrefs.GetInt("Cash"));
		NoScriptErrors();
	}

	[Fact]
	public void AWinDownTheMiddleMissesTheCoinStarAndKeepsTheBestSaved()
	{
		PlayerPrefs.SetInt("StarStage0", 3);
		RaceRun.Install();
		SlideGameplayManager race = RaceRun.Start(0);
		RaceRun.Finish(race);

		Assert.True(race.WinPanel.activeSelf);
		// This win earns two stars, yet StarStage0 keeps its stored 3, and the expected reward is
		// 0.
		Assert.True(Get<GameObject>(race, "Star2").activeSelf);
		Assert.False(Get<GameObject>(race, "Star3").activeSelf);
		Assert.Equal(3, PlayerPrefs.GetInt("StarStage0"));
		Assert.Equal("Total reward: 0 cash", race.CashRewardText[0].text);
		Assert.Equal(1, StageSelection.Instance.UnlockedLevel);
		NoScriptErrors();
	}

	[Fact]
	public void EachVideoBonusRaisesTheRewardOnceAndPaysTheDifference()
	{
		RaceScenes.Install();
		// The menu's ad object fetches a reward video at start.
		HeyzapHandler.Instance.PreloadRewardedVideo = true;
		EngineLoop.RunFrame(Frame);
		SlideGameplayManager race = Program.Race(0);
		Assert.Equal("Total reward: 50 cash", race.CashRewardText[0].text);

		race.On50PercentRewardClick();
		// Right after the click, cash is still 40 plus 50. Once the video ends, the button hides
		// and cash becomes 40 plus the new total, so each bonus pays only the difference.
		Assert.Equal(90, PlayerPrefs.GetInt("Cash"));
		Run(0.5f);
		Assert.False(race.RewardButton.activeSelf);
		Assert.Equal("Total reward: 75 cash", race.CashRewardText[0].text);
		Assert.Equal(40 + 75, PlayerPrefs.GetInt("Cash"));

		race.On10PercentRewardClick();
		Run(0.5f);
		Assert.False(race.RewardButton10.activeSelf);
		Assert.Equal("Total reward: 82 cash", race.CashRewardText[0].text);
		Assert.Equal(40 + 82, PlayerPrefs.GetInt("Cash"));
		NoScriptErrors();
	}

	[Fact]
	public void PauseFreezesTheRaceAndRetryStartsItAgain()
	{
		RaceRun.Install();
		SlideGameplayManager race = RaceRun.Start(0);
		Run(1f);

		race.OnPauseButton();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(race.PauseMenuUI.activeSelf);
		// With time scale 0, neither the player nor the clock moves over a second of frames.
		float z = RaceRun.PlayerZ();
		string clock = Object.FindObjectOfType<Timer>().timerLabel.text;
		Run(1f);
		Assert.Equal(z, RaceRun.PlayerZ());
		Assert.Equal(clock, Object.FindObjectOfType<Timer>().timerLabel.text);

		race.OnPauseButton();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(race.PauseMenuUI.activeSelf);
		Run(0.5f);
		Assert.True(RaceRun.PlayerZ() > z);

		race.OnPauseButton();
		RaceRun.Loaded.Clear();
		race.RetryLevel();
		Assert.Equal(1f, Time.timeScale);
		SlideGameplayManager again = RaceRun.ToGo(race);
		// Unity's == reports the old manager as destroyed, and the new race starts behind the
		// paused position.
		Assert.True(race == null);
		Assert.Equal(new[] { "Environment", "Slide01", "Essentials" }, RaceRun.Loaded);
		Assert.False(again.PauseMenuUI.activeSelf);
		Assert.True(RaceRun.PlayerZ() < z);
		NoScriptErrors();
	}

	[Fact]
	public void NextLoadsRaceTwoAndBackToMenuShowsTheProgress()
	{
		RaceRun.Install();
		SlideGameplayManager race = Program.Race(0);

		RaceRun.Loaded.Clear();
		race.NextLevel();
		// Passing the old manager makes ToGo wait for the Slide02 countdown instead of returning
		// the race just finished.
		race = RaceRun.ToGo(race);
		Assert.Equal(new[] { "Environment", "Slide02", "Essentials" }, RaceRun.Loaded);
		Assert.Equal(1, StageSelection.currentLevel);

		race.OnPauseButton();
		race.BackToMenu();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(ServiceScenes.Overlay().activeSelf);
		Run(0.5f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.False(ServiceScenes.Overlay().activeSelf);
		// After race one, only stages 0 and 1 are open, and only stage 0 shows a third star.
		foreach (StageUI stage in Object.FindObjectsOfType<StageUI>())
		{
			int index = Get<int>(stage, "stageIndex");
			Assert.Equal(index > 1, Get<GameObject>(stage, "stageLockedUI").activeSelf);
			Assert.Equal(index == 0, Get<UnityEngine.UI.Image>(stage, "Star3").enabled);
		}
		RaceRun.Loaded.Clear();
		Assert.NotNull(RaceRun.Start(1));
		Assert.Equal(new[] { "Environment", "Slide02", "Essentials" }, RaceRun.Loaded);
		NoScriptErrors();
	}
}
