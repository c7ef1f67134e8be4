/*
 * Wraps the Heyzap SDK behind a single scene instance. Awake keeps the first handler, and Init
 * registers the three display listeners before starting the SDK and applying the test-suite and
 * log settings from the Inspector. The fetch, show and availability methods forward to the SDK,
 * and the tagged overloads reject a null tag. SDK events come back as state strings to the three
 * callbacks, which log them and translate each known state into the matching public Action,
 * passing the ad tag.
 */
using System;
using UnityEngine;

public class HeyzapHandler : MonoBehaviour
{
    public bool PreloadRewardedVideo;

    public enum BannerPosition
    {
        Top,
        Bottom
    }

    [SerializeField]
    private bool _showMediationTestSuite;

    [SerializeField]
    private bool _showInternalDebugLogs;

    [SerializeField]
    private bool _showThirdPartyDebugLogs;

    private const string PublisherID = "YOUR_HEYZAP_PUBLISHER_ID";

    /// <summary>
    /// Holds the first handler that ran Awake; later copies destroy themselves there.
    /// </summary>
    private static HeyzapHandler _instance;

    public static HeyzapHandler Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// Subscribers receive the ad tag, and each action is invoked from its callback below only when
    /// it is non-null.
    /// </summary>
    public Action<string> OnInterstitialAdAvailable;
    public Action<string> OnInterstitialAdShow;
    public Action<string> OnInterstitialAdHide;
    public Action<string> OnInterstitialAdShowFailed;
    public Action<string> OnInterstitialAdFetchFailed;
    public Action<string> OnInterstitialAdAudioStarted;
    public Action<string> OnInterstitialAdAudioFinished;

    public Action<string> OnBannerAdLoaded;
    public Action<string> OnBannerAdError;
    public Action<string> OnBannerAdLeaveApplication;

    public Action<string> OnRewardedVideoAdAvailable;
    public Action<string> OnRewardedVideoAdShow;
    public Action<string> OnRewardedVideoAdHide;
    public Action<string> OnRewardedVideoAdShowFailed;
    public Action<string> OnRewardedVideoAdFetchFailed;
    public Action<string> OnRewardedVideoAdAudioStarted;
    public Action<string> OnRewardedVideoAdAudioFinished;
    public Action<string> OnRewardedVideoAdResultComplete;
    public Action<string> OnRewardedVideoAdResultIncomplete;

    /// <summary>
    /// Fetches a rewarded video on Unity Start when the Inspector flag is set, independently of
    /// whether Init has been called.
    /// </summary>
    public void Start()
    {
        if (PreloadRewardedVideo)
        {
            PreloadRewardedVideoAd();
        }
    }

    /// <summary>
    /// Starts the SDK with the publisher ID, then applies the mediation test suite and both debug
    /// log settings from the serialized fields.
    /// </summary>
    public void Init()
    {
        // We need to set the delegates before calling start.
        Heyzap.HZInterstitialAd.SetDisplayListener(InterstitialAdCallback);
        Heyzap.HZIncentivizedAd.SetDisplayListener(RewardedVideoAdCallback);
        Heyzap.HZBannerAd.SetDisplayListener(BannerAdCallback);

        Heyzap.HeyzapAds.Start(PublisherID, 0);

        if (_showMediationTestSuite)
        {
            Heyzap.HeyzapAds.ShowMediationTestSuite();
        }

        InternalDebugLogs(_showInternalDebugLogs);
        ThirdPartyDebugLogs(_showThirdPartyDebugLogs);
    }

    public void InternalDebugLogs(bool isEnabled)
    {
        if (isEnabled)
            Heyzap.HeyzapAds.ShowDebugLogs();
        else
            Heyzap.HeyzapAds.HideDebugLogs();
    }

    public void ThirdPartyDebugLogs(bool isEnabled)
    {
        if (isEnabled)
            Heyzap.HeyzapAds.ShowThirdPartyDebugLogs();
        else
            Heyzap.HeyzapAds.HideThirdPartyDebugLogs();
    }

