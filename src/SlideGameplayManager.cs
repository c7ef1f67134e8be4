using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using WelbeVel.Ads;
using DG.Tweening;

public class SlideGameplayManager : MonoBehaviour
{
    [SerializeField]
    GameObject LevelCompleteUI;
    [SerializeField]
    GameObject EndlessTimeUpUI;
    [SerializeField]
    GameObject Star1;
    [SerializeField]
    GameObject Star2;
    [SerializeField]
    GameObject Star3;
    [SerializeField]
    GameObject EndlessUnlockedPanel;
    public MusicPlayer Music;
    public AudioSource WaterSlideSound;
    public Text CoinResultText;
    public Text CurrentCoinText;
    public Text CurrentObstacleText;
    public Text startCountdownText;
    public Text distanceText;
    public Text finalDistanceText;
    public Text RacePositionText;
    public Text[] CashRewardText;
    public DOTweenAnimation startCountdownAnim;
    public GameObject TimeUpAnimObject;
    float timeUpAnimDuration;
    public static bool LoadedFromWaterPark;
    public static bool OpenSlideSelectionMenu;
    public GameObject[] ReturnToMenuButton;
    public GameObject[] ReturnToWaterParkButton;

    public GameObject PurchaseSuccessfulUI;
    public GameObject StandardHUD;
    public GameObject EndlessHUD;
    public Text PurchaseSuccessText;

    private int playerTrackIndex;
    private int aiTrackIndex;
    private float playerTrackPosition;
    private float aiTrackPosition;


    private const int positionSize = 150;
    private const int positionSuffixSize = 100;
    string firstText = string.Concat("<size=", positionSize, ">1</size><size=", positionSuffixSize, ">st</size>");
    string secondText = string.Concat("<size=", positionSize, ">2</size><size=", positionSuffixSize, ">nd</size>");
    Timer timer;



    #region Properties

    static int SpecialOfferCounter = 0;
    private static int _coinsCollected;
    public static int CoinsCollected
    {
        get { return _coinsCollected; }
        set { _coinsCollected = value; EventManager.UpdateHudCounters(); }
    }

    private static int _obstaclesHit;
    public static int ObstaclesHit
    {
        get { return _obstaclesHit; }
        set { _obstaclesHit = value; EventManager.UpdateHudCounters(); }
    }
    #endregion

    #region player data
    private int unlockedLevel;
    int cashReward;
    public int Player_Cash
    {
        get { return PlayerPrefs.GetInt("Cash", 40); }
        set
        {
            PlayerPrefs.SetInt("Cash", value);
        }
    }
    #endregion

    public GameObject SpecialOfferPanel;
    public GameObject WinPanel;
    public GameObject LosePanel;
    public GameObject RewardButton;
    public GameObject RewardButton10;
    public GameObject RewardButtonFreeContinue;
    bool gamePaused;
    public GameObject PauseMenuUI;
    const int BASE_CASH_REWARD = 10;
    const float DISTANCE_TO_CASH = 0.02f;

    #region unity events

    static int EndlessOfferCounter = 0;
    private void Awake()
    {
        //subscribe to events
        EventManager.OnLevelComplete += EventManager_OnLevelComplete;
        EventManager.OnWaterSlidePitch += EventManager_OnWaterSlidePitch;
        EventManager.OnTrackEnd += EventManager_OnTrackEnd;
        EventManager.OnUpdateHudCounters += SetHudCounters;
        EventManager.OnSpecialSlidesPurchaseSuccess += EventManager_OnSpecialSlidesPurchaseSuccess;
        EventManager.OnUpdateDistanceText += EventManager_OnUpdateDistanceText;
        EventManager.OnEndlessStopped += EventManager_OnEndlessStopped;
        EventManager.OnLoadingComplete += EventManager_OnLoadingComplete;
        EventManager.OnUpdatePlayerRacePos += EventManager_OnUpdatePlayerRacePos;
        EventManager.OnUpdateAIRacePos += EventManager_OnUpdateAIRacePos;

        StandardHUD.SetActive(!EndlessManager.IsEndless);
        EndlessHUD.SetActive(EndlessManager.IsEndless);

        //store components
        timer = GetComponent<Timer>();

        //figure out which 'return to...' buttons to show
        for (int i = 0; i < ReturnToMenuButton.Length; i++)
        {
            ReturnToMenuButton[i].SetActive(!LoadedFromWaterPark);
        }

        for (int i = 0; i < ReturnToWaterParkButton.Length; i++)
        {
            ReturnToWaterParkButton[i].SetActive(LoadedFromWaterPark);
        }

        //clear any UI
        distanceText.text = string.Empty;
        cashReward = 0;

        //clear race positions
        playerTrackIndex = 0;
        aiTrackIndex = 0;
        playerTrackPosition = 0;
        aiTrackPosition = 0;

        RacePositionText.text = secondText;

        OpenSlideSelectionMenu = false;

        unlockedLevel = StageSelection.Instance.UnlockedLevel;
    }

