/*
 * Builds the ads, loading-overlay, shop and leaderboard objects as a scene holds them, and checks
 * how they save scores, grant purchases and run ads. The ads object, loading screen and
 * leaderboard are created inactive and activated after their fields are set. Reopen replays a
 * panel being closed and opened after a run. Tests steer outcomes through LocalScoreStore.Offline
 * and SignInFails, StandardPurchasingModule.ApproveNextPurchaseForTest and HeyzapAds.AdsOff.
 * Static state that outlives a scene, such as the store fields and EventManager handlers, is reset
 * or unsubscribed by the code itself.
 */
using System.Reflection;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using WelbeVel.Ads;
using Xunit;
using static SceneBuilder;
using Board = LeaderboardHighscore;

// The service objects as the scenes hold them: ads, the loading overlay, the shop, a leaderboard panel.
public static class ServiceScenes
{
	/// <summary>
	/// Flags for the private static fields reached by reflection below.
	/// </summary>
	const BindingFlags Static = BindingFlags.Static | BindingFlags.NonPublic;

	/// <summary>
	/// Gives each test an ads object with all four ad components and a loading screen whose overlay
	/// starts hidden. A test can pass its own interstitial id.
	/// </summary>
	public static GameObject Ads(string admobId = "interstitial")
	{
		GameObject ads = Obj("Ads");
		ads.SetActive(false);
		ads.AddComponent<_VGAdsIdScript>()._AdmobIntersitailId = admobId;
		ads.AddComponent<HeyzapHandler>().PreloadRewardedVideo = true;
		ads.AddComponent<AdmobVGScript>();
		ads.AddComponent<AdsHandler>();
		ads.SetActive(true);
		GameObject screen = Obj("Loading Screen");
		screen.SetActive(false);
		LoadingScreen loading = screen.AddComponent<LoadingScreen>();
		Fill(loading);
		Get<GameObject>(loading, "Loading").SetActive(false);
		screen.SetActive(true);
		return ads;
	}

	public static GameObject Overlay()
	{
		// The overlay is the loading screen's Loading object, read through its Instance.
		return Get<GameObject>(LoadingScreen.Instance, "Loading");
	}

	// A fresh start of the app: the store is not yet set up.
	public static PurchasingScript Shop()
	{
		// Both store fields are static and are cleared before the shop is made. Without this, one
		// test's store would still be set in the next.
		typeof(PurchasingScript).GetField("m_StoreController", Static).SetValue(null, null);
		typeof(PurchasingScript).GetField("m_StoreExtensionProvider", Static).SetValue(null, null);
		PurchasingScript shop = Make<PurchasingScript>("Shop");
		Fill(shop);
		return shop;
	}

	// Built closed; opening the panel (SetActive) is what the game does after a run.
	public static Board Leaderboard(Board.PublishType type)
	{
		GameObject go = Obj("Leaderboard");
		go.SetActive(false);
		Board board = go.AddComponent<Board>();
		board.publishType = type;
		// One ID per publish type, matching the board names that LocalScoreStore is seeded with in
		// the tests.
		board.LeaderboardIDs = new[]
		{
			new Board.LeaderboardData { LeaderBoardType = Board.LeaderboardType.Endless, LeaderBoardID = "endless" },
			new Board.LeaderboardData { LeaderBoardType = Board.LeaderboardType.Level3, LeaderBoardID = "level3" },
		};
		Fill(board);
		return board;
	}

	// Closes and opens the panel after a run (an endless run of the given distance, when given).
	public static void Reopen(Component panel, float distance = -1f)
	{
		// A negative distance leaves EndlessManager's private static totalDistance unchanged.
		// Deactivating and then activating reruns the panel's OnEnable, and 12 frames give its
		// work time to finish.
		if (distance >= 0f) typeof(EndlessManager).GetField("totalDistance", Static).SetValue(null, distance);
		panel.gameObject.SetActive(false);
		panel.gameObject.SetActive(true);
		EngineLoop.RunFrames(12, 1f / 60f);
	}
}

