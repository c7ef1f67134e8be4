/*
 * Keeps one persistent object that tracks the current and highest unlocked stage, and loads a
 * stage as three scenes at once. A load starts from EventManager.OnStageSelected or from a direct
 * call (LoadNextLevel, ReplayLevel, OnEndless, OnTestStageSelected). Each of these clears the
 * operation list, loads Environment in place of the open scenes, adds the stage scene and
 * Essentials on top, and hands the list to a coroutine. The coroutine fills the loading screen
 * from the combined progress, waits a frame and a second, shows an ad, then raises
 * EventManager.LoadingComplete.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StageSelection : MonoBehaviour {
    /// <summary>
    /// Zero-based stage index; scene names and analytics labels use index + 1.
    /// </summary>
    public static int currentLevel;
    /// <summary>
    /// Highest unlocked zero-based index, never raised above MAX_LEVELS, and stored in PlayerPrefs
    /// under "SlideGameplayStage".
    /// </summary>
    private static int unlockedLevel;
    public const int MAX_LEVELS = 9;
    public ScrollRect SelectionScrollRect;
    public static StageSelection Instance;
    private float ScrollPosMultiplier = 0.13819976f;
    /// <summary>
    /// Pending scene loads, shared between the load methods and ProcessSceneLoading, which removes
    /// each one as it finishes.
    /// </summary>
    private List<AsyncOperation> asyncOperators = new List<AsyncOperation>();

    public int UnlockedLevel {
        get { return unlockedLevel; }
    }

    void Awake(){
        if (Instance == null) {
            Instance = this;
            // Keeps this object alive through the Single-mode Environment load that it starts
            // itself.
            DontDestroyOnLoad(gameObject);
        } else {
            // Only the first instance stays, and Instance keeps pointing to it.
            Destroy(gameObject);
        }
        // A saved value of 0 (or no saved value) leaves only the first stage open, because StageUI
        // unlocks indexes up to and including this value.
        unlockedLevel = PlayerPrefs.GetInt("SlideGameplayStage", 0);

        EventManager.OnStageSelected += OnStageSelected;
    }

	/// <summary>
	/// Only ever raises the unlock. For example, with currentLevel 3 and unlocked 3, it saves 4;
	/// with currentLevel 9, Min(10, 9) keeps it at 9.
	/// </summary>
	public static void LevelCompleted() {
		if (currentLevel + 1 > unlockedLevel) {
			unlockedLevel = Mathf.Min(currentLevel + 1, MAX_LEVELS);
			PlayerPrefs.SetInt("SlideGameplayStage", unlockedLevel);
		}
	}

	public void LoadNextLevel() {
		// Capped, so from the last stage (index 9) this reloads index 9.
		currentLevel = Mathf.Min(currentLevel + 1, MAX_LEVELS);
		OnStageSelected(currentLevel);
	}

	public void ReplayLevel(){
		OnStageSelected(currentLevel);
	}

	void OnDestroy() {
		EventManager.OnStageSelected -= OnStageSelected;
	}

    void OnStageSelected(int index) {
		currentLevel = index;

		asyncOperators.Clear();
        // Single mode unloads every open scene first; the Additive loads that follow stack on top
        // of Environment.
        asyncOperators.Add(SceneManager.LoadSceneAsync("Environment", LoadSceneMode.Single));
		// D2 pads to two digits, so index 0 loads "Slide01" and index 8 loads "Slide09".
		asyncOperators.Add(SceneManager.LoadSceneAsync("Slide" + (index + 1).ToString("D2"), LoadSceneMode.Additive));
		asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));

        StartCoroutine(ProcessSceneLoading());

        // Logs to analytics only when a network is reachable and the analytics instance exists.
        if (Application.internetReachability != NetworkReachability.NotReachable){
            if(GoogleAnalyticsV4.instance != null){
                GoogleAnalyticsV4.instance.LogScreen("Slide Race "+(currentLevel+1));
            }
        }
    }

    public void OnTestStageSelected(int index) {
        asyncOperators.Clear();
        asyncOperators.Add(SceneManager.LoadSceneAsync("Environment", LoadSceneMode.Single));
		asyncOperators.Add(SceneManager.LoadSceneAsync("TestSlide" + (index + 1).ToString("D2"), LoadSceneMode.Additive));
		asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));

        StartCoroutine(ProcessSceneLoading());
    }

    public void OnEndless() {
        asyncOperators.Clear();
        asyncOperators.Add(SceneManager.LoadSceneAsync("Environment", LoadSceneMode.Single));
        asyncOperators.Add(SceneManager.LoadSceneAsync("Endless", LoadSceneMode.Additive));
        asyncOperators.Add(SceneManager.LoadSceneAsync("Essentials", LoadSceneMode.Additive));

        StartCoroutine(ProcessSceneLoading());

        if (Application.internetReachability != NetworkReachability.NotReachable){
            if(GoogleAnalyticsV4.instance != null){
                GoogleAnalyticsV4.instance.LogScreen("EndlessMode");
            }
        }
    }

    IEnumerator ProcessSceneLoading() {
        LoadingScreen.Instance.ShowLoadingScreen();
        yield return null;

        // Fixed at the starting count, so each finished operation that has been removed still
        // counts as 1.
        int startCount = asyncOperators.Count;
        // Progress
        while (asyncOperators.Count > 0) {
            float totProgress = 0;
            for (int i = asyncOperators.Count - 1; i >= 0; --i) {
                totProgress += asyncOperators[i].progress;
            }
            // For example, with 3 loads where one is removed and the others are at 0.5 and 0.9:
            // (0.5 + 0.9 + 1) / 3 = 0.8.
            for (int i = asyncOperators.Count; i < startCount; ++i) totProgress++;
            totProgress /= startCount;

            LoadingScreen.Instance.SetFill(totProgress);


            // Clear fishised operations
            for (int i = asyncOperators.Count - 1; i >= 0; --i) {
                // Walking backwards keeps the remaining indexes valid after RemoveAt.
                if (asyncOperators[i].isDone) {
                    asyncOperators.RemoveAt(i);
                }
            }

            yield return null;
        }
        yield return null;// one more frame

        // Make sure the loading screen is up for at least 1 second
        yield return new WaitForSeconds(1f);
        if (LoadingScreen.Instance != null) {
            LoadingScreen.Instance.ShowAd();
        }
        yield return null;

        // Raised only after every load is done and the ad call has been made.
        EventManager.LoadingComplete();
    }
}
