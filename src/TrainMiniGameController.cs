/*
 * Runs a train-crossing minigame: a countdown picks the side the next train comes from, shows a
 * warning and an indicator, and plays the train animation when it runs out, while the player
 * toggles the left and right gate sets. Each StartNewTimer call shortens the next wait, then
 * speeds up the train animation once the wait reaches its floor. Score and lives change through
 * public calls; at zero lives a reward panel offers a rewarded video to continue, and GameOver
 * shows the end screen and loads an ad. Each exit path banks half the score as saved cash.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using WelbeVel.Ads;
public class TrainMiniGameController : MonoBehaviour
{
	/// <summary>
	/// Found by tag in Awake and enabled only while LoadAd is covering the screen.
	/// </summary>
	private Image blackScreen;

	public GameObject collider1;
	public GameObject collider2;
	public AudioClip TrainWhistle;
	public AudioSource AS;

	[SerializeField] GameObject Loading_Panel;
	public Animator TrainAnimator;

	public Animation[] leftGates;
	public Animation[] rightGates;

	public GameObject panel;
	public GameObject panelReward;
	public Text panelRewardText;
	public GameObject warningPanel;

	public GameObject leftIndicator;
	public GameObject rightIndicator;

	/// <summary>
	/// Seconds left before the current train starts; counted down in Update only while timerActive
	/// is true.
	/// </summary>
	float timer;
	private float timerMax = 8.0f;
	private float timerMin = 1.2f;
	private float animationSpeed = 1f;
	int trainDirection;
	bool timerActive;

	public bool rightGateOpened;
	public bool leftGateOpened;

	public int score;
	public int lives = 5;

	//gate open/close images
	public GameObject leftGateOpenImage;
	public GameObject leftGateClosedImage;
	public GameObject rightGateOpenImage;
	public GameObject rightGateClosedImage;

	//GUI Text
	public Text scoreTextField;
	public Text livesTextField;
	public GameObject gameOver;

	public GameObject pauseMenu;
	bool gameover;

	/// <summary>
	/// Opens every gate and starts the first countdown before any Update runs.
	/// </summary>
	void Awake ()
	{
		//start with the gates open
		for (int i = 0; i < leftGates.Length ; i++) 
		{
			leftGates [i].Play("Boom_Open");
			rightGates [i].Play ("Boom_Open");

			rightGateOpened = true;
			leftGateOpened = true;
		} 

		//start a new timer for the first train to arrive
		StartNewTimer();

		// Needs an object tagged BlackScreen with an Image in the scene, or this line throws.
		blackScreen = GameObject.FindGameObjectWithTag ("BlackScreen").GetComponent<Image> ();

	}
	void Start ()
	{
		// Analytics logging is skipped when the device reports no network.
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
			GoogleAnalyticsV4.instance.LogScreen (Application.loadedLevelName);
		}
	}
	public void Update ()
	{
		//check if there is a timer running
		if(timerActive == true)
		{
			//count down the timer
			timer -= Time.deltaTime;
			//check if the timer has reached 0
			if(timer <= 0)
			{
				// StartTrain clears timerActive, so the train starts once per countdown.
				StartTrain ();
			}
		}
		if (Input.GetKeyDown (KeyCode.P)) 
		{
			Rewardvid ();
		}
		if (Input.GetKeyDown (KeyCode.O)) 
		{
			lives = 0;
		}
	}

	void StartTrain ()
	{
		//disable the warning panel
		warningPanel.SetActive (false);

		//disable the timer
		timerActive = false;
		//check which direction the train should move into
		if(trainDirection == 0)
		{
			leftIndicator.SetActive(false);
			TrainAnimator.Play ("train_left_to_right");	
		}
		else
		{
			rightIndicator.SetActive(false);
			TrainAnimator.Play ("train_right_to_left");
		}
	}

	/// <summary>
	/// Wait example: timerMax starts at 8.0, so the first train waits 7.75 s, and each call takes
	/// 0.25 s off until it drops to 1.0. From then on, each call raises the animation speed by 0.1
	/// until it reaches 2.
	/// </summary>
	public void StartNewTimer()
	{
		if (timerMax > timerMin) 
		{
			timerMax -= 0.25f;
		} 
		else if (animationSpeed < 2f) 
		{
			//speed up animation after the normal timers (max 2)
			animationSpeed += 0.1f;
			TrainAnimator.speed = animationSpeed;
		}
		timer = timerMax;
		//start again
		timerActive = true;
		//enable the warning panel
		warningPanel.SetActive (true);
		//calculate next train 
		trainDirection = Random.Range (0, 2); 
		// Integer Random.Range excludes its upper bound, so the direction is 0 or 1. 0 lights the
		// left indicator and the train runs left to right.
		if(trainDirection == 0)
		{
			leftIndicator.SetActive(true);
			AS.PlayOneShot (TrainWhistle);
		}
		else
		{
			rightIndicator.SetActive(true);
			AS.PlayOneShot (TrainWhistle);
		}
	}

	/// <summary>
	/// Flips the flag, plays the matching clip on every left gate, and swaps the open and closed
	/// button images.
	/// </summary>
	public void ToggleLeftGates()
	{
		if (leftGateOpened) 
		{
			for (int i = 0; i < leftGates.Length ; i++) 
			{
				leftGates [i].Play ("Boom_Close");
				leftGateOpened = false;
				leftGateOpenImage.SetActive (false);
				leftGateClosedImage.SetActive (true);
			} 
		} 
		else if (leftGateOpened == false) 
		{
			for (int i = 0; i < leftGates.Length ; i++) 
			{
				leftGates [i].Play ("Boom_Open");
				leftGateOpened = true;
				leftGateOpenImage.SetActive (true);
				leftGateClosedImage.SetActive (false);
			} 
		}
	}

	public void ToggleRightGates()
	{
		if (rightGateOpened) 
		{
			for (int i = 0; i < rightGates.Length ; i++) 
			{
				rightGates [i].Play ("Boom_Close");
				rightGateOpened = false;
				rightGateOpenImage.SetActive (false);
				rightGateClosedImage.SetActive (true);
			} 
		} 
		else if (rightGateOpened == false) 
		{
			for (int i = 0; i < rightGates.Length ; i++) 
			{
				rightGates [i].Play ("Boom_Open");
				rightGateOpened = true;
				rightGateOpenImage.SetActive (true);
				rightGateClosedImage.SetActive (false);
			} 
		}
	}

	/// <summary>
	/// Lives keep counting down past zero. The reward panel and forced gate closing happen only
	/// while gameover is unset, so after GameOver further hits just update the text.
	/// </summary>
	public void CharacterHit ()
	{
		lives--;
		livesTextField.text = "Lives: " + lives.ToString ();
		if (lives <= 0 && gameover == false) 
		{
			panelReward.SetActive (true);
			// Integer division: a score of 7 offers 3 cash.
			panelRewardText.text = "If you quit now you'll earn " + (score / 2) + " cash. Continue ?";

			//close the gates
			for (int i = 0; i < rightGates.Length ; i++) 
			{
				rightGates [i].Play ("Boom_Close");
				rightGateOpened = false;

				//update the gate images
				rightGateOpenImage.SetActive (false);
				rightGateClosedImage.SetActive (true);
			}	

			//close the gates
			for (int i = 0; i < leftGates.Length ; i++) 
			{
				leftGates [i].Play ("Boom_Close");
				leftGateOpened = false;

				//update the gate images
				leftGateOpenImage.SetActive (false);
				leftGateClosedImage.SetActive (true);
			}
		}
	}
	public void RewardVideoFail()
	{
		Debug.LogError ("The ad was skipped/failed");
		Loading_Panel.SetActive (false);
	}
	/// <summary>
	/// Continuing restores 3 lives, not the starting 5.
	/// </summary>
	public void RewardVideoSuccess()
	{
		lives = 3;
		livesTextField.text = "Lives: " + lives.ToString ();
		panelReward.SetActive (false);
		Loading_Panel.SetActive (false);
	}
	/// <summary>
	/// The loading panel covers the screen until one of the two callbacks hides it.
	/// </summary>
	public void Rewardvid ()
	{
		VideoAdHandler.ShowRewardVideo (RewardVideoSuccess, RewardVideoFail, null);
		Loading_Panel.SetActive (true);
		panelReward.SetActive (false);
	}
	/// <summary>
	/// Sets gameover so CharacterHit stops reopening the reward panel.
	/// </summary>
	public void GameOver()
	{
		panelReward.SetActive (false);
		collider1.SetActive (false);
		collider2.SetActive (false);
		Loading_Panel.SetActive (true);
		StartCoroutine (LoadAd ());
		panel.SetActive (true);
		gameOver.SetActive (true);
		gameover = true;
	}
	/// <summary>
	/// Waits 2 s, shows the black screen, and yields one frame before the ad request. Close_Loading
	/// is started whether the request succeeds or throws.
	/// </summary>
	IEnumerator LoadAd ()
	{
		yield return new WaitForSeconds (2f);
		blackScreen.enabled = true;
		yield return null;
		try  
		{
			// PlayerPrefs.GetInt returns 0 for a missing key, so ads load unless isAdsoff was set
			// non-zero.
			if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt("isAdsoff") == 0) 
			{
				AdsHandler.Instance.LoadAd ();
			};
			StartCoroutine (Close_Loading ());
		}
		catch
		{
			StartCoroutine (Close_Loading ());
		}
	}

	IEnumerator Close_Loading ()
	{
		yield return new WaitForSeconds (1f);
		Loading_Panel.SetActive (false);
		blackScreen.enabled = false;

	}

	public void ReachedGoal()
	{
		score ++;
		scoreTextField.text = "Score: " + score.ToString ();
	}

	/// <summary>
	/// Adds score / 2 to the stored cash: 9 points add 4.
	/// </summary>
	public void ScoreToCash ()
	{
		PlayerPrefs.SetInt ("Cash", PlayerPrefs.GetInt ("Cash") + score / 2);
	}
	public void RestartMiniGame ()
	{
		ScoreToCash ();
		// Time.timeScale carries across scene loads, so it is reset here in case the game was
		// paused.
		Time.timeScale = 1;
		SceneManager.LoadScene ("TrainMiniGame");
	}

	public void ResumeGame ()
	{
		Time.timeScale = 1;
		panel.SetActive (false);
		pauseMenu.SetActive (false);

	}

	public void PauseGame ()
	{
		Time.timeScale = 0;
		panel.SetActive (true);
		pauseMenu.SetActive (true);
	}

	public void ToMenu ()
	{
		Time.timeScale = 1;
		ScoreToCash ();
		SceneManager.LoadScene ("MainMenu");
	}	

	public void ToWaterPark ()
	{
		Time.timeScale = 1;
		ScoreToCash ();
		Loading_Panel.SetActive (true);
		SceneManager.LoadScene ("GamePlayDupe original");
	}
	IEnumerator Load_TrainGame ()
	{
		yield return new WaitForSeconds (2f);
	}

}