    /// <summary>
    /// True pauses the SDK's expensive work and false resumes it.
    /// </summary>
    public void ExpensiveWork(bool isPaused)
    {
        if (isPaused)
            Heyzap.HeyzapAds.PauseExpensiveWork();
        else
            Heyzap.HeyzapAds.ResumeExpensiveWork();
    }

    #region InterstitialAd

    public void PreloadInterstitialAd()
    {
        Heyzap.HZInterstitialAd.Fetch();
    }

    public void PreloadInterstitialAd(string tag)
    {
        Heyzap.HZInterstitialAd.Fetch(tag);
    }

    public void ShowInterstitialAd()
    {
        Heyzap.HZInterstitialAd.Show();
    }

    public void ShowInterstitialAd(string tag)
    {
        if (tag == null)
            throw new ArgumentNullException("tag");

        // The tag reaches the SDK inside an HZIncentivizedShowOptions object.
        Heyzap.HZIncentivizedShowOptions options = new Heyzap.HZIncentivizedShowOptions();
        options.Tag = tag;
        Heyzap.HZInterstitialAd.ShowWithOptions(options);
    }

    public bool IsInterstitialAvailable()
    {
        return Heyzap.HZInterstitialAd.IsAvailable();
    }

    public bool IsInterstitialAvailable(string tag)
    {
        if (tag == null)
            throw new ArgumentNullException("tag");

        return Heyzap.HZInterstitialAd.IsAvailable(tag);
    }

    #endregion

    #region BannerAd

    /// <summary>
    /// Any position other than Bottom maps to the string "top", and a null tag leaves the options'
    /// Tag untouched.
    /// </summary>
    public void ShowBannerAd(BannerPosition position, string tag = null)
    {
        Heyzap.HZBannerShowOptions showOptions = new Heyzap.HZBannerShowOptions();
        showOptions.Position = (position == BannerPosition.Bottom) ? "bottom" : "top";

        if (tag != null)
        {
            showOptions.Tag = tag;
        }

        Heyzap.HZBannerAd.ShowWithOptions(showOptions);
    }

    public void HideBannerAd()
    {
        Heyzap.HZBannerAd.Hide();
    }

    public void DestroyBannerAd()
    {
        Heyzap.HZBannerAd.Destroy();
    }

    #endregion

    #region RewardedVideoAd

    public void PreloadRewardedVideoAd()
    {
        Heyzap.HZIncentivizedAd.Fetch();
    }

    public void PreloadRewardedVideoAd(string tag)
    {
        Heyzap.HZIncentivizedAd.Fetch(tag);
    }

    /// <summary>
    /// Does nothing when no rewarded video is loaded; this method raises no callback in that case.
    /// </summary>
    public void ShowRewardedVideoAds()
    {
        if (Heyzap.HZIncentivizedAd.IsAvailable())
        {
            Heyzap.HZIncentivizedAd.Show();
        }
    }

    /// <summary>
    /// The options are built before the availability check for this tag, so an unavailable tag
    /// returns without showing anything.
    /// </summary>
    public void ShowRewardedVideoAds(string tag)
    {
        if (tag == null)
            throw new ArgumentNullException("tag");

        Heyzap.HZIncentivizedShowOptions options = new Heyzap.HZIncentivizedShowOptions();
        options.Tag = tag;

        if (Heyzap.HZIncentivizedAd.IsAvailable(tag))
        {
            Heyzap.HZIncentivizedAd.ShowWithOptions(options);
        }
    }

    public bool IsRewardedVideoAvailable()
    {
        return Heyzap.HZIncentivizedAd.IsAvailable();
    }

    public bool IsRewardedVideoAvailable(string tag)
    {
        if (tag == null)
            throw new ArgumentNullException("tag");

        return Heyzap.HZIncentivizedAd.IsAvailable(tag);
    }

    #endregion

    #region Unity lifecycle

    private void Awake()
    {
        // A second handler destroys its whole GameObject and returns, so _instance stays on the
        // first and anything else on that GameObject goes with it.
        if (HeyzapHandler.Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }

        HeyzapHandler._instance = this;
    }

