// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): an interstitial that loads on a later frame and, shown, closes on a later frame.
using System;
using ServiceStandIns;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		readonly string adUnitId;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			ServiceRunner.Later(() =>
			{
				if (string.IsNullOrEmpty(adUnitId))
				{
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "Invalid request: no ad unit id" });
					return;
				}
				loaded = true;
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			});
		}

		public bool IsLoaded()
		{
			return loaded;
		}

		// A loaded ad opens now and is closed by the player on a later frame; it is used up.
		public void Show()
		{
			if (!IsLoaded())
				return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			ServiceRunner.Later(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}
	}
}
