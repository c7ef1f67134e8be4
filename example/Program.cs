// The start: plays the engine's part. It builds the main menu, picks race 1, runs frames while
// steering until the race is over, and prints what the game shows. PlayerPrefs are kept in a
// file, so a second run starts with the saved cash and stage 2 unlocked.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const float Frame = 1f / 60f;

	public static void Main()
	{
		EngineLoop.PrefsPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		RaceScenes.Install();
		EngineLoop.RunFrame(Frame);
		int cashBefore = PlayerManager.Player_Cash;
		Console.WriteLine("Cash: " + cashBefore + ", races unlocked: " + (StageSelection.Instance.UnlockedLevel + 1));

		Race(0);

		Console.WriteLine("Cash before: " + cashBefore + ", after: " + PlayerManager.Player_Cash);
		EngineLoop.Quit();
	}

	// Presses the menu's button of that race.
	public static void Pick(int index)
	{
		foreach (StageUI stage in UnityEngine.Object.FindObjectsOfType<StageUI>())
			if (SceneBuilder.Get<int>(stage, "stageIndex") == index)
				stage.StageSelected();
	}

	// Picks a race on the menu and runs it to its result, steering left through the coins.
	public static SlideGameplayManager Race(int index)
	{
		Pick(index);
		SlideGameplayManager gameplay = null;
		GameObject result = null;
		string countdown = "";
		for (int frame = 0; frame < 60 * 120 && (result == null || !result.activeSelf); frame++)
		{
			EngineLoop.RunFrame(Frame);
			if (gameplay == null && (gameplay = UnityEngine.Object.FindObjectOfType<SlideGameplayManager>()) != null)
				result = SceneBuilder.Get<GameObject>(gameplay, "LevelCompleteUI");
			if (gameplay == null || gameplay.startCountdownText.text == countdown)
				continue;
			countdown = gameplay.startCountdownText.text;
			Console.WriteLine("Countdown: " + countdown);
			if (countdown == "GO!")
				UnityEngine.Object.FindObjectOfType<UIInputEvents>().OnLeftDown();
		}
		Console.WriteLine("Coins " + gameplay.CurrentCoinText.text + ", obstacles " + gameplay.CurrentObstacleText.text);
		Console.WriteLine("Race position: " + (gameplay.RacePositionText.text.Contains(">1<") ? "1st" : "2nd"));
		Console.WriteLine(gameplay.WinPanel.activeSelf ? "You win" : "You lose");
		Console.WriteLine("Stars: " + Stars(gameplay));
		Console.WriteLine(gameplay.CoinResultText.text + "; " + gameplay.CashRewardText[0].text);
		return gameplay;
	}

	static int Stars(SlideGameplayManager gameplay)
	{
		int stars = 0;
		foreach (string star in new[] { "Star1", "Star2", "Star3" })
			if (SceneBuilder.Get<GameObject>(gameplay, star).activeSelf) stars++;
		return stars;
	}
}
