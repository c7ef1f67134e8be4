/*
 * Steers a rider sideways across a water slide and reacts to what it touches. Left and right press
 * and release events set two flags, and Update turns them into a target of -1, 0 or 1, eases a
 * current value toward it and hands that to a SplineController as its position. Pause and
 * track-end events switch input reading off. Trigger contacts update coin and obstacle counts,
 * sounds, the cart's speed and the end-of-level events, with IsPlayer limiting the opponent to its
 * own cart.
 */
using UnityEngine;
using FluffyUnderware.Curvy.Controllers;
using FluffyUnderware.Curvy;
using ZenFulcrum.Track;
using DG.Tweening;
public class SlideControls : MonoBehaviour
{
    public float MoveDistance = 4f;
    public float lerpSpeed = 1f;
    public float rotLerpSpeed = 1f;
    public float normalRotLerpSpeed = 1f;
    public float maxSpeed = 1f;
    public float maxRotation = 12f;

    public Transform SlidePivot;
    protected float targetHorizontal;
    protected float currentHorizontal;
    protected float oldHorizontal;
    protected float targetAngle;
    protected float currentAngle;
    protected float currentNormal;

    public LayerMask trackLayer;
    RaycastHit hit;
    Ray ray;
    Vector3 upVector = new Vector3(0f, 10f, 0f);
    Vector3 downVector = new Vector3(0f, -1000f, 0f);

    public SplineController SplineController;
    public CurvySpline Spline;

    protected bool readInputs = true;

    TrackCartWaterSlide trackCart;
    public Camera playerCam;

    public AudioClip win;
    AudioSource audioSource;

    BoatDataObject boatData;

    private bool leftInput;
    private bool rightInput;

    /// <summary>
    /// Overridden to false by the AI subclass; it decides whether this rider becomes the followed
    /// player and whether its triggers touch shared counters and events.
    /// </summary>
    protected virtual bool IsPlayer
    {
        get { return true; }
    }

    #region Unity events


    protected virtual void Awake()
    {
        trackCart = GetComponent<TrackCartWaterSlide>();
        leftInput = rightInput = false;
        // Starts with input off, and it stays off until a PauseSlide(false) arrives, as the start
        // countdown sends after GO.
        EventManager_OnPauseSlide(true);
        boatData = Database.Instance.GetBoat(PlayerPrefs.GetString("CurrentBoatSelection"));
        // Handling plus 0.4 per bought upgrade sets how fast steering eases; a boat with Handling
        // 2 and 3 upgrades gets 2 + 1.2 = 3.2. The AI subclass runs this same code, so it reads
        // the player's selected boat.
        lerpSpeed = boatData.Handling + PlayerPrefs.GetInt(boatData.BoatName+"UpdradeHandling",0)*0.4f;
        // Pause is subscribed here and removed only in OnDestroy, unlike the input events, so a
        // disabled rider still tracks pause state.
        EventManager.OnPauseSlide += EventManager_OnPauseSlide;
    }

    private void OnEnable()
    {
        EventManager.OnLeftDown += EventManager_OnLeftDown;
        EventManager.OnRightDown += EventManager_OnRightDown;
        EventManager.OnLeftUp += EventManager_OnLeftUp;
        EventManager.OnRightUp += EventManager_OnRightUp;
        EventManager.OnTrackEnd += EventManager_OnTrackEnd;
        if (IsPlayer)
            FollowPlayer.SetPlayer(transform);
    }

    private void OnDisable()
    {
        EventManager.OnLeftDown -= EventManager_OnLeftDown;
        EventManager.OnRightDown -= EventManager_OnRightDown;
        EventManager.OnLeftUp -= EventManager_OnLeftUp;
        EventManager.OnRightUp -= EventManager_OnRightUp;
        EventManager.OnTrackEnd -= EventManager_OnTrackEnd;
    }

    private void OnDestroy()
    {
        EventManager.OnPauseSlide -= EventManager_OnPauseSlide;
    }

    protected virtual void Update()
    {
        float deltaTime = Time.deltaTime;
        if (readInputs)
        {
            // Left wins when both buttons are held.
            targetHorizontal = leftInput ? -1f : rightInput ? 1f : 0;
        }
        else
        {
            targetHorizontal = 0f;
        }

        targetAngle = targetHorizontal * maxRotation;

        oldHorizontal = currentHorizontal;
        // Each frame closes deltaTime * lerpSpeed of the remaining gap; at 0.02 s and 3.2 that is
        // 6.4%, so going from 0 toward 1 the value reaches 0.064.
        currentHorizontal = Mathf.Lerp(currentHorizontal, targetHorizontal, deltaTime * lerpSpeed);

        // Maps -1..1 onto 0..1: full left is 0, centre is 0.5 and full right is 1, so 0.064
        // becomes 0.532.
        SplineController.Position = (currentHorizontal + 1f) * 0.5f;
    }
    #endregion

    #region Event Handling
    public void OnTriggerEnter(Collider other)
    {

        Debug.Log(other.gameObject.name);

        // The opponent's coins and obstacles change only its own speed; the counters, sounds,
        // events and the track end are the player's.
        if (!IsPlayer)
        {
            if (other.CompareTag("Coin"))
                trackCart.OnCoinCollect();
            else if (other.CompareTag("Obstacle"))
                trackCart.OnObstacleCollision();
            return;
        }

        if (other.CompareTag("Coin"))
        {
            SlideGameplayManager.CoinsCollected++;
            SoundManager.Instance.PlayCoinSound();
            other.GetComponent<Coin>().Collect();
            trackCart.OnCoinCollect();
            EventManager.CoinCollected();
        }
        else if (other.CompareTag("Obstacle"))
        {
            SlideGameplayManager.ObstaclesHit++;
            SoundManager.Instance.PlayObstacleSound();
            trackCart.OnObstacleCollision();
            EventManager.ObstacleCollision();
        }
        else if (other.CompareTag("LevelComplete"))
        {
            EventManager.LevelComplete();
        }
        else if (other.CompareTag("CompleteTrack"))
        {
            if (EndlessManager.IsEndless)
            {
                EventManager.EndlessTrackEnd();
            }
            else
            {
                EventManager.TrackEnd();
                // Unparents the camera so it stops following the cart, then pitches it 30 degrees
                // further down.
                playerCam.transform.SetParent(null);
                playerCam.transform.eulerAngles = new Vector3(playerCam.transform.eulerAngles.x + 30,
                    playerCam.transform.eulerAngles.y,
                    playerCam.transform.eulerAngles.z);
                GetComponent<TrackCartWaterSlide>().ResetCamFov();
            }
        }
        else if (other.gameObject.name == "Sliding_AI(Clone)")
        {
            Debug.Log("ssssssssssssssss");
        }
    }

    void EventManager_OnLeftDown()
    {
        leftInput = true;
    }

    void EventManager_OnLeftUp()
    {
        leftInput = false;
    }

    void EventManager_OnRightDown()
    {
        rightInput = true;
    }

    void EventManager_OnRightUp()
    {
        rightInput = false;
    }

    void EventManager_OnPauseSlide(bool pause)
    {
        // A later unpause turns reading back on, even after the track end cleared it.
        readInputs = !pause;
    }

    void EventManager_OnTrackEnd()
    {
        readInputs = false;
    }
    #endregion
}