    #endregion

    #region Callback handling

    /// <summary>
    /// Each state string is compared separately, and an action fires only when something has
    /// subscribed. Unmatched states are only logged, and a null adState would throw on Equals.
    /// </summary>
    private void BannerAdCallback(string adState, string adTag)
    {
        Debug.Log("BannerAdCallback AdState : " + adState + " - AdTag : " + adTag);

        if (adState.Equals("banner-loaded") && OnBannerAdLoaded != null)
        {
            OnBannerAdLoaded(adTag);
        }

        if (adState.Equals("banner-fetch_failed") && OnBannerAdError != null)
        {
            OnBannerAdError(adTag);
        }

        if (adState.Equals("leave_application") && OnBannerAdLeaveApplication != null)
        {
            OnBannerAdLeaveApplication(adTag);
        }
    }

    /// <summary>
    /// The state string selects one of seven interstitial actions in the same way as the banner
    /// callback.
    /// </summary>
    private void InterstitialAdCallback(string adState, string adTag)
    {
        Debug.Log("InterstitialAdCallback AdState : " + adState + " - AdTag : " + adTag);

        if (adState.Equals("show") && OnInterstitialAdShow != null)
        {
            OnInterstitialAdShow(adTag);
        }

        if (adState.Equals("available") && OnInterstitialAdAvailable != null)
        {
            OnInterstitialAdAvailable(adTag);
        }

        if (adState.Equals("hide") && OnInterstitialAdHide != null)
        {
            OnInterstitialAdHide(adTag);
        }

        if (adState.Equals("failed") && OnInterstitialAdShowFailed != null)
        {
            OnInterstitialAdShowFailed(adTag);
        }

        if (adState.Equals("fetch_failed") && OnInterstitialAdFetchFailed != null)
        {
            OnInterstitialAdFetchFailed(adTag);
        }

        if (adState.Equals("audio_starting") && OnInterstitialAdAudioStarted != null)
        {
            OnInterstitialAdAudioStarted(adTag);
        }

        if (adState.Equals("audio_finished") && OnInterstitialAdAudioFinished != null)
        {
            OnInterstitialAdAudioFinished(adTag);
        }
    }

    /// <summary>
    /// Adds the two incentivized result states to the seven shared with interstitials, so nine
    /// states map to actions.
    /// </summary>
    private void RewardedVideoAdCallback(string adState, string adTag)
    {
        Debug.Log("RewardedVideoAdCallback AdState : " + adState + " - AdTag : " + adTag);

        if (adState.Equals("show") && OnRewardedVideoAdShow != null)
        {
            OnRewardedVideoAdShow(adTag);
        }

        if (adState.Equals("available") && OnRewardedVideoAdAvailable != null)
        {
            OnRewardedVideoAdAvailable(adTag);
        }

        if (adState.Equals("hide") && OnRewardedVideoAdHide != null)
        {
            OnRewardedVideoAdHide(adTag);
        }

        if (adState.Equals("failed") && OnRewardedVideoAdShowFailed != null)
        {
            OnRewardedVideoAdShowFailed(adTag);
        }

        if (adState.Equals("fetch_failed") && OnRewardedVideoAdFetchFailed != null)
        {
            OnRewardedVideoAdFetchFailed(adTag);
        }

        if (adState.Equals("audio_starting") && OnRewardedVideoAdAudioStarted != null)
        {
            OnRewardedVideoAdAudioStarted(adTag);
        }

        if (adState.Equals("audio_finished") && OnRewardedVideoAdAudioFinished != null)
        {
            OnRewardedVideoAdAudioFinished(adTag);
        }

        if (adState.Equals("incentivized_result_complete") && OnRewardedVideoAdResultComplete != null)
        {
            OnRewardedVideoAdResultComplete(adTag);
        }

        if (adState.Equals("incentivized_result_incomplete") && OnRewardedVideoAdResultIncomplete != null)
        {
            OnRewardedVideoAdResultIncomplete(adTag);
        }
    }
    #endregion
}