    private void OnDestroy()
    {
        EventManager.OnLevelComplete -= EventManager_OnLevelComplete;
        EventManager.OnWaterSlidePitch -= EventManager_OnWaterSlidePitch;
        EventManager.OnTrackEnd -= EventManager_OnTrackEnd;
        EventManager.OnUpdateHudCounters -= SetHudCounters;
        EventManager.OnSpecialSlidesPurchaseSuccess -= EventManager_OnSpecialSlidesPurchaseSuccess;
        EventManager.OnUpdateDistanceText -= EventManager_OnUpdateDistanceText;
        EventManager.OnEndlessStopped -= EventManager_OnEndlessStopped;
        EventManager.OnLoadingComplete -= EventManager_OnLoadingComplete;
        EventManager.OnUpdatePlayerRacePos -= EventManager_OnUpdatePlayerRacePos;
        EventManager.OnUpdateAIRacePos -= EventManager_OnUpdateAIRacePos;
    }
    #endregion


    #region Event Handling

    void EventManager_OnLoadingComplete()
    {
        Music.PlayMusic();
        WaterSlideSound.Play();
        CoinsCollected = 0;
        ObstaclesHit = 0;
        SetHudCounters();
        StartCoroutine(StartCountdown());
    }

    IEnumerator StartCountdown()
    {
        EventManager.PauseSlide(true);

        yield return new WaitForSeconds(2f);

        startCountdownText.text = "3";
        startCountdownAnim.DORewind();
        startCountdownAnim.DOPlayForward();
        yield return new WaitForSeconds(1f);
        startCountdownText.text = "2";
        startCountdownAnim.DORewind();
        startCountdownAnim.DOPlayForward();
        yield return new WaitForSeconds(1f);
        startCountdownText.text = "1";
        startCountdownAnim.DORewind();
        startCountdownAnim.DOPlayForward();
        yield return new WaitForSeconds(1f);
        startCountdownText.text = "GO!";
        startCountdownAnim.DORewind();
        startCountdownAnim.DOPlayForward();

        EventManager.PauseSlide(false);
        EventManager.StartSlide();
        timer.StartTimer();
    }

