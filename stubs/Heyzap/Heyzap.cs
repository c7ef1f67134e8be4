// Stand-in for the Heyzap ads SDK (Heyzap): ads fetched per tag and shown on later frames, their state strings sent to each ad type's display listener.
using System.Collections.Generic;
using ServiceStandIns;
using UnityEngine;

namespace Heyzap
{
	public delegate void AdDisplayListener(string state, string tag);

	public static class HeyzapAds
	{
		internal const string DefaultTag = "default";

		// Switch a test may set: no network has ads, so fetches report "fetch_failed" and shows "failed".
		public static bool AdsOff;
		public static bool DebugLogs { get; private set; }

		static HeyzapAds()
		{
			EngineLoop.Resetting += () =>
			{
				AdsOff = DebugLogs = false;
			};
		}

		// No networks, test suite or third-party logs stand behind these.
		public static void Start(string publisherId, int flags) { }
		public static void ShowMediationTestSuite() { }
		public static void ShowDebugLogs() { DebugLogs = true; }
		public static void HideDebugLogs() { DebugLogs = false; }
		public static void ShowThirdPartyDebugLogs() { }
		public static void HideThirdPartyDebugLogs() { }
		public static void PauseExpensiveWork() { }
		public static void ResumeExpensiveWork() { }

		internal static void Report(AdDisplayListener listener, string state, string tag)
		{
			if (DebugLogs)
				Debug.Log("Heyzap: " + state + " (" + tag + ")");
			if (listener != null)
				listener(state, tag);
		}
	}

	public class HZShowOptions
	{
		public string Tag = HeyzapAds.DefaultTag;
	}

	public class HZIncentivizedShowOptions : HZShowOptions { }

	public class HZBannerShowOptions : HZShowOptions
	{
		public string Position = "bottom";
	}

	// One full-screen ad type: the tags with a fetched ad ready, and its listener.
	internal class AdSlot
	{
		internal AdDisplayListener listener;
		readonly HashSet<string> ready = new HashSet<string>();
		readonly bool incentivized;

		internal AdSlot(bool incentivized)
		{
			this.incentivized = incentivized;
			EngineLoop.Resetting += () => { listener = null; ready.Clear(); };
		}

		internal void Fetch(string tag)
		{
			ServiceRunner.Later(() =>
			{
				if (HeyzapAds.AdsOff)
				{
					HeyzapAds.Report(listener, "fetch_failed", tag);
					return;
				}
				ready.Add(tag);
				HeyzapAds.Report(listener, "available", tag);
			});
		}

		internal bool IsAvailable(string tag)
		{
			return ready.Contains(tag);
		}

		// Showing uses the fetched ad up; the next show needs a new fetch.
		internal void Show(string tag)
		{
			bool shown = !HeyzapAds.AdsOff && ready.Remove(tag);
			ServiceRunner.Later(() =>
			{
				if (!shown)
				{
					HeyzapAds.Report(listener, "failed", tag);
					return;
				}
				HeyzapAds.Report(listener, "show", tag);
				ServiceRunner.Later(() =>
				{
					if (incentivized)
						HeyzapAds.Report(listener, "incentivized_result_complete", tag);
					HeyzapAds.Report(listener, "hide", tag);
				});
			});
		}
	}

	public static class HZInterstitialAd
	{
		static readonly AdSlot slot = new AdSlot(false);

		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener; }
		public static void Fetch(string tag = HeyzapAds.DefaultTag) { slot.Fetch(tag); }
		public static void Show() { slot.Show(HeyzapAds.DefaultTag); }
		public static void ShowWithOptions(HZShowOptions options) { slot.Show(options.Tag); }
		public static bool IsAvailable(string tag = HeyzapAds.DefaultTag) { return slot.IsAvailable(tag); }
	}

	public static class HZIncentivizedAd
	{
		static readonly AdSlot slot = new AdSlot(true);

		public static void SetDisplayListener(AdDisplayListener listener) { slot.listener = listener; }
		public static void Fetch(string tag = HeyzapAds.DefaultTag) { slot.Fetch(tag); }
		public static void Show() { slot.Show(HeyzapAds.DefaultTag); }
		public static void ShowWithOptions(HZIncentivizedShowOptions options) { slot.Show(options.Tag); }
		public static bool IsAvailable(string tag = HeyzapAds.DefaultTag) { return slot.IsAvailable(tag); }
	}

	public static class HZBannerAd
	{
		static AdDisplayListener listener;

		static HZBannerAd()
		{
			EngineLoop.Resetting += () => { listener = null; };
		}

		public static void SetDisplayListener(AdDisplayListener l) { listener = l; }

		/// <summary>
		/// Position is ignored and no banner is drawn here; in the Heyzap SDK it places the banner
		/// at the top or bottom of the screen.
		/// </summary>
		public static void ShowWithOptions(HZBannerShowOptions options)
		{
			ServiceRunner.Later(() =>
			{
				if (HeyzapAds.AdsOff)
				{
					HeyzapAds.Report(listener, "banner-fetch_failed", options.Tag);
					return;
				}
				HeyzapAds.Report(listener, "banner-loaded", options.Tag);
			});
		}

		/// <summary>
		/// Both are empty here; in the Heyzap SDK they hide and destroy the shown banner.
		/// </summary>
		public static void Hide() { }
		public static void Destroy() { }
	}
}
