/*
 * Keeps one persistent component that loads, shows and tracks an AdMob interstitial across scene
 * loads. InitIntersetialAd creates the ad from the static unit id that _VGAdsIdScript copies in
 * its Awake, so that Awake must run first. It then requests an ad and attaches the event handlers.
 * The loaded handler sets AdsHandler.Instance.admobadspreloaded, the shared ready flag, and the
 * failure handler clears it. ShowAdmob relies on InitIntersetialAd having run earlier, since
 * interstitial is only assigned there.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class AdmobVGScript : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake; later copies destroy themselves, so Instance returns that
    /// first one, or null before any Awake has run.
    /// </summary>
    private static AdmobVGScript _instance;
    public static AdmobVGScript Instance
    {

        get
        {

            return _instance;
        }

    }

    InterstitialAd interstitial;

    // Use this for initialization
    void Awake()
    {

        if (_instance == null)
        {
            // Keeps the first instance alive across scene loads so the ad object and its handlers
            // persist.
            DontDestroyOnLoad(this.gameObject);
            _instance = this;
        }
        else if (_instance != this)
        {
            // A later copy, such as one from reloading the scene that holds this object, removes
            // its whole GameObject.
            Destroy(this.gameObject);
        }    
    }

    void Start () {

    }

    public void InitIntersetialAd()
    {

        // Each call replaces the previous ad object, and the handlers below are attached to the
        // new one only.
        interstitial = new InterstitialAd(_VGAdsIdScript._AdmobAndroidIntersetialID);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        interstitial.OnAdClosed += _interstitial_OnAdClosed;
        interstitial.OnAdFailedToLoad += _interstitial_OnAdFailedToLoad;
        interstitial.OnAdLeavingApplication += _interstitial_OnAdLeavingApplication;
        interstitial.OnAdLoaded += _interstitial_OnAdLoaded;
        interstitial.OnAdOpening += _interstitial_OnAdOpening;

        // Covers an ad already reported loaded at this point; otherwise _interstitial_OnAdLoaded
        // sets the flag later.
        if (interstitial.IsLoaded())
        {

            AdsHandler.Instance.admobadspreloaded = true;
        }

    }

    public void ShowAdmob()
    {


        interstitial.Show();
     
    }

    void _interstitial_OnAdOpening(object sender, EventArgs e)
    {

        Debug.Log(GetType().ToString() + "- OnAdOpening() was fired ");
    }

    void _interstitial_OnAdLoaded(object sender, EventArgs e)
    {
        Debug.Log(GetType().ToString() + "- OnAdLoaded() was fired ");
        AdsHandler.Instance.admobadspreloaded = true;

    }

    void _interstitial_OnAdLeavingApplication(object sender, EventArgs e)
    {
        Debug.Log(GetType().ToString() + "- OnAdLeavingApplication() was fired ");
    }

    void _interstitial_OnAdClosed(object sender, EventArgs e)
    {

        Debug.Log(GetType().ToString() + "- OnCloseAd() was fired ");
      
        // Hides the loading overlay once the ad is dismissed; Find misses it when already hidden.
        GameObject loading = GameObject.Find("Loading");
        if (loading)
            loading.SetActive(false);
    }

    /// <summary>
    /// Clears the ready flag and hides the loading overlay, if shown, when loading fails.
    /// </summary>
    void _interstitial_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
        Debug.Log(GetType().ToString() + "- OnAdFailedToLoad() was fired ");
       
        AdsHandler.Instance.admobadspreloaded = false;
        GameObject loading = GameObject.Find("Loading");
        if (loading)
            loading.SetActive(false);
    }
}