    void EventManager_OnLevelComplete()
    {
        SpecialOfferCounter++;
#if UNITY_STORE || UNITY_ANDROID || UNITY_IPHONE
        if (SpecialOfferCounter != 1)//not the first level load
        {
            if ((SpecialOfferCounter - 1) == 3 || (SpecialOfferCounter - 1) % 8 == 0)
            {
                //show new slide special offer
                if (PlayerPrefs.GetInt("SurfBoard") != 1)
                    SpecialOfferPanel.SetActive(true);
            }
        }
#endif

        var _Stage = Database.Instance.GetStage(StageSelection.currentLevel);

        CoinResultText.text = "Coins collected: " + CoinsCollected.ToString() + "/" + _Stage.totalCoins;

        cashReward = (int)((float)_Stage.cashReward * CoinsCollected / _Stage.totalCoins);
        Player_Cash += cashReward;

        bool playerWon = (playerPosition == 1);

        WinPanel.SetActive(playerWon);
        LosePanel.SetActive(!playerWon);


        if (playerWon)
        {
            int starsForLevel = 0;
            if (timer.GetTime() < _Stage.starTime)
                starsForLevel += 1;
            if (CoinsCollected > _Stage.totalCoins * 0.8f)
                starsForLevel += 1;
            if (ObstaclesHit == 0)
                starsForLevel += 1;

            Star1.SetActive(starsForLevel >= 1);
            Star2.SetActive(starsForLevel >= 2);
            Star3.SetActive(starsForLevel == 3);

            PlayerPrefs.SetInt("StarStage" + StageSelection.currentLevel, Mathf.Max(starsForLevel, PlayerPrefs.GetInt("StarStage" + StageSelection.currentLevel, 0)));
            StageSelection.LevelCompleted();
        }


        for (int i = 0; i < CashRewardText.Length; i++)
        {
            CashRewardText[i].text = "Total reward: " + cashReward + " cash";
        }
        LevelCompleteUI.SetActive(true);

        if (unlockedLevel == 1 && StageSelection.Instance.UnlockedLevel == 2)
        {
            //newly unlocked endless
            EndlessUnlockedPanel.SetActive(true);
        }
    }

    public void BackToMenu()
    {
        Time.timeScale = 1f;
        LoadingScreen.Instance.ShowLoadingScreen();
        SceneManager.LoadSceneAsync("MainMenu");
    }

    public void BackToWaterPark()
    {
        Time.timeScale = 1f;
        LoadingScreen.Instance.ShowLoadingScreen();
        SceneManager.LoadSceneAsync("GamePlayDupe");
    }

    void EventManager_OnWaterSlidePitch(float pitch)
    {
        WaterSlideSound.pitch = pitch;
    }

    public void RetryLevel()
    {
        Time.timeScale = 1f;
        if (EndlessManager.IsEndless)
        {
            cashReward = 0;
            StopAllCoroutines();
            StartCoroutine(LoadingScreen.Instance.ShowAdWithLoadingComplete(1f));
            EndlessTimeUpUI.SetActive(false);
            PauseMenuUI.SetActive(false);
            gamePaused = false;
        }
        else
        {
            StageSelection.Instance.ReplayLevel();
        }
    }

    public void NextLevel()
    {
        Time.timeScale = 1f;
        StageSelection.Instance.LoadNextLevel();
    }

    public void On50PercentRewardClick()
    {
#if UNITY_EDITOR
        On50PercentRewardSuccess();
#else

        VideoAdHandler.ShowRewardVideo(On50PercentRewardSuccess);
#endif
    }

    public void On10PercentRewardClick()
    {
#if UNITY_EDITOR
        On10PercentRewardSuccess();
#else

        VideoAdHandler.ShowRewardVideo(On10PercentRewardSuccess);
#endif
    }

    void On50PercentRewardSuccess()
    {
        RewardButton.SetActive(false);
        int oldReward = cashReward;
        cashReward = (int)(cashReward * 1.5f);
        Player_Cash += cashReward - oldReward;//revise to new reward
        for (int i = 0; i < CashRewardText.Length; i++)
        {
            CashRewardText[i].text = "Total reward: " + cashReward + " cash";
        }
        SoundManager.Instance.PlayCoinSound();
    }

    void On10PercentRewardSuccess()
    {
        RewardButton10.SetActive(false);
        int oldReward = cashReward;
        cashReward = (int)(cashReward * 1.1f);
        Player_Cash += cashReward - oldReward;//revise to new reward
        for (int i = 0; i < CashRewardText.Length; i++)
        {
            CashRewardText[i].text = "Total reward: " + cashReward + " cash";
        }
        SoundManager.Instance.PlayCoinSound();
    }

    private void EventManager_OnTrackEnd()
    {
        timer.StopTimer();
        WaterSlideSound.Stop();
    }

    private void SetHudCounters()
    {
        CurrentCoinText.text = "x" + CoinsCollected.ToString("D3");
        CurrentObstacleText.text = "x" + ObstaclesHit.ToString("D3");
    }

