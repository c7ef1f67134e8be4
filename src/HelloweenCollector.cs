/*
 * Rewards a collected count once it reaches five by adding 50 to the saved Cash value, refreshing
 * the player's cash text and, four seconds later, showing a reward message. Hints sit behind a
 * rewarded video: ShowHint stores the index and starts the ad, and the success callback loads that
 * hint's texture; both callbacks hide the Loading object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HelloweenCollector : MonoBehaviour {
    public int count;
	public GameObject PumkinCanvas;
    private bool done;

    public GameObject[] hints;
    public GameObject picture;
    private GameObject loadingScreen;
    int hintIndex;
    private int maxCount = 5;
    // Use this for initialization
    void Start () {
	    // If the count is already at the threshold on start, the component removes itself so
	    // Update never pays the reward.
	    if(count >= maxCount)
	    {
	        done = true;
	        Destroy(this);
	    }
	}

    public void RewardVideoFail()
    {
        Debug.LogError("The ad was skipped/failed");
        if (!loadingScreen)
        {
            FindLoadingScreen();
        }
        if (loadingScreen)
            loadingScreen.SetActive(false);
        // If you have a reward for the player, DON'T give it to him on this point (only give him a reward if in the success method)
    }

    private void FindLoadingScreen()
    {
        loadingScreen = GameObject.Find("Loading");
    }

    public void RewardVideoSuccess()
    {
        Debug.Log("The ad was successfully shown. Or in the unity editor");

        if (!loadingScreen)
        {
            FindLoadingScreen();
        }
        if (loadingScreen)
            loadingScreen.SetActive(false);

        // With hintIndex 3, the Resources asset named "3" becomes the picture's RawImage texture.
        picture.GetComponentInChildren<RawImage>().texture = Resources.Load(hintIndex.ToString()) as Texture;
    }

    public void ShowHint(int index)
    {
        hintIndex = index;
        LoadingScreen.Instance.ShowLoadingScreen();
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(RewardVideoSuccess, RewardVideoFail, null);
    }

    void Update()
    {
        if(count >= maxCount && !done)
        {
            // Set first so the cash is added only once even though Update runs every frame; for
            // example, Cash 120 becomes 170.
            done = true;
            int cash = PlayerPrefs.GetInt("Cash");
            cash += 50;
            PlayerPrefs.SetInt("Cash", cash);
            GameObject.FindObjectOfType<PlayerManager>().Set_Cash_Text();
            StartCoroutine(ShowRewardMessage());
        }
    }

    IEnumerator ShowRewardMessage()
    {
        yield return new WaitForSeconds(4);
        GameObject.FindObjectOfType<HelloweenCollector>().PumkinCanvas.SetActive(true);
        GameObject.FindObjectOfType<HelloweenCollector>().PumkinCanvas.GetComponentInChildren<Text>().text = "REWARDED: 50 COINS";

    }
}