public class ServiceTests : EngineTest
{
	[Fact]
	public void LeaderboardKeepsTheLocalBestAndPostsItOnceSignedIn()
	{
		LocalScoreStore.AddScore("endless", "rival", 500);
		LocalScoreStore.AddScore("endless", "friend", 100, true);
		Board board = ServiceScenes.Leaderboard(Board.PublishType.Endless);
		// While signed out, runs of 120 and then 80 keep the local best at 120.
		ServiceScenes.Reopen(board, 120f);
		Assert.True(board.NotLoggedInState.activeSelf);
		Assert.False(board.LoggedInState.activeSelf);
		ServiceScenes.Reopen(board, 80f);
		Assert.Equal(120, PlayerPrefs.GetInt("EndlessDistance"));

		board.LogIn();
		Run(0.2f);
		Assert.True(board.LoggedInState.activeSelf);
		Assert.False(board.NotLoggedInState.activeSelf);
		ServiceScenes.Reopen(board);
		// 120 posted: behind the rival, ahead of the friend.
		Assert.Equal("2", board.WorldRank.text);
		Assert.Equal("1", board.SocialRank.text);
		board.ShowLeaderboard();
		Assert.Equal(1, LocalScoreStore.LeaderboardUIShown);

		// Offline the loads fail and carry no player score: the ranks stay dashes.
		LocalScoreStore.Offline = true;
		ServiceScenes.Reopen(board);
		Assert.Equal("-", board.WorldRank.text);
		Assert.Equal("-", board.SocialRank.text);
		NoScriptErrors();
	}

	[Fact]
	public void LevelTimesKeepTheFastestAndAFailedSignInStaysSignedOut()
	{
		// On level3 a lower time wins, so the rival's 32000 is slower than the 30000 stored for a
		// 30 s run.
		LocalScoreStore.LowerIsBetter.Add("level3");
		LocalScoreStore.AddScore("level3", "rival", 32000);
		StageSelection.currentLevel = 2;
		float time = 30f;
		EventManager.GenericReturn<float> finalTime = () => time;
		// The board asks for the run time through this event. The finally block removes the
		// handler so it does not stay on the static event.
		EventManager.OnRequestFinalTime += finalTime;
		try
		{
			Board board = ServiceScenes.Leaderboard(Board.PublishType.LevelTime);
			ServiceScenes.Reopen(board);
			LocalScoreStore.SignInFails = true;
			board.LogIn();
			Run(0.2f);
			Assert.True(board.NotLoggedInState.activeSelf);
			// The slower 35 s run leaves LevelTime2 (named after currentLevel 2) at 30000.
			time = 35f;
			ServiceScenes.Reopen(board);
			Assert.Equal(30000f, PlayerPrefs.GetFloat("LevelTime2"));

			LocalScoreStore.SignInFails = false;
			board.LogIn();
			Run(0.2f);
			Assert.Equal("-", board.WorldRank.text);
			// With no time on the board the stored 30 s goes up with the run's 35 s, and ranks ahead of the rival.
			ServiceScenes.Reopen(board);
			Assert.Equal("1", board.WorldRank.text);
		}
		finally { EventManager.OnRequestFinalTime -= finalTime; }
		NoScriptErrors();
	}

	[Fact]
	public void DeclinedPurchaseGivesNothingAndAnApprovedOneGivesTheCash()
	{
		PlayerPrefs.SetInt("Cash", 100);
		PurchasingScript shop = ServiceScenes.Shop();
		Run(0.1f);
		// Without an approval the purchase is declined and nothing changes. The approved purchase
		// adds 200 and also turns ads off.
		shop.BuyCashProduct3();
		Run(0.1f);
		Assert.Equal(100, PlayerManager.Player_Cash);
		Assert.Equal(0, PlayerPrefs.GetInt("isAdsoff"));

		StandardPurchasingModule.ApproveNextPurchaseForTest();
		shop.BuyCashProduct3();
		Run(0.1f);
		Assert.Equal(300, PlayerManager.Player_Cash);
		Assert.Equal(1, PlayerPrefs.GetInt("isAdsoff"));
		NoScriptErrors();
	}

	[Fact]
	public void ApprovedBoatUnlockAllAndNoAdsPurchasesUnlockWhatTheyName()
	{
		PurchasingScript shop = ServiceScenes.Shop();
		Run(0.1f);
		int boats = 0;
		// The boat callback runs once, and only for the approved purchase.
		shop.BuyIAPBoat("JetSki", () => boats++);
		Run(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("JetSki"));
		StandardPurchasingModule.ApproveNextPurchaseForTest();
		shop.BuyIAPBoat("JetSki", () => boats++);
		Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("JetSki"));
		Assert.Equal(1, boats);

		StandardPurchasingModule.ApproveNextPurchaseForTest();
		shop.BuyMyProduct2();
		Run(0.1f);
		foreach (string item in new[] { "RedTube2", "BlueTube", "SlimeBoat", "SurfBoard", "Track1", "Track7" })
			Assert.Equal(1, PlayerPrefs.GetInt(item));

