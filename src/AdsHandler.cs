using UnityEngine;

/// <summary>
/// Starts the ad networks once and shows an interstitial: the preloaded AdMob one, else Heyzap's.
/// </summary>
public class AdsHandler : MonoBehaviour
{
	public static AdsHandler Instance;
	public bool admobadspreloaded;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
		if (Instance != this)
			return;
		HeyzapHandler.Instance.OnInterstitialAdHide += HideLoading;
		HeyzapHandler.Instance.OnInterstitialAdShowFailed += HideLoading;
		HeyzapHandler.Instance.Init();
		HeyzapHandler.Instance.PreloadInterstitialAd();
		AdmobVGScript.Instance.InitIntersetialAd();
	}

	public void LoadAd()
	{
		if (admobadspreloaded)
		{
			admobadspreloaded = false;
			AdmobVGScript.Instance.ShowAdmob();
			AdmobVGScript.Instance.InitIntersetialAd();
		}
		else
		{
			HeyzapHandler.Instance.ShowInterstitialAd();
			HeyzapHandler.Instance.PreloadInterstitialAd();
		}
	}

	// As the AdMob callbacks do, a closed or failed Heyzap interstitial hides the loading overlay.
	void HideLoading(string tag)
	{
		GameObject loading = GameObject.Find("Loading");
		if (loading != null)
			loading.SetActive(false);
	}
}
