using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One loading overlay kept across scenes. Its overlay object is named "Loading", the name the ad
/// callbacks look for when they hide it.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	public static LoadingScreen Instance;
	[SerializeField] GameObject Loading;
	[SerializeField] Image FillImage;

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

	public void ShowLoadingScreen()
	{
		SetFill(0f);
		Loading.SetActive(true);
	}

	public void HideLoadingScreen()
	{
		Loading.SetActive(false);
	}

	public void SetFill(float amount)
	{
		FillImage.fillAmount = amount;
	}

	/// <summary>
	/// Shows an interstitial unless ads were bought off; the closing ad hides the overlay.
	/// </summary>
	public void ShowAd()
	{
		if (PlayerPrefs.GetInt("isAdsoff", 0) == 0 && AdsHandler.Instance != null)
			AdsHandler.Instance.LoadAd();
		else
			HideLoadingScreen();
	}

	public IEnumerator ShowAdWithLoadingComplete(float delay)
	{
		ShowLoadingScreen();
		yield return new WaitForSeconds(delay);
		ShowAd();
		yield return null;
		EventManager.LoadingComplete();
	}
}