		PlayerPrefs.DeleteKey("isAdsoff");
		StandardPurchasingModule.ApproveNextPurchaseForTest();
		// The no-ads product sets isAdsoff and grants no cash, leaving the starting 40.
		shop.BuyMyProduct1();
		Run(0.1f);
		Assert.Equal(1, PlayerPrefs.GetInt("isAdsoff"));
		Assert.Equal(40, PlayerManager.Player_Cash);

		// A first start: no cash saved yet, so the grant adds to the starting 40.
		PlayerPrefs.DeleteKey("Cash");
		StandardPurchasingModule.ApproveNextPurchaseForTest();
		shop.BuySpecialOffer1();
		Run(0.1f);
		Assert.Equal(240, PlayerManager.Player_Cash);
		NoScriptErrors();
	}

	[Fact]
	public void RewardVideoMutesWhileItPlaysAndCallsBackSuccess()
	{
		ServiceScenes.Ads();
		Run(0.1f);
		bool started = false, done = false, failed = false;
		VideoAdHandler.ShowRewardVideo(() => done = true, () => failed = true, () => started = true);
		// One frame in, the video has started and the game is muted. The next 0.1 s finishes it,
		// calls only the success callback and restores full volume.
		EngineLoop.RunFrame(Frame);
		Assert.True(started);
		Assert.False(done);
		Assert.Equal(0f, AudioListener.volume);
		Run(0.1f);
		Assert.True(done);
		Assert.False(failed);
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(VideoAdHandler.VideoAdavailable());
		// Its listeners are gone, the failure one too.
		Assert.Null(HeyzapHandler.Instance.OnRewardedVideoAdShowFailed);
		NoScriptErrors();
	}

	[Fact]
	public void InterstitialShowsAfterALoadAndHidesTheOverlay()
	{
		ServiceScenes.Ads();
		Run(0.1f);
		Assert.True(AdsHandler.Instance.admobadspreloaded);
		int completed = 0;
		EventManager.Event done = () => completed++;
		EventManager.OnLoadingComplete += done;
		try
		{
			// The coroutine shows the overlay at once. After its 1 s wait, the overlay hides,
			// OnLoadingComplete fires once and an interstitial is preloaded again.
			LoadingScreen.Instance.StartCoroutine(LoadingScreen.Instance.ShowAdWithLoadingComplete(1f));
			Assert.True(ServiceScenes.Overlay().activeSelf);
			Run(1.2f);
			Assert.False(ServiceScenes.Overlay().activeSelf);
			Assert.Equal(1, completed);
			Assert.True(AdsHandler.Instance.admobadspreloaded);
		}
		finally { EventManager.OnLoadingComplete -= done; }
		NoScriptErrors();
	}

	[Fact]
	public void WithoutAdmobHeyzapShowsTheInterstitialAdsBoughtOffShowNoneAndALostVideoFails()
	{
		ServiceScenes.Ads("");
		LoadingScreen.Instance.ShowLoadingScreen();
		Run(0.1f);
		// No AdMob interstitial is preloaded, so the ShowAd below goes to Heyzap's interstitial.
		Assert.False(AdsHandler.Instance.admobadspreloaded);
		Assert.False(ServiceScenes.Overlay().activeSelf);
		int shown = 0;
		HeyzapHandler.Instance.OnInterstitialAdShow += tag => shown++;

		LoadingScreen.Instance.ShowLoadingScreen();
		LoadingScreen.Instance.ShowAd();
		Run(0.1f);
		Assert.Equal(1, shown);
		Assert.False(ServiceScenes.Overlay().activeSelf);

		// With ads bought off, ShowAd hides the overlay at once and no interstitial shows.
		PlayerPrefs.SetInt("isAdsoff", 1);
		LoadingScreen.Instance.ShowLoadingScreen();
		LoadingScreen.Instance.ShowAd();
		Assert.False(ServiceScenes.Overlay().activeSelf);
		Run(0.1f);
		Assert.Equal(1, shown);

		// A load that fails with the overlay hidden leaves it hidden.
		AdmobVGScript.Instance.InitIntersetialAd();
		Run(0.1f);
		Assert.False(ServiceScenes.Overlay().activeSelf);

		// With Heyzap off, the video fails, only the failure callback runs and the result listener
		// is removed.
		HeyzapAds.AdsOff = true;
		bool done = false, failed = false;
		VideoAdHandler.ShowRewardVideo(() => done = true, () => failed = true);
		Run(0.1f);
		Assert.True(failed);
		Assert.False(done);
		Assert.Null(HeyzapHandler.Instance.OnRewardedVideoAdResultComplete);
		NoScriptErrors();
	}
}
