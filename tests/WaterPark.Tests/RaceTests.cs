using UnityEngine;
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
}
