/*
 * Builds a small Endless-mode scene in code and steps it frame by frame to check the endless
 * water-slide run: the clock, segment spawning, coins, the obstacle penalty, the cash reward,
 * continue-by-video, retry and the first-run tutorial. Install registers a sceneLoaded handler
 * that fills the Endless scene and hides the Essentials result panels whenever those scenes load,
 * then runs one frame. Start presses the menu's Endless button and waits for "GO!". The first
 * three tests set EndlessTutorialComplete before Install to skip the tutorial, and the last leaves
 * it unset so the tutorial shows.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZenFulcrum.Track;
using static SceneBuilder;
using Object = UnityEngine.Object;

// The "Endless" scene as its file would hold it: seven straight segments falling 10 degrees (coins on
// the left lane, one obstacle on the right, the track-end trigger), the rider, the manager, the time
// bar and the tutorial.
public static class EndlessScene
{
	/// <summary>
	/// Metres along each segment track's local z. The next-spawn point sits at this distance and
	/// the completion trigger 3 m short of it, and the tests' z thresholds are multiples of it (6 ×
	/// 50 = 300).
	/// </summary>
	public const float Length = 50f;

	public static void Install()
	{
		// Two races won: the menu's Endless button is open.
		PlayerPrefs.SetInt("SlideGameplayStage", 2);
		RaceScenes.Install();
		// Runs on every scene load, not just the first, so the Endless content is built again and
		// the Essentials panels hidden again each time those scenes load.
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			if (scene.name == "Endless") Build();
			// As the Essentials file holds them: the endless result and offer panels start hidden.
			if (scene.name == "Essentials")
				foreach (string panel in new[] { "EndlessTimeUpUI", "EndlessUnlockedPanel", "SpecialOfferPanel" })
					Get<GameObject>(Object.FindObjectOfType<SlideGameplayManager>(), panel).SetActive(false);
		};
		// The menu's ad object fetches a reward video at start.
		HeyzapHandler.Instance.PreloadRewardedVideo = true;
		// One 60 Hz frame lets the menu objects run before the first assertion reads the Endless
		// button.
		EngineLoop.RunFrame(1f / 60f);
	}

	/// <summary>
	/// Each component is added while its GameObject is inactive and gets its fields before
	/// reactivation. Unity delays a component's Awake and OnEnable until activation, so those
	/// callbacks see the filled references rather than nulls.
	/// </summary>
	static void Build()
	{
		Transform start = Obj("Start").transform;
		// Euler(10, 0, 0) pitches local forward downward, giving the same 10-degree fall as each
		// segment's track.
		start.rotation = Quaternion.Euler(10f, 0f, 0f);
		var segments = new GameObject[7];
		// Seven pooled segments. The first test expects only four in place at a time, so the rest
		// stay parked.
		for (int i = 0; i < segments.Length; i++) segments[i] = Segment("Segment" + i);

		GameObject root = Obj("Endless");
		root.SetActive(false);
		EndlessManager manager = root.AddComponent<EndlessManager>();
		Set(manager, "trackPrefabs", segments);
		Set(manager, "playerPrefab", RaceScenes.Rider<TrackCartWaterSlide, SlideControls>("Sliding_Player", false));
		Set(manager, "startLocation", start);
		root.SetActive(true);

		GameObject bar = Obj("Time Bar");
		bar.SetActive(false);
		EndlessTimeBar timeBar = bar.AddComponent<EndlessTimeBar>();
		Set(timeBar, "TimeGradient", new Gradient());
		Fill(timeBar);
		bar.SetActive(true);

		GameObject tutorial = Obj("Tutorial");
		tutorial.SetActive(false);
		tutorial.AddComponent<GraphicRaycaster>();
		TutorialHandler handler = tutorial.AddComponent<TutorialHandler>();
		Fill(handler);
		// Buttons on the four tutorial steps. The tutorial test reads the timer step's
		// interactable flag, which starts false and turns true after about two seconds.
		foreach (GameObject step in new[] { handler.CoinPanel, handler.EndlessTimer, handler.EndlessCoin, handler.EndlessObstacle })
			step.AddComponent<Button>();
		tutorial.SetActive(true);
	}

	static GameObject Segment(string name)
	{
		GameObject root = Prefab(name);
		EndlessSegment segment = root.AddComponent<EndlessSegment>();
		Track track = Make<Track>("Track", root.transform);
		// Tilting the track itself, not the segment root, keeps the spawn and next points
		// (children of the track) on the sloped line.
		track.transform.localRotation = Quaternion.Euler(10f, 0f, 0f);
		track.TrackEnd = new SimpleTransform(new Vector3(0f, 0f, Length), Quaternion.identity);
		// One Track serves as both start and end, so the whole segment is a single straight piece
		// ending Length metres down its slope.
		segment.TrackStart = segment.TrackEnd = track;
		segment.PlayerSpawnPosition = Obj("Spawn", track.transform).transform;
		segment.NextSpawnPosition = Obj("Next", track.transform).transform;
		segment.NextSpawnPosition.localPosition = new Vector3(0f, 0f, Length);
		// The completion trigger is 20 m wide around x = 0, which covers both lanes at x = ±3.5.
		RaceScenes.Trigger("CompleteTrack", new Vector3(0f, 0.5f, Length - 3f), new Vector3(20f, 10f, 2f), "CompleteTrack", track.transform);
		GameObject items = Obj("Items", track.transform);
		var coins = new Coin[4];
		for (int i = 0; i < coins.Length; i++)
			coins[i] = RaceScenes.Trigger("Coin", new Vector3(-3.5f, 0.5f, 10f + i * 8f), new Vector3(1.5f, 2f, 1f), "Coin", items.transform).AddComponent<Coin>();
		// A single obstacle on the right lane at z = 25, so a rider holding left passes it and one
		// holding right hits it.
		RaceScenes.Trigger("Obstacle", new Vector3(3.5f, 0.5f, 25f), new Vector3(2f, 2f, 1f), "Obstacle", items.transform);
		segment.TrackItemsGroups = new[] { new EndlessSegment.TrackItems { Difficulty = EndlessSegment.TrackItemDifficulty.Easy, GameObject = items, Coins = coins } };
		return root;
	}

	// The Endless button of the menu (open once two races are won), then the countdown to "GO!".
	public static SlideGameplayManager Start()
	{
		Object.FindObjectOfType<StageSelectionUI>().LoadEndless();
		SlideGameplayManager game = null;
		// The manager exists only once the Endless load has finished, so it is searched for each
		// frame until found; ?? keeps the first hit. The 20 s limit covers the load plus the
		// countdown.
		Until(() => (game = game ?? Object.FindObjectOfType<SlideGameplayManager>()) != null && game.startCountdownText.text == "GO!", 20f);
		return game;
	}

	public static bool Until(Func<bool> done, float seconds)
	{
		// Steps in 1/60 s frames, for example about 1800 frames for 30 s. done is checked before
		// each frame and once more after the loop, so a condition first met on the last frame
		// still counts.
		for (float t = 0; t < seconds; t += 1f / 60f)
		{
			if (done()) return true;
			EngineLoop.RunFrame(1f / 60f);
		}
		return done();
	}

	public static EndlessSegment[] Placed()
	{
		// Segments at or below y = -500 are not counted as placed.
		return Object.FindObjectsOfType<EndlessSegment>().Where(s => s.transform.position.y > -500f).ToArray();
	}

	/// <summary>
	/// Strips the trailing "s", so "35s" gives 35. int.Parse throws on anything else left in the
	/// text.
	/// </summary>
	public static int Seconds() { return int.Parse(Get<Text>(Object.FindObjectOfType<EndlessTimeBar>(), "secondsText").text.TrimEnd('s')); }
}

public class EndlessTests : EngineTest
{
	[Fact]
	public void RideRunsOnNewSegmentsUntilTimeUpAndPaysByDistance()
	{
		PlayerPrefs.SetInt("EndlessTutorialComplete", 1);
		EndlessScene.Install();
		Assert.True(Get<GameObject>(Object.FindObjectOfType<StageSelectionUI>(), "EndlessButton").activeSelf);
		SlideGameplayManager game = EndlessScene.Start();
		TrackCartWaterSlide cart = Object.FindObjectOfType<TrackCartWaterSlide>();
		GameObject timeUp = Get<GameObject>(game, "EndlessTimeUpUI");

		Assert.True(game.EndlessHUD.activeSelf);
		Assert.False(game.StandardHUD.activeSelf);
		// 35 s is the full clock at the start of a run.
		Assert.Equal(35, EndlessScene.Seconds());
		// Getting past z = 300 needs more segments than the first few, so the manager must keep
		// laying track ahead of the rider.
		Assert.True(EndlessScene.Until(() => cart.transform.position.z > 6 * EndlessScene.Length, 30f));
		Assert.Equal(4, EndlessScene.Placed().Length);
		// At least one placed segment lies more than a whole segment length ahead of the rider.
		Assert.Contains(EndlessScene.Placed(), s => s.transform.position.z > cart.transform.position.z + EndlessScene.Length);
		Assert.True(int.Parse(game.distanceText.text.TrimEnd('m')) > 0);
		Assert.True(EndlessScene.Until(() => timeUp.activeSelf, 40f));
		Assert.Equal(0, EndlessScene.Seconds());
		float z = cart.transform.position.z;
		Run(2f);
		// After time up the rider no longer moves.
		Assert.Equal(z, cart.transform.position.z);
		// Worked example: TotalDistance 1234.5 gives 24.69, which CeilToInt makes 25, for a reward
		// of 35. Cash starts at 40, so the stored value must be 75.
		int reward = 10 + Mathf.CeilToInt(EndlessManager.TotalDistance * 0.02f);
		Assert.Equal(40 + reward, PlayerPrefs.GetInt("Cash", 40));
		Assert.Equal("Total reward: " + reward + " cash", game.CashRewardText[0].text);
		// The cast truncates, so 1234.9 m shows as 1234m while the reward rounds up.
		Assert.Equal("Total Distance: " + (int)EndlessManager.TotalDistance + "m", game.finalDistanceText.text);
		NoScriptErrors();
	}

	[Fact]
	public void CoinsKeepTheClockFullAndAnObstacleTakesTenSeconds()
	{
		PlayerPrefs.SetInt("EndlessTutorialComplete", 1);
		EndlessScene.Install();
		SlideGameplayManager game = EndlessScene.Start();
		UIInputEvents input = Object.FindObjectOfType<UIInputEvents>();

		// Holding left keeps the rider on the coin lane.
		input.OnLeftDown();
		int most = 0;
		// More coins than the seven pooled segments hold: the recycled ones come back with theirs.
		Assert.True(EndlessScene.Until(() => { most = Mathf.Max(most, EndlessScene.Seconds()); return SlideGameplayManager.CoinsCollected > 30; }, 40f));
		// The highest reading seen is exactly 35, so coins top the clock up to its cap and never
		// past it.
		Assert.Equal(35, most);
		Assert.InRange(EndlessScene.Seconds(), 33, 35);

		input.OnLeftUp();
		// Moves to the right lane, where the obstacle sits at z = 25.
		input.OnRightDown();
		int before = 0;
		// before holds the reading from the last frame before the obstacle count shows x001, so
		// the drop measures the hit alone, give or take a second of display rounding.
		Assert.True(EndlessScene.Until(() => { if (game.CurrentObstacleText.text == "x001") return true; before = EndlessScene.Seconds(); return false; }, 10f));
		Assert.InRange(before - EndlessScene.Seconds(), 10, 11);
		NoScriptErrors();
	}

	[Fact]
	public void AVideoContinuesAfterTimeUpAndRetryStartsAgain()
	{
		PlayerPrefs.SetInt("EndlessTutorialComplete", 1);
		EndlessScene.Install();
		SlideGameplayManager game = EndlessScene.Start();
		TrackCartWaterSlide cart = Object.FindObjectOfType<TrackCartWaterSlide>();
		GameObject timeUp = Get<GameObject>(game, "EndlessTimeUpUI");
		Assert.True(EndlessScene.Until(() => timeUp.activeSelf, 50f));
		float distance = EndlessManager.TotalDistance;

		game.OnFreeContinueButton();
		Assert.True(EndlessScene.Until(() => !timeUp.activeSelf, 1f));
		// The free continue is not offered a second time.
		Assert.False(game.RewardButtonFreeContinue.activeSelf);
		Assert.Equal(35, EndlessScene.Seconds());
		Assert.True(EndlessScene.Until(() => timeUp.activeSelf, 50f));
		// Distance at the second time up is well past 1.5 times the first, so the continued ride
		// kept the old distance instead of restarting from zero.
		Assert.True(EndlessManager.TotalDistance > distance * 1.5f);
		int reward = 10 + Mathf.CeilToInt(EndlessManager.TotalDistance * 0.02f);
		Assert.Equal("Total reward: " + reward + " cash", game.CashRewardText[0].text);
		// Cash rose by one reward based on the combined distance, not by one reward per time up.
		Assert.Equal(40 + reward, PlayerPrefs.GetInt("Cash", 40));

		game.RetryLevel();
		// Retry restarts the countdown from "3".
		Assert.True(EndlessScene.Until(() => game.startCountdownText.text == "3", 5f));
		Assert.False(timeUp.activeSelf);
		Assert.Equal("0m", game.distanceText.text);
		Assert.Equal(35, EndlessScene.Seconds());
		Assert.True(EndlessScene.Until(() => game.startCountdownText.text == "GO!", 5f));
		float z = cart.transform.position.z;
		Run(2f);
		Assert.True(cart.transform.position.z > z);
		// Distance restarted from zero: two seconds of riding yields between 1 and 30 m.
		Assert.InRange(int.Parse(game.distanceText.text.TrimEnd('m')), 1, 30);
		Assert.True(EndlessScene.Until(() => timeUp.activeSelf, 50f));
		int second = 10 + Mathf.CeilToInt(EndlessManager.TotalDistance * 0.02f);
		// The second run's reward is added on top of the first.
		Assert.Equal(40 + reward + second, PlayerPrefs.GetInt("Cash", 40));
		NoScriptErrors();
	}

	[Fact]
	public void FirstRunShowsTheTutorialWithTheClockStopped()
	{
		EndlessScene.Install();
		EndlessScene.Start();
		TutorialHandler tutorial = Object.FindObjectOfType<TutorialHandler>();
		Button timerButton = tutorial.EndlessTimer.GetComponent<Button>();

		// The tutorial stops the clock by setting timeScale to 0.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(tutorial.EndlessPanel.activeSelf && tutorial.EndlessTimer.activeSelf);
		Assert.False(tutorial.HideOnTutorialItems[0].activeSelf);
		Assert.False(timerButton.interactable);
		// The button becomes usable after 2.1 s while timeScale is 0, so that wait does not depend
		// on scaled time, and the clock still reads 35.
		Run(2.1f);
		Assert.True(timerButton.interactable);
		Assert.Equal(35, EndlessScene.Seconds());

		// The steps advance in order: timer, then coin, then obstacle.
		tutorial.OnEndlessTimerButton();
		Assert.True(tutorial.EndlessCoin.activeSelf);
		tutorial.OnEndlessCoinButton();
		Assert.True(tutorial.EndlessObstacle.activeSelf);
		tutorial.OnEndlessObstacleButton();
		Assert.False(tutorial.EndlessPanel.activeSelf);
		Assert.True(tutorial.HideOnTutorialItems[0].activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("EndlessTutorialComplete"));
		Run(2f);
		// Once timeScale is back to 1, two seconds take the clock from 35 to 33.
		Assert.Equal(33, EndlessScene.Seconds());
		NoScriptErrors();
	}
}
