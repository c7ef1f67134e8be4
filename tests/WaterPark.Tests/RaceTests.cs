/*
 * Plays race one from the menu and checks the win, its 20 coins, the 50 paid on top of the
 * starting 40, the three stars and the unlock of race two. It then checks that the menu shows
 * saved cash, adds 20 for a reward video (75 to 95) and opens the park scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RaceTests : EngineTest
{
	[Fact]
	public void RaceOneIsWonAndUnlocksRaceTwo()
	{
		RaceScenes.Install();
		EngineLoop.RunFrame(Frame);

		SlideGameplayManager race = Program.Race(0);

		Assert.True(race.WinPanel.activeSelf);
		Assert.Equal("x020", race.CurrentCoinText.text);
		Assert.Equal(40 + 50, PlayerManager.Player_Cash);
		Assert.Equal(3, PlayerPrefs.GetInt("StarStage0"));
		Assert.Equal(1, StageSelection.Instance.UnlockedLevel);
		NoScriptErrors();
	}

	[Fact]
	public void MenuShowsTheSavedCashAndLeadsIntoThePark()
	{
		PlayerPrefs.SetInt("Cash", 75);
		RaceScenes.Install();
		EngineLoop.RunFrame(Frame);
		MenuHandler menu = Object.FindObjectOfType<MenuHandler>();
		Assert.Equal("75", menu.Cash_Text.text);

		PlayerManager.RewardVideoSuccess();
		Assert.Equal("95", menu.Cash_Text.text);

		menu.On_WaterPark_Button();
		Run(0.2f);
		Assert.Equal("GamePlayDupe", SceneManager.GetActiveScene().name);
		NoScriptErrors();
	}
}
