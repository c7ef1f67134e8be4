/*
 * Builds a spin wheel and drives it through its button, checking the spin counter, the badge, the
 * prize popup and the payouts. Wheel builds a time keeper and a wheel whose item weights come from
 * its arguments. It then runs a frame so the counts show. Popup reads the prize text. The tests
 * cover paid prizes of each kind, running out of spins, and getting spins back from a video and
 * from a new day. One test runs many spins to check the weighted pick.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel.SpinTheWheel;
using WelbeVel.TimeTools;
using Xunit;
using static SceneBuilder;

public class SpinWheelTests : EngineTest
{
	// The wheel's scene: the time keeper (on the local clock, no server set), the wheel with one
	// item per weight (a 50-cash prize first, then plain prizes), and its badge. Each spin takes 0.1 s.
	static DailySpin Wheel(out SpinWheelNotification badge, params uint[] chances)
	{
		Obj("Time").AddComponent<TimeKeeper>();
		GameObject root = Obj("Spin Wheel");
		// DailySpin is added while this object is inactive, so it wakes only after its duration,
		// spin total, items and badge are set.
		root.SetActive(false);
		DailySpin spin = root.AddComponent<DailySpin>();
		spin.duration = 0.1f;
		spin.totalSpins = 2;
		Fill(spin);
		Fill(spin.TextShakeEffect);
		spin.WheelItems = new WheelItemBase[chances.Length];
		for (int i = 0; i < chances.Length; i++)
		{
			GameObject item = Obj("Item" + i, spin.Wheel.transform);
			WheelItemBase w = i == 0 ? item.AddComponent<HardCurrencyWheelItem>() : (WheelItemBase)item.AddComponent<SoftCurrencyWheelItem>();
			w.ChancesOfWinning = chances[i];
			Set(w, "singleItemName", "Prize" + i);
			Fill(w);
			spin.WheelItems[i] = w;
		}
		badge = Make<SpinWheelNotification>("Badge", root.transform);
		badge.SpinTheWheelObject = spin;
		badge.HideIfZero = true;
		Fill(badge);
		root.SetActive(true);
		EngineLoop.RunFrame(Frame);
		return spin;
	}

	static string Popup(DailySpin spin)
	{
		return spin.TextShakeEffect.TextObjects[0].text;
	}

	[Fact]
	public void DailyFreeSpinTurnsTheWheelToThePrizeAndPaysIt()
	{
		// Only item 0 has any weight, so every spin lands on it.
		DailySpin spin = Wheel(out SpinWheelNotification badge, 1, 0, 0, 0);
		// The first start's spin and today's free one.
		Assert.Equal("2", spin.SpinCounterText.text);
		Assert.Equal("2", badge.NotificationText.text);

		spin.Button.onClick.Invoke();
		Assert.False(spin.Button.interactable);
		Run(0.3f);
		// The 50-cash prize is added to the 40 cash the test starts from.
		Assert.Equal(40 + 50, PlayerManager.Player_Cash);
		// With four items each slice spans 90 degrees, and the wheel is expected to stop inside
		// item 0's slice.
		Assert.InRange(spin.Wheel.transform.eulerAngles.z, 0f, 90f);
		Assert.True(spin.TextShakeEffect.gameObject.activeSelf);
		Assert.Equal("50 Prize0", Popup(spin));
		Assert.Equal("1", spin.SpinCounterText.text);
		Assert.Equal("1", badge.NotificationText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("SpinTheWheel_SpinCount"));
		Assert.True(spin.Button.interactable);
		Run(2.2f);
		// Later the wheel settles at 45 degrees, the middle of item 0's slice.
		Assert.Equal(45f, spin.Wheel.transform.eulerAngles.z, 1);

		// A store-currency prize pays in as well; a free-spin prize shows the spins it gave.
		IAPCurrencyWheelItem store = Obj("Store Prize", spin.Wheel.transform).AddComponent<IAPCurrencyWheelItem>();
		FreeSpinWheelItem free = Obj("Spin Prize", spin.Wheel.transform).AddComponent<FreeSpinWheelItem>();
		free.SpinTheWheelObject = spin;
		spin.WheelItems = new WheelItemBase[] { store, free };
		spin.DebugWheel = true;
		// While DebugWheel is set, the test expects the spin to land on CurrentItem, which here is
		// the store prize.
		spin.CurrentItem = 0;
		int updates = 0;
		EventManager.Event updated = () => updates++;
		EventManager.OnCashUpdated += updated;
		// The handler is removed in finally so that the static event counts nothing into later
		// tests, even when an assert fails.
		try
		{
			spin.Button.onClick.Invoke();
			Run(0.3f);
			Assert.Equal(40 + 50 + 50, PlayerManager.Player_Cash);
			Assert.Equal(1, updates);
		}
		finally { EventManager.OnCashUpdated -= updated; }
		// The two starting spins are spent by now, so one is given back for the free-spin prize.
		spin.SpinCount = 1;
		spin.CurrentItem = 1;
		spin.Button.onClick.Invoke();
		Run(0.3f);
		int given = spin.SpinCount;
		// The popup wording depends on the spins the prize left. Above one it reads "Free Spin
		// Reward", otherwise "Free spins".
		Assert.Equal(given > 1 ? given + " Free Spin Reward" : given + " Free spins", Popup(spin));
		NoScriptErrors();
	}

	[Fact]
	public void SpinsRunOutThenAVideoAndTheNextDayEachBringOne()
	{
		ServiceScenes.Ads();
		DailySpin spin = Wheel(out SpinWheelNotification badge, 1, 1);
		GameObject video = Obj("Video Spin");
		video.SetActive(false);
		video.AddComponent<VideoAdFreeSpinButton>().SpinTheWheelObject = spin;
		video.SetActive(true);
		for (int i = 0; i < 2; i++)
		{
			spin.Button.onClick.Invoke();
			Run(0.3f);
		}
		// Both spins are spent, so the button is off and the badge, set to hide at zero, is hidden
		// with red text.
		Assert.Equal("0", spin.SpinCounterText.text);
		Assert.False(spin.Button.interactable);
		Assert.False(badge.NotificationObject.activeSelf);
		Assert.Equal(Color.red, badge.NotificationText.color);

		// After 0.2 s the video button gives back one spin.
		video.GetComponent<Button>().onClick.Invoke();
		Run(0.2f);
		Assert.Equal("1", spin.SpinCounterText.text);
		Assert.True(spin.Button.interactable);
		Assert.True(badge.NotificationObject.activeSelf);

		// Paused a whole day; the wheel's poll finds the free spin once the game runs again.
		DateTime day = TimeEvents.CurrentUTCTime;
		Time.timeScale = 0f;
		// One paused frame of 86400 s moves the clock on a day, yet no spin is added while time is
		// stopped.
		EngineLoop.RunFrame(86400f);
		Time.timeScale = 1f;
		Assert.Equal(1, (TimeEvents.CurrentUTCTime - day).Days);
		Assert.Equal("1", spin.SpinCounterText.text);
		// Within 101 one-second frames the poll adds the new day's spin, and 200 more frames add
		// no second one.
		EngineLoop.RunFrames(101, 1f);
		Assert.Equal("2", spin.SpinCounterText.text);
		Assert.Equal("2", badge.NotificationText.text);
		EngineLoop.RunFrames(200, 1f);
		Assert.Equal("2", spin.SpinCounterText.text);
		NoScriptErrors();
	}

	[Fact]
	public void WeightedPickNeverGivesAZeroWeightAndMakesARepeatLessLikely()
	{
		// This gives enough spins for the 300 below.
		PlayerPrefs.SetInt("SpinTheWheel_SpinCount", 300);
		DailySpin spin = Wheel(out SpinWheelNotification badge, 3, 3, 1, 0);
		int repeats = 0;
		string previous = null;
		var wins = new int[4];
		for (int i = 0; i < 300; i++)
		{
			spin.Button.onClick.Invoke();
			// Each 0.15 s run outlasts the 0.1 s spin.
			Run(0.15f);
			string prize = Popup(spin);
			// The popup ends in the item index, so "50 Prize0" adds to wins[0].
			wins[prize[prize.Length - 1] - '0']++;
			if (prize == previous) repeats++;
			previous = prize;
		}
		Assert.Equal(0, wins[3]);
		Assert.InRange(wins[2], 1, wins[0]);
		// Only item 0 pays cash, 50 per win.
		Assert.Equal(40 + 50 * wins[0], PlayerManager.Player_Cash);
		// A free pick would repeat about 38% of the time; the claimed prize weighs a third next time.
		Assert.InRange(repeats, 20, 85);
		NoScriptErrors();
	}
}
