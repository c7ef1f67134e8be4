/*
 * Shows each tutorial once, when EventManager raises its event. Every tutorial hides the gameplay
 * items, stores Time.timeScale and sets it to 0, then shows a panel and text. The steering and
 * obstacle tutorials end on the player's next left or right press, which is listened for only
 * after 2 real seconds. The coin and endless tutorials turn on the GraphicRaycaster and end
 * through button callbacks, whose buttons become clickable after 2 seconds. Every completion
 * restores the stored time scale and shows the hidden items again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandler : MonoBehaviour {
	public Text TutorialText;
	/// <summary>
	/// The time scale from before the latest tutorial opened; every completion handler writes it
	/// back.
	/// </summary>
	private float cachedTimeScale;
	/// <summary>
	/// Enabled only during the coin and endless tutorials, so clicks on this canvas are ignored at
	/// other times.
	/// </summary>
	private GraphicRaycaster GraphicRaycaster;
	public GameObject[] HideOnTutorialItems;
	
	[Space(10f)]
	[Header("Steering Tutorial")]
	public GameObject SteeringPanel;
	public GameObject SteerLeft;
	public GameObject SteerRight;
	
	[Space(10f)]
	[Header("Coin Collect Tutorial")]
	public GameObject CoinPanel;
	
	
	[Space(10f)]
	[Header("ObstacleTutorial")]
	public GameObject ObstaclePanel;
	public GameObject AvoidLeft;
	
	[Space(10f)]
	[Header("Endless Tutorial")]
	public GameObject EndlessPanel;
	public GameObject EndlessTimer;
	public GameObject EndlessCoin;
	public GameObject EndlessObstacle;

	/// <summary>
	/// Set when a tutorial is shown and never cleared, so each tutorial appears at most once for
	/// this handler's lifetime.
	/// </summary>
	private bool steerLeftShown;
	private bool steerRightShown;
	private bool collectCoinShown;
	private bool avoidObstaclesShown;
    private bool endlessTutorialShown;

    void Awake() {
		GraphicRaycaster = GetComponent<GraphicRaycaster>();
		// Everything starts hidden, and the canvas ignores clicks until a button tutorial turns
		// them on.
		GraphicRaycaster.enabled = false;
		TutorialText.gameObject.SetActive(false);
		SteeringPanel.SetActive(false);
		SteerLeft.SetActive(false);
		SteerRight.SetActive(false);
		CoinPanel.SetActive(false);
		ObstaclePanel.SetActive(false);
		AvoidLeft.SetActive(false);
        EndlessPanel.SetActive(false);
        EndlessTimer.SetActive(false);
        EndlessCoin.SetActive(false);
        EndlessObstacle.SetActive(false);
		
		EventManager.OnShowSteerLeftTutorial += ShowSteerLeftTutorial;
		EventManager.OnShowSteerRightTutorial += ShowSteerRightTutorial;
		EventManager.OnShowCollectCoinsTutorial += ShowCollectCoinTutorial;
		EventManager.OnShowObstacleTutorial += ShowObstacleTutorial;
        EventManager.OnShowEndlessTutorial += ShowEndlessTutorial;
    }

	void OnDestroy() {
		EventManager.OnShowSteerLeftTutorial -= ShowSteerLeftTutorial;
		EventManager.OnShowSteerRightTutorial -= ShowSteerRightTutorial;
		EventManager.OnShowCollectCoinsTutorial -= ShowCollectCoinTutorial;
		EventManager.OnShowObstacleTutorial -= ShowObstacleTutorial;
        EventManager.OnShowEndlessTutorial -= ShowEndlessTutorial;
        // Also removes the completion handlers in case the object is destroyed while a tutorial
        // waits for input; removing a handler that was never added does nothing.
        EventManager.OnLeftDown -= SteeringComplete;
		EventManager.OnRightDown -= SteeringComplete;
		EventManager.OnLeftDown -= ObstacleComplete;
	}

	void HideOnTutorial(bool active) {
		for (int i = 0; i < HideOnTutorialItems.Length; ++i) {
			HideOnTutorialItems[i].SetActive(active);
		}
	}
	
	/// <summary>
	/// Real time is needed because every tutorial sets timeScale to 0, and a scaled wait would
	/// never end.
	/// </summary>
	IEnumerator CallbackAfterDelay(System.Action callback, float delay) {
		yield return new WaitForSecondsRealtime(delay);
		if (callback != null) {
			callback.Invoke();
		}
	}

	public void ShowSteerLeftTutorial() {
		if (steerLeftShown) {
			return;
		}
		HideOnTutorial(false);
		
		cachedTimeScale = Time.timeScale;
		Time.timeScale = 0;
		SteeringPanel.SetActive(true);
		SteerLeft.SetActive(true);
		SteerRight.SetActive(false);
        TutorialText.text = "Touch to steer left";
		TutorialText.gameObject.SetActive(true);
		// Presses during the first 2 real seconds are ignored, because SteeringComplete is not
		// subscribed until then.
		StartCoroutine(CallbackAfterDelay(() => EventManager.OnLeftDown += SteeringComplete, 2f));
		steerLeftShown = true;
	}

	public void ShowSteerRightTutorial() {
		if (steerRightShown) {
			return;
		}
		HideOnTutorial(false);
		cachedTimeScale = Time.timeScale;
		Time.timeScale = 0;
		SteeringPanel.SetActive(true);
		SteerLeft.SetActive(false);
		SteerRight.SetActive(true);
        TutorialText.text = "Touch to steer right";
		TutorialText.gameObject.SetActive(true);
		StartCoroutine(CallbackAfterDelay(() => EventManager.OnRightDown += SteeringComplete, 2f));
		steerRightShown = true;
	}
	
	void SteeringComplete() {
		// Both are removed, so this works for whichever steering tutorial subscribed it.
		EventManager.OnLeftDown -= SteeringComplete;
		EventManager.OnRightDown -= SteeringComplete;
		SteeringPanel.SetActive(false);
		SteerLeft.SetActive(false);
		SteerRight.SetActive(false);
		TutorialText.gameObject.SetActive(false);
		Time.timeScale = cachedTimeScale;
		HideOnTutorial(true);
		
	}

	public void ShowCollectCoinTutorial() {
		if (collectCoinShown) {
			return;
		}
		HideOnTutorial(false);
		GraphicRaycaster.enabled = true;
		cachedTimeScale = Time.timeScale;
		Time.timeScale = 0;
		CoinPanel.SetActive(true);

		Button coinButton = CoinPanel.GetComponent<Button>();
		coinButton.interactable = false;
		// The lambda captures the local button, so the delayed call enables this exact component.
		StartCoroutine(CallbackAfterDelay(() => coinButton.interactable = true, 2f));
		
		TutorialText.text = "Collect coins to gain speed and for a higher score";
		TutorialText.gameObject.SetActive(true);
		collectCoinShown = true;
	}
	
	/// <summary>
	/// Nothing in this class subscribes this method; it is public for a UI callback.
	/// </summary>
	public void CollectCoinComplete() {
        CoinPanel.SetActive(false);
        TutorialText.gameObject.SetActive(false);
        Time.timeScale = cachedTimeScale;
        GraphicRaycaster.enabled = false;
        HideOnTutorial(true);
    }

	public void ShowObstacleTutorial() {
		if (avoidObstaclesShown) {
			return;
		}
		HideOnTutorial(false);
		cachedTimeScale = Time.timeScale;
		Time.timeScale = 0;
		ObstaclePanel.SetActive(true);
		AvoidLeft.SetActive(true);
		TutorialText.text = "Obstacles slow you down, steer to avoid!";
		TutorialText.gameObject.SetActive(true);
		// This tutorial ends only on a left press.
		StartCoroutine(CallbackAfterDelay(() => EventManager.OnLeftDown += ObstacleComplete, 2f));
		avoidObstaclesShown = true;
	}

	public void ObstacleComplete() {
		EventManager.OnLeftDown -= ObstacleComplete;
		ObstaclePanel.SetActive(false);
		AvoidLeft.SetActive(false);
		TutorialText.gameObject.SetActive(false);
		Time.timeScale = cachedTimeScale;
		HideOnTutorial(true);
	}

    public void ShowEndlessTutorial() {
        if (endlessTutorialShown) {
            return;
        }
        HideOnTutorial(false);
        GraphicRaycaster.enabled = true;
        cachedTimeScale = Time.timeScale;
        Time.timeScale = 0;
        EndlessPanel.SetActive(true);
        EndlessTimer.SetActive(true);

        Button timerButton = EndlessTimer.GetComponent<Button>();
        timerButton.interactable = false;
        StartCoroutine(CallbackAfterDelay(() => timerButton.interactable = true, 2f));

        TutorialText.text = "In endless mode, when the timer hits 0 the slide will end";
        TutorialText.gameObject.SetActive(true);
        endlessTutorialShown = true;
    }

    /// <summary>
    /// The endless tutorial runs as a chain of steps, timer to coin to obstacle. Each step shows
    /// the next page and keeps its button locked for 2 real seconds.
    /// </summary>
    public void OnEndlessTimerButton() {
        EndlessTimer.SetActive(false);
        EndlessCoin.SetActive(true);

        Button coinButton = EndlessCoin.GetComponent<Button>();
        coinButton.interactable = false;
        StartCoroutine(CallbackAfterDelay(() => coinButton.interactable = true, 2f));

        TutorialText.text = "Collecting coins will increase your remaining time by a little, collect as many as you can!";
    }

    public void OnEndlessCoinButton() {
        EndlessCoin.SetActive(false);
        EndlessObstacle.SetActive(true);

        Button obstacleButton = EndlessObstacle.GetComponent<Button>();
        obstacleButton.interactable = false;
        StartCoroutine(CallbackAfterDelay(() => obstacleButton.interactable = true, 2f));

        TutorialText.text = "Hitting obstacles will decrease your remaining time by a lot, avoid them at all costs!";
    }

    /// <summary>
    /// The last step of the chain; it undoes everything ShowEndlessTutorial changed.
    /// </summary>
    public void OnEndlessObstacleButton() {
        EndlessObstacle.SetActive(false);
        EndlessPanel.SetActive(false);
        TutorialText.gameObject.SetActive(false);
        Time.timeScale = cachedTimeScale;
        GraphicRaycaster.enabled = false;
        HideOnTutorial(true);

        // Saves completion to PlayerPrefs; this class does not read the key itself.
        PlayerPrefs.SetInt("EndlessTutorialComplete", 1);
    }
}
