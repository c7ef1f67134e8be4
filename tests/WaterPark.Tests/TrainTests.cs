/*
 * Builds the train mini-game and the ad objects its reward videos use, then plays it through the
 * controller's public calls. Train fills the controller, hides its panels and gives each gate its
 * open and close clips before activating it. TrainRuns tells whether the animator is in either
 * crossing state. The tests check when trains come and how fast, the gate toggles, and lives with
 * the reward video. They also check game over, pausing, and the cash paid from the score on
 * leaving or restarting.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneBuilder;

// The train mini-game scene, and the ad objects the mini-games' reward videos go through.
static class MiniGameScenes
{
	// As the menu scene holds them; the rewarded video is preloaded at start, so it can be shown.
	public static void Ads()
	{
		GameObject ads = Obj("Ads");
		// The components are added while this object is inactive, so they wake only after the ids
		// and the preload flag are set.
		ads.SetActive(false);
		ads.AddComponent<_VGAdsIdScript>()._AdmobIntersitailId = "interstitial";
		ads.AddComponent<HeyzapHandler>().PreloadRewardedVideo = true;
		ads.AddComponent<AdmobVGScript>();
		ads.AddComponent<AdsHandler>();
		ads.SetActive(true);
	}

	public static TrainMiniGameController Train()
	{
		// The tag lets the game-over test find this screen and read its Image.
		Obj("BlackScreen", null, "BlackScreen").AddComponent<Image>();
		Make<GoogleAnalyticsV4>("Analytics");
		GameObject go = Obj("TrainGame");
		go.SetActive(false);
		var game = go.AddComponent<TrainMiniGameController>();
		Fill(game);
		// The loading overlay is named as the ad callbacks look for it; panels start hidden.
		Get<GameObject>(game, "Loading_Panel").name = "Loading";
		foreach (GameObject hidden in new[] { Get<GameObject>(game, "Loading_Panel"), game.panel, game.panelReward, game.warningPanel,
			game.leftIndicator, game.rightIndicator, game.gameOver, game.pauseMenu, game.leftGateClosedImage, game.rightGateClosedImage })
			hidden.SetActive(false);
		// Each gate gets 1 s Boom_Open and Boom_Close clips so that IsPlaying can be checked.
		foreach (Animation gate in game.leftGates.Concat(game.rightGates))
			foreach (string clip in new[] { "Boom_Open", "Boom_Close" })
				gate.AddClip(new AnimationClip(clip, 1f), clip);
		go.SetActive(true);
		return game;
	}
}

public class TrainTests : EngineTest
{
	static bool TrainRuns(TrainMiniGameController game)
	{
		AnimatorStateInfo s = game.TrainAnimator.GetCurrentAnimatorStateInfo(0);
		return s.IsName("train_left_to_right") || s.IsName("train_right_to_left");
	}

	[Fact]
	public void TrainComesAndScoreIsPaidAsCashOnLeaving()
	{
		EngineLoop.SetScenes("TrainMiniGame", "MainMenu", "GamePlayDupe original");
		PlayerPrefs.SetInt("Cash", 40);
		TrainMiniGameController game = MiniGameScenes.Train();
		// The indicator shown at start tells which side the train will come from.
		bool fromLeft = game.leftIndicator.activeSelf;

		Assert.True(game.leftGates[0].IsPlaying("Boom_Open") && game.rightGates[0].IsPlaying("Boom_Open"));
		Assert.True(game.warningPanel.activeSelf);
		Assert.Same(game.TrainWhistle, game.AS.lastOneShot);
		// The train has not come by 7.6 s but is running by 7.9 s.
		Run(7.6f);
		Assert.False(TrainRuns(game));
		Run(0.3f);
		Assert.True(game.TrainAnimator.GetCurrentAnimatorStateInfo(0).IsName(fromLeft ? "train_left_to_right" : "train_right_to_left"));
		Assert.False(game.warningPanel.activeSelf);
		Assert.False((fromLeft ? game.leftIndicator : game.rightIndicator).activeSelf);

		for (int i = 0; i < 3; i++) game.ReachedGoal();
		Assert.Equal("Score: 3", game.scoreTextField.text);
		game.ToMenu();
		EngineLoop.RunFrame(Frame);
		// These tests expect half the score, rounded down, paid as cash: 3 gives 1, 4 gives 2 and
		// 7 gives 3.
		Assert.Equal(41, PlayerPrefs.GetInt("Cash"));
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		NoScriptErrors();
	}

	[Fact]
	public void TrainsComeSoonerThenRunFaster()
	{
		TrainMiniGameController game = MiniGameScenes.Train();
		Run(7.8f);
		game.StartNewTimer(); // the train animation's end
		Run(7.4f);
		Assert.True(game.warningPanel.activeSelf);
		Run(0.2f);
		Assert.False(game.warningPanel.activeSelf);
		// The second train's warning is up 7.4 s after the timer restarts and gone by 7.6 s, and
		// the speed is still 1.
		Assert.Equal(1f, game.TrainAnimator.speed);

		for (int i = 0; i < 27; i++) game.StartNewTimer();
		// After 28 timers the speed is 1.1, and the warning comes within 0.9 s.
		Assert.Equal(1.1f, game.TrainAnimator.speed, 3);
		Run(0.9f);
		Assert.True(game.warningPanel.activeSelf);
		Run(0.2f);
		Assert.False(game.warningPanel.activeSelf);

		for (int i = 0; i < 12; i++) game.StartNewTimer();
		float top = game.TrainAnimator.speed;
		game.StartNewTimer();
		// After 40 timers the speed is at its top, near 2, and the 41st timer does not raise it.
		Assert.Equal(top, game.TrainAnimator.speed);
		Assert.InRange(top, 1.99f, 2.11f);
		NoScriptErrors();
	}

	[Fact]
	public void GatesToggleOpenAndClosed()
	{
		TrainMiniGameController game = MiniGameScenes.Train();
		game.ToggleLeftGates();
		Assert.True(game.leftGates[0].IsPlaying("Boom_Close"));
		Assert.False(game.leftGateOpened);
		Assert.True(game.leftGateClosedImage.activeSelf && !game.leftGateOpenImage.activeSelf);
		// Each side's toggle changes only that side's gates.
		Assert.True(game.rightGateOpened);

		game.ToggleLeftGates();
		Assert.True(game.leftGates[0].IsPlaying("Boom_Open"));
		Assert.True(game.leftGateOpened && game.leftGateOpenImage.activeSelf && !game.leftGateClosedImage.activeSelf);

		game.ToggleRightGates();
		Assert.True(game.rightGates[0].IsPlaying("Boom_Close"));
		Assert.False(game.rightGateOpened || game.rightGateOpenImage.activeSelf);
		NoScriptErrors();
	}

	[Fact]
	public void OutOfLivesAVideoGivesThreeLivesAFailedOneNone()
	{
		MiniGameScenes.Ads();
		TrainMiniGameController game = MiniGameScenes.Train();
		Run(0.1f);
		for (int i = 0; i < 7; i++) game.ReachedGoal();
		// Five hits use up the starting lives, and seven goals give the 3 cash offered for
		// quitting.
		for (int i = 0; i < 5; i++) game.CharacterHit();
		Assert.Equal("Lives: 0", game.livesTextField.text);
		Assert.True(game.panelReward.activeSelf);
		Assert.Equal("If you quit now you'll earn 3 cash. Continue ?", game.panelRewardText.text);
		Assert.False(game.leftGateOpened || game.rightGateOpened);
		Assert.True(game.leftGateClosedImage.activeSelf && game.rightGateClosedImage.activeSelf);

		// The loading overlay shows and the reward panel hides while the video plays, and a
		// watched video restores 3 lives.
		game.Rewardvid();
		GameObject loading = Get<GameObject>(game, "Loading_Panel");
		Assert.True(loading.activeSelf);
		Assert.False(game.panelReward.activeSelf);
		Run(0.1f);
		Assert.Equal(3, game.lives);
		Assert.Equal("Lives: 3", game.livesTextField.text);
		Assert.False(loading.activeSelf);

		for (int i = 0; i < 3; i++) game.CharacterHit();
		Assert.True(game.panelReward.activeSelf);
		// With ads off the video fails, so lives stay at 0 and the overlay is hidden again.
		Heyzap.HeyzapAds.AdsOff = true;
		game.Rewardvid();
		Run(0.1f);
		Assert.Equal(0, game.lives);
		Assert.False(loading.activeSelf);
		NoScriptErrors();
	}

	[Fact]
	public void GameOverStopsPlayShowsAdAndOffersNoMoreContinue()
	{
		MiniGameScenes.Ads();
		TrainMiniGameController game = MiniGameScenes.Train();
		Image black = GameObject.FindGameObjectWithTag("BlackScreen").GetComponent<Image>();
		GameObject loading = Get<GameObject>(game, "Loading_Panel");
		Run(0.1f);
		for (int i = 0; i < 5; i++) game.CharacterHit();
		game.GameOver();
		Assert.True(game.gameOver.activeSelf && game.panel.activeSelf && loading.activeSelf);
		Assert.False(game.panelReward.activeSelf || game.collider1.activeSelf || game.collider2.activeSelf);
		// The black screen is on 2.05 s after game over, then off by 3.15 s along with the loading
		// overlay.
		Run(2.05f);
		Assert.True(black.enabled);
		Run(1.1f);
		Assert.False(black.enabled || loading.activeSelf);

		// After game over a hit no longer offers the reward video.
		game.CharacterHit();
		Assert.False(game.panelReward.activeSelf);
		NoScriptErrors();
	}

	[Fact]
	public void PauseHoldsTrainsAndRestartOrParkPayTheScore()
	{
		EngineLoop.SetScenes("TrainMiniGame", "MainMenu", "GamePlayDupe original");
		// Rebuilds the train game each time its scene loads, so the restart below finds a new
		// controller.
		SceneManager.sceneLoaded += (s, m) => { if (s.name == "TrainMiniGame") MiniGameScenes.Train(); };
		PlayerPrefs.SetInt("Cash", 40);
		TrainMiniGameController game = MiniGameScenes.Train();
		game.PauseGame();
		Assert.True(game.panel.activeSelf && game.pauseMenu.activeSelf);
		Run(10f);
		// While paused, the warning stays up at 10 s, though the train would otherwise have come
		// by 7.9 s.
		Assert.True(game.warningPanel.activeSelf);
		game.ResumeGame();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.panel.activeSelf || game.pauseMenu.activeSelf);

		for (int i = 0; i < 4; i++) game.ReachedGoal();
		game.PauseGame();
		game.RestartMiniGame();
		EngineLoop.RunFrame(Frame);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(42, PlayerPrefs.GetInt("Cash"));
		// Four goals pay 2 cash on restart, and the old controller is destroyed, which Unity's
		// equality reports as null.
		Assert.True(game == null);

		game = Object.FindObjectOfType<TrainMiniGameController>();
		Assert.Equal(0, game.score);
		game.ToWaterPark();
		Assert.True(Get<GameObject>(game, "Loading_Panel").activeSelf);
		EngineLoop.RunFrame(Frame);
		Assert.Equal("GamePlayDupe original", SceneManager.GetActiveScene().name);
		// The new game's score is 0, so leaving for the park adds nothing.
		Assert.Equal(42, PlayerPrefs.GetInt("Cash"));
		NoScriptErrors();
	}
}