    public void OnReturnToSlideSelect()
    {
        OpenSlideSelectionMenu = true;
        if (LoadedFromWaterPark)
            BackToWaterPark();
        else
            BackToMenu();
    }

    public void OnPauseButton()
    {
        gamePaused = !gamePaused;

        Time.timeScale = gamePaused ? 0 : 1;
        PauseMenuUI.SetActive(gamePaused);
    }

    private void EventManager_OnSpecialSlidesPurchaseSuccess(string message)
    {
        PurchaseSuccessfulUI.SetActive(true);
        PurchaseSuccessText.text = message;
        SpecialOfferPanel.SetActive(false);
    }

    private void EventManager_OnUpdateDistanceText(string distance)
    {
        distanceText.text = distance;
    }

    void EventManager_OnEndlessStopped()
    {
        var timeUpAnims = TimeUpAnimObject.GetComponents<DOTweenAnimation>();

        timeUpAnimDuration = 0f;

        for (int i = 0; i < timeUpAnims.Length; i++)
        {
            timeUpAnims[i].DORewind();
            timeUpAnims[i].DOPlayForward();
            if (timeUpAnims[i].duration + timeUpAnims[i].delay > timeUpAnimDuration)
            {
                timeUpAnimDuration = timeUpAnims[i].duration + timeUpAnims[i].delay;
            }
        }

        StartCoroutine(ShowEndlessCompleteUI(timeUpAnimDuration));
    }

    IEnumerator ShowEndlessCompleteUI(float delay)
    {
        yield return new WaitForSeconds(delay);

        EndlessOfferCounter++;
#if UNITY_STORE || UNITY_ANDROID || UNITY_IPHONE
        if (EndlessOfferCounter == 2 || EndlessOfferCounter == 5)
        {
            //show new slide special offer
            if (PlayerPrefs.GetInt("SurfBoard") != 1)
                SpecialOfferPanel.SetActive(true);
        }
#endif

        EndlessTimeUpUI.SetActive(true);

        //show new reward based on distance travelled
        int oldReward = cashReward;
        cashReward = BASE_CASH_REWARD + Mathf.CeilToInt(EndlessManager.TotalDistance * DISTANCE_TO_CASH);

        Player_Cash += (cashReward - oldReward);

        for (int i = 0; i < CashRewardText.Length; i++)
        {
            CashRewardText[i].text = "Total reward: " + cashReward + " cash";
        }

        finalDistanceText.text = "Total Distance: " + (int)EndlessManager.TotalDistance + "m";
    }

    public void OnFreeContinueButton()
    {
#if UNITY_EDITOR
        OnFreeContinueSuccess();
#else

        VideoAdHandler.ShowRewardVideo(OnFreeContinueSuccess);
#endif
    }

    public void OnLoadEndless()
    {
        StageSelection.Instance.OnEndless();
    }

    void OnFreeContinueSuccess()
    {
        RewardButtonFreeContinue.SetActive(false);
        EndlessTimeUpUI.SetActive(false);

        EventManager.PauseSlide(false);
        EventManager.EndlessContinue();
    }
    #endregion

    private void EventManager_OnUpdateAIRacePos(int _trackIndex, float _trackPosition)
    {
        aiInit = true;
        aiTrackIndex = _trackIndex;
        aiTrackPosition = _trackPosition;
    }

    private void EventManager_OnUpdatePlayerRacePos(int _trackIndex, float _trackPosition)
    {
        playerTrackIndex = _trackIndex;
        playerTrackPosition = _trackPosition;
        UpdateTrackPosition();
    }

    bool aiInit;
    int playerPosition;
    private void UpdateTrackPosition()
    {
        if (!aiInit)
            return;

        if (RacePositionText == null)
            return;

        if (playerTrackIndex > aiTrackIndex)
        {
            playerPosition = 1;
        }
        else if (playerTrackIndex < aiTrackIndex)
        {
            playerPosition = 2;
        }
        else if (playerTrackPosition > aiTrackPosition)
        {
            playerPosition = 1;
        }
        else
        {
            playerPosition = 2;
        }

        RacePositionText.text = (playerPosition == 1) ? firstText : secondText;
    }
}
