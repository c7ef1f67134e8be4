/*
 * Copies the inspector-set interstitial id into a static field in Awake, where AdmobVGScript reads
 * it when creating ads.
 */
using UnityEngine;

public class _VGAdsIdScript : MonoBehaviour
{

	[Header("-------Bundle Id------")]
	public string bundleId;
	[Header("-------Admob------")]
	public string _AdmobIntersitailId;

	public static string _AdmobAndroidIntersetialID;
	public static string _AdmobAndroidBannerID;

	void Awake()
	{

        _AdmobAndroidIntersetialID = _AdmobIntersitailId;
    }
}
