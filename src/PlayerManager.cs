/*
 * Runs the player side of a water-park scene: trigger colliders the player walks into decide which
 * prompt, elevator sequence, tube purchase or ride entry to offer, and button handlers on this
 * component carry the chosen action out. Cash is kept in PlayerPrefs under "Cash" and read and
 * written through the static Player_Cash property. The spending methods check the balance before
 * deducting, and the three cash labels are redrawn through Set_Cash_Text. Picking a tube copies
 * its tag and name into the Selected_ fields, which On_Slide_Button reads to dress the slide cart,
 * and Return_Tube undoes that cart setup and pays a reward. Entering a ride hides the player body,
 * arrow and joystick and sets a static flag that the matching exit handler clears, while the
 * static reward callbacks credit cash without needing a live instance.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{
	/// <summary>
	/// OnEnterSlide is raised at the start of On_Slide_Button; OnExitSlide is raised in Start and
	/// when the player first touches water.
	/// </summary>
	public static System.Action OnEnterSlide;
	public static System.Action OnExitSlide;
	/// <summary>
	/// TogglePlayer reparents and moves the Arrow to one of these two anchors, the car one when the
	/// player is hidden.
	/// </summary>
	public Transform ArrowPosPlayer, ArrowPosCar;

	/// <summary>
	/// Station is set from the parent of the Elevator_System or UpperEnd trigger and is used by the
	/// delayed elevator steps invoked afterwards.
	/// </summary>
	private GameObject Station;
	private GameObject UpperEnd;
	/// <summary>
	/// Remembered on Elevator_System entry so the UpperEnd branch can re-enable its collider; that
	/// branch reads it without a null check, so it expects the elevator to have been entered first.
	/// </summary>
	private GameObject elevator_trigger;

	[SerializeField]
	private Button Slide_Button;
	/// <summary>
	/// Set when a SlideTrack trigger is entered; On_Slide_Button and Return_Tube reach its children
	/// by fixed index (0 is the cart, 1 the track, 3 a PedestrianSlider).
	/// </summary>
	private GameObject Current_Track;

	[SerializeField]
	private GameObject Game_Play_Controller, Camera, Water_Splash;
	private Image blackScreen;

	public Transform CameraTarget;

	public AutoCam cam;

	public GameObject RideSelectButton;
	public GameObject RideSelectMenu;

	private ThirdPersonCharacter tpc;
	public GameObject PlayerRendererToggle;
	public Collider PlayerColliderToggle;
	public Rigidbody PlayerToggleRigidbody;
	// the script
	public Fly flyScript;
	// the panel
	public GameObject flyPanel;

	/// <summary>
	/// Every get and set goes straight to PlayerPrefs, so the balance persists between sessions and
	/// stays in step with the static callbacks that edit the same "Cash" key directly; an absent
	/// key reads as 40.
	/// </summary>
	public static int Player_Cash
	{
		get
		{
			return PlayerPrefs.GetInt("Cash", 40);
		}
		set
		{
			PlayerPrefs.SetInt("Cash", value);
		}
	}


	private GameObject Slide;

	// ARROW
	public bool Has_Tube = false;
	[SerializeField]
	public GameObject Arrow;
	[SerializeField]
	private Slider Cam_Slider;


	// Train Ride
	public GameObject TrainCam;
	// Ferris Wheel Ride
	public GameObject FerrisWheelCam;
	// Teacup Ride
	public GameObject TeacupCam;
	// Swing Ride 1
	public GameObject SwingRide1Cam;
	// Swing Ride 2
	public GameObject SwingRide2Cam;
	// Wipeout
	public GameObject WipeoutCam;
	// Roller Coaster Ride
	public GameObject RollercoasterCam;

	public SkinnedMeshRenderer PlayerRenderer;
	public GameObject EnterTrainButton;
	public GameObject ExitTrainButton;
	public GameObject Joystick;
	// Ferris Wheel Ride
	public GameObject EnterFerrisWheelButton;
	public GameObject ExitFerrisWheelButton;
	// Teacup Ride
	public GameObject EnterTeacupButton;
	public GameObject ExitTeacupButton;
	// Swingride 1
	public GameObject EnterSwingRide1Button;
	public GameObject ExitSwingRide1Button;
	// Swingride 2
	public GameObject EnterSwingRide2Button;
	public GameObject ExitSwingRide2Button;
	// Wipeout
	public GameObject EnterWipeoutButton;
	public GameObject ExitWipeoutButton;
	// Rollercoaster
	public GameObject EnterRollercoasterButton;
	public GameObject ExitRollercoasterButton;
	// Train Ride Speed Slider
	public GameObject TrainSpeedSlider;
	// Teacup Speed Slider
	public GameObject TeacupSlider;
	// Ferris Wheel Speed Slider
	public GameObject FerrisWheelSlider;
	//  Swing Ride 1 Speed Slider
	public GameObject SwingRide1Slider;
	//  Swing Ride 2 Speed Slider
	public GameObject SwingRide2Slider;
	// Wipeout Slider
	public GameObject WhipeoutSlider;
	// Rollercoaster Slider
	public GameObject RollercoasterSlider;
	// Animation
	public DayNightHandler dayNightHandler;
	public Animation WipeoutAnimation;
	public Camera PlayerCamera;

	public GameObject RewardVideoBoatUnlock;
	public GameObject IAPSlimeBoat;

	public GameObject Watch_Video_Panel;
	public GameObject RideSpecialSlidesPanel;
	public GameObject NoCashFreeReward;
	public GameObject NoCashOpenShop;

	[SerializeField]
	private Canvas canvas;
	public Image Info_Image, Tube_Image;

	[SerializeField]
	private Text Info_Text, Cash_Text, Cash2_Text, Cash3_Text;

	[SerializeField]
	private Button Buy_Button, Slelect_SLide_Btn, Unlock_Slide_Btn;

	[SerializeField]
	private Material R1, Y1, B1, R2, Y2, B2, tempMat;
	private Material Current_Mat;

	/// <summary>
	/// The Current_ fields describe the tube or track the player is standing at, while the
	/// Selected_ fields are copied from them only on select, buy or unlock, so walking past another
	/// tube does not change the tube used on the slide.
	/// </summary>
	private string Current_Tube_Name, Current_Tube_Tag, Current_Slide, Selected_Tube_tag, Selected_Tube_name;
	//SELECT TUBE TAG , NAME FOR LATER USE

	//DAILY SPIN CANVAS
	public GameObject DailySpinCanvas;
	public GameObject DailySpinCamera;
	public Canvas UICanvas;



	private float dist;
	public static System.Action OnPurchaseItem;
	public Transform HeightThreshold;

	private Arrow arrowComponent;
	/// <summary>
	/// True while the player is inside any tube trigger; the purchase callbacks use it to decide
	/// whether the Select button makes sense to show.
	/// </summary>
	private bool isClose;

	public System.Action OnBackButtonPressed;
	/// <summary>
	/// Static cache for the loading overlay, shared by the static ad and purchase callbacks, which
	/// have no instance fields to use.
	/// </summary>
	private static GameObject loadingScreen;

	/// <summary>
	/// Ride flags set on entry and cleared on exit: the unnumbered one for the rollercoaster, 1
	/// Ferris wheel, 2 swing ride 1, 3 swing ride 2, 4 teacup, 5 train, 6 wipeout.
	/// </summary>
	public static bool OnRollercoaster;
	public static bool OnRollercoaster1;
	public static bool OnRollercoaster2;
	public static bool OnRollercoaster3;
	public static bool OnRollercoaster4;
	public static bool OnRollercoaster5;
	public static bool OnRollercoaster6;

	// Rollercoaster Sound
	public GameObject RollercoasterSound;

	// DailySpinManager Controls
	public GraphicRaycaster dailyspinRaycaster;
	public GraphicRaycaster canvasRaycaster;

	/// <summary>
	/// Written to the character's move speed multiplier: the swim value on first water contact, the
	/// walk value once the last water collider is left.
	/// </summary>
	private float SwimSpeedMultiplier = 2f;
	private float WalkSpeedMultiplier = 1f;
	/// <summary>
	/// Counts overlapping water volumes so crossing between two adjacent volumes does not flip back
	/// to walking speed; swimming starts at a count of 1 and walking returns only at 0.
	/// </summary>
	private System.Collections.Generic.List<Collider> waterCollisions = new System.Collections.Generic.List<Collider>();

	/// <summary>
	/// Same counting for train triggers, so the Enter Train button stays visible while any train
	/// trigger still overlaps the player.
	/// </summary>
	private System.Collections.Generic.List<Transform> trainColliders = new System.Collections.Generic.List<Transform>();

	/// <summary>
	/// Seeds the starting balance, subscribes to cash updates and caches components;
	/// FindGameObjectWithTag returns null when no object carries the BlackScreen tag, so the scene
	/// must contain one.
	/// </summary>
	void Awake()
	{
		if (!PlayerPrefs.HasKey("Cash"))
		{
			PlayerPrefs.SetInt("Cash", 40);
		}

		EventManager.OnCashUpdated += EventManager_OnCashUpdated;
		blackScreen = GameObject.FindGameObjectWithTag("BlackScreen").GetComponent<Image>();
		blackScreen.enabled = false;
		tpc = GetComponent<ThirdPersonCharacter>();
		arrowComponent = Arrow.GetComponent<Arrow>();
		SlideGameplayManager.LoadedFromWaterPark = true;
	}

	/// <summary>
	/// Unsubscribing stops the static event from calling into this component after it has been
	/// destroyed.
	/// </summary>
	void OnDestroy()
	{
		EventManager.OnCashUpdated -= EventManager_OnCashUpdated;
	}

	/// <summary>
	/// When FirstTime reads 0 the yellow tube and tracks 1, 2 and 4 are marked unlocked; the yellow
	/// tube key is then written on every start regardless. Raising OnPurchaseItem and OnExitSlide
	/// afterwards tells subscribers the current unlock state and that no slide is in progress.
	/// </summary>
	void Start()
	{
		if (PlayerPrefs.GetInt("FirstTime", 0) == 0)
		{
			PlayerPrefs.GetInt("FirstTime", 1);
			PlayerPrefs.SetInt("YellowTube", 1);
			PlayerPrefs.SetInt("Track1", 1);
			PlayerPrefs.SetInt("Track2", 1);
			PlayerPrefs.SetInt("Track4", 1);
		}
		PlayerPrefs.SetInt("YellowTube", 1);
		Set_Cash_Text();
		Has_Tube = false;
		if (OnPurchaseItem != null)
		{
			OnPurchaseItem();
		}
		if (OnExitSlide != null)
		{
			OnExitSlide();
		}

		SlideGameplayManager.OpenSlideSelectionMenu = false;
		
		LoadingScreen.Instance.HideLoadingScreen();
	}

	/// <summary>
	/// Dispatches on collider name first and tag second; because it is one else-if chain, a
	/// collider whose name matches an early branch is never tested against the later tag branches.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.name == "Station")
		{
			SoundManager.Instance.Play_Elevator_Sound();
			other.gameObject.GetComponent<Animation>().Play("Door_Open");
			Show_Info_Anim("Enter in elevator to go up.");
		}
		else if (other.name == "TrainTrigger")
		{
			trainColliders.Add(other.transform);
			// Shows the button only for the first overlapping train trigger; later overlaps just
			// add to the count.
			if (trainColliders.Count == 1)
			{
				EnterTrainButton.SetActive(true);
			}
		}
		else if (other.name == "SpecialSlidesTrigger")
		{
			RideSpecialSlidesPanel.SetActive(true);
		}
		else if (other.name == "FerrisWheelTrigger")
		{
			EnterFerrisWheelButton.SetActive(true);
		}
		else if (other.name == "TeacupTrigger")
		{
			EnterTeacupButton.SetActive(true);
		}
		else if (other.name == "SwingRide1Trigger")
		{
			EnterSwingRide1Button.SetActive(true);
		}
		else if (other.name == "SwingRide2Trigger")
		{
			EnterSwingRide2Button.SetActive(true);
		}
		else if (other.name == "WipeoutTrigger")
		{
			EnterWipeoutButton.SetActive(true);
		}
		else if (other.name == "RollercoasterTrigger")
		{
			EnterRollercoasterButton.SetActive(true);
		}
		else if (other.name == "Elevator_System")
		{
			// Starts the elevator sequence: the fade panel covers the screen, the camera follows
			// the elevator's CamTarget and player child 2 is hidden. Both colliders are disabled
			// so the trigger cannot fire again mid-ride. The chain then takes 2.25 s to
			// Elevator_Move_Up, 6 s more to open the doors and 2 s more to place the player, 10.25
			// s in all.
			Game_Play_Controller.GetComponent<GamePlayController>().fade_in_panel.SetActive(true);
			Arrow.SetActive(false);
			elevator_trigger = other.gameObject;
			FindObjectOfType<AutoCam>().SetTarget(elevator_trigger.transform.Find("CamTarget").transform);
			transform.GetChild(2).gameObject.SetActive(false);
			Station = other.gameObject.transform.parent.gameObject;
			elevator_trigger.GetComponent<BoxCollider>().enabled = false;
			Station.GetComponent<BoxCollider>().enabled = false;
			Show_Info_Anim("Going up...");
			Invoke("Elevator_Move_Up", 2.25f);
		}
		else if (other.name == "UpperEnd")
		{
			// Arrival at the top closes the doors, disables this trigger and re-enables the
			// station and elevator triggers so the elevator can be ridden again; the cabin is sent
			// down 2 s later. On_Slide_Button re-enables this trigger.
			Station = other.gameObject.transform.parent.gameObject;
			SoundManager.Instance.Play_Elevator_Sound();
			Station.GetComponent<Animation>().Play("Door_Close");
			other.gameObject.GetComponent<BoxCollider>().enabled = false;
			Station.GetComponent<BoxCollider>().enabled = true;
			elevator_trigger.GetComponent<BoxCollider>().enabled = true;
			UpperEnd = other.gameObject;
			Show_Info_Anim("Select your favorite swim ring or boat.");
			Invoke("DoorsClose_Go_Down", 2f);
		}
		else if (other.gameObject.tag == "Dead")
		{
			return;
		}
		else if (other.gameObject.tag == "SlideTrack")
		{
			SoundManager.Instance.Play_Elevator_Sound();
			// The PlayerPrefs key is the track object's own name, and a stored 1 means unlocked; a
			// locked track instead records its name and waits for On_UnlockSlide_Btn at the fixed
			// price of 100.
			if (PlayerPrefs.GetInt(other.name, 0) == 1)
			{
				if (Has_Tube)
				{
					Current_Track = other.gameObject;
					Show_Info_Anim("Press the Button to Slide.");
					Slide_Button.gameObject.SetActive(true);
				}
				else
				{
					Show_Info_Anim("Select a sliding tube to slide.");
				}
			}
			else
			{
				Current_Track = other.gameObject;
				Current_Slide = other.name;
				Show_Info_Anim("Unlock this Slide for 100.");
				Unlock_Slide_Btn.gameObject.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().double_level_reward = true;
				Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
			}
		}
		else if (other.tag == "SwimRing")
		{
			return;
		}
		else if (other.tag == "Water")
		{
			// Landing in water hides the ride menu and switches to swim speed on first contact. It
			// points the arrow at a random slide, shows the exit hint 4 s later, detaches the
			// camera from any slide cart it was parented to and targets the player's CamTarget
			// again.
			RideSelectButton.SetActive(false);
			RideSelectMenu.SetActive(false);
			waterCollisions.Add(other);
			if (waterCollisions.Count == 1)
			{
				if (OnExitSlide != null)
				{
					OnExitSlide();
				}
				tpc.m_MoveSpeedMultiplier = SwimSpeedMultiplier;
			}
			Arrow.SetActive(true);
			Arrow.GetComponent<Arrow>().In_Pool = true;
			Arrow.GetComponent<Arrow>().GetRandomSlide();
			SoundManager.Instance.Play_Swim_Sound();
			Game_Play_Controller.GetComponent<GamePlayController>().player_controls.SetActive(true);
			Game_Play_Controller.GetComponent<GamePlayController>().slider.value = 0f;
			Game_Play_Controller.GetComponent<GamePlayController>().camSlider();
			Invoke("Call_Water_Exit", 4f);
			gameObject.isStatic = false;
			Camera.transform.SetParent(null);
			FindObjectOfType<AutoCam>().SetTarget(transform.Find("CamTarget").transform);
		}
		else if (other.tag == "RedTube")
		{
			// Each tube branch records the tube's tag and name and keeps its material in tempMat
			// so a later unlock can apply it. The stored flag under the tag chooses between
			// offering Select and the unlock path. RedTube and BlueTube unlock by reward video,
			// SlimeBoat by in-app purchase, and the other tubes by cash, with the price taken from
			// the collider name.
			isClose = true;
			SoundManager.Instance.Play_Elevator_Sound();
			Current_Tube_Tag = other.tag;
			Current_Tube_Name = other.name;
			tempMat = R1;
			if (Check_Lock_State(other.tag))
			{
				Current_Mat = R1;
				Show_Info_Anim("Press SELECT button to choose this.");
				Slelect_SLide_Btn.gameObject.SetActive(true);
			}
			else
			{
				RewardVideoBoatUnlock.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Hide_Vdeo_Panel();
			}

		}
		else if (other.tag == "RedTube2")
		{
			isClose = true;
			SoundManager.Instance.Play_Elevator_Sound();
			Current_Tube_Tag = other.tag;
			Current_Tube_Name = other.name;
			tempMat = R2;
			if (Check_Lock_State(other.tag))
			{
				Current_Mat = R2;
				Show_Info_Anim("Press SELECT button to choose this.");
				Slelect_SLide_Btn.gameObject.SetActive(true);
			}
			else
			{
				Buy_Button.gameObject.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
				Show_Info_Anim("Unlock this for " + other.name);
				// int.Parse throws a FormatException if a cash-priced tube's collider name is not
				// a plain integer.
				Current_Price = int.Parse(other.name);
			}
		}
		else if (other.tag == "YellowTube")
		{
			isClose = true;
			SoundManager.Instance.Play_Elevator_Sound();
			Current_Tube_Tag = other.tag;
			Current_Tube_Name = other.name;
			tempMat = Y1;
			if (Check_Lock_State(other.tag))
			{
				Current_Mat = Y1;
				Show_Info_Anim("Press SELECT button to choose this.");
				Slelect_SLide_Btn.gameObject.SetActive(true);
			}
			else
			{
				Buy_Button.gameObject.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
				Show_Info_Anim("Unlock this for " + other.name);
				Current_Price = int.Parse(other.name);
			}
		}
		else if (other.tag == "SlimeBoat")
		{
			// The slime boat carries no material; On_Slide_Button shows it by enabling cart child
			// 3 instead.
			isClose = true;
			SoundManager.Instance.Play_Elevator_Sound();
			Current_Tube_Tag = other.tag;
			Current_Tube_Name = other.name;
			if (Check_Lock_State(other.tag))
			{
				Show_Info_Anim("Press SELECT button to choose this.");
				Slelect_SLide_Btn.gameObject.SetActive(true);
			}
			else
			{
				IAPSlimeBoat.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Hide_Vdeo_Panel();
			}
		}
		else if (other.tag == "YellowTube2")
		{
			isClose = true;
			SoundManager.Instance.Play_Elevator_Sound();
			Current_Tube_Tag = other.tag;
			Current_Tube_Name = other.name;
			tempMat = Y2;
			if (Check_Lock_State(other.tag))
			{
				Current_Mat = Y2;
				Show_Info_Anim("Press SELECT button to choose this.");
				Slelect_SLide_Btn.gameObject.SetActive(true);
			}
			else
			{
				Buy_Button.gameObject.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
				Show_Info_Anim("Unlock this for " + other.name);
				Current_Price = int.Parse(other.name);
			}
		}
		else if (other.tag == "BlueTube")
		{
			isClose = true;
			SoundManager.Instance.Play_Elevator_Sound();
			Current_Tube_Tag = other.tag;
			Current_Tube_Name = other.name;
			tempMat = B1;
			if (Check_Lock_State(other.tag))
			{
				Current_Mat = B1;
				Show_Info_Anim("Press SELECT button to choose this.");
				Slelect_SLide_Btn.gameObject.SetActive(true);
			}
			else
			{
				RewardVideoBoatUnlock.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Hide_Vdeo_Panel();
			}
		}
		else if (other.tag == "BlueTube2")
		{
			isClose = true;
			SoundManager.Instance.Play_Elevator_Sound();
			Current_Tube_Tag = other.tag;
			Current_Tube_Name = other.name;
			tempMat = B2;
			if (Check_Lock_State(other.tag))
			{
				Current_Mat = B2;
				Show_Info_Anim("Press SELECT button to choose this.");
				Slelect_SLide_Btn.gameObject.SetActive(true);
			}
			else
			{
				Buy_Button.gameObject.SetActive(true);
				Game_Play_Controller.GetComponent<GamePlayController>().Show_Vdeo_Panel();
				Show_Info_Anim("Unlock this for " + other.name);
				Current_Price = int.Parse(other.name);
			}
		}
		else if (other.name == "exit")
		{
			// Leaving through the exit stops the arrow's pool mode and silences the looping
			// sounds.
			SoundManager.Instance.ButtonClickSound();
			Arrow.GetComponent<Arrow>().In_Pool = false;
			SoundManager.Instance.Turn_Off();
		}
	}

	/// <summary>
	/// At_Top is cleared once the player drops below HeightThreshold, so the arrow stops treating
	/// the player as being on the slide platform. Escape is routed to the same handler as the
	/// on-screen back button.
	/// </summary>
	private void Update()
	{
		if (arrowComponent.At_Top)
		{
			if (transform.position.y < HeightThreshold.position.y)
			{
				arrowComponent.At_Top = false;
			}
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			BackButtonPressed();
		}
	}

	/// <summary>
	/// Hides the ride prompts listed here and the special-slides panel, then raises
	/// OnBackButtonPressed for any subscribers.
	/// </summary>
	public void BackButtonPressed()
	{
		EnterTrainButton.SetActive(false);
		EnterFerrisWheelButton.SetActive(false);
		EnterSwingRide1Button.SetActive(false);
		EnterSwingRide2Button.SetActive(false);
		EnterWipeoutButton.SetActive(false);
		RideSpecialSlidesPanel.SetActive(false);

		if (OnBackButtonPressed != null)
			OnBackButtonPressed();
	}

	public void WatchAdForBoat()
	{

		// OnVideoBoatUnlocked runs when the reward video succeeds and RewardVideoFail runs when it
		// fails.
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnVideoBoatUnlocked, RewardVideoFail);
	}

	/// <summary>
	/// Unlocks the tube the player is standing at and selects it in one step, so unlike a cash
	/// purchase no Select press is needed. Current_Mat takes the material the trigger put in
	/// tempMat.
	/// </summary>
	public void OnVideoBoatUnlocked()
	{
		SoundManager.Instance.ButtonClickSound();

		RewardVideoBoatUnlock.SetActive(false);
		PlayerPrefs.SetInt(Current_Tube_Tag, 1);
		Selected_Tube_tag = Current_Tube_Tag;
		Selected_Tube_name = Current_Tube_Name;
		Has_Tube = true;
		Tube_Image.gameObject.SetActive(true);
		arrowComponent.At_Top = false;
		Arrow.SetActive(false);
		Show_Info_Anim("Boat Unlocked. Now go to ride.");
		Current_Mat = tempMat;
		Slelect_SLide_Btn.gameObject.SetActive(false);

		if (OnPurchaseItem != null)
		{
			OnPurchaseItem();
		}

		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			GoogleAnalyticsV4.instance.LogScreen(Current_Tube_Tag + " tube unlocked");
		}

	}

	/// <summary>
	/// Stores the slime boat unlock and makes it the selected tube, but Has_Tube stays unchanged,
	/// so the slide button appears only after Select_Tube. The analytics label uses whichever tube
	/// trigger was entered last.
	/// </summary>
	public void IAPSlimeBoatPurchase()
	{
		SoundManager.Instance.ButtonClickSound();

		IAPSlimeBoat.SetActive(false);
		PlayerPrefs.SetInt("SlimeBoat", 1);
		Selected_Tube_tag = "SlimeBoat";
		Selected_Tube_name = "SlimeBoat";

		if (isClose)
		{
			Show_Info_Anim("Boat Unlocked. Select this boat to Slide.");
			Slelect_SLide_Btn.gameObject.SetActive(true);
		}


		if (OnPurchaseItem != null)
		{
			OnPurchaseItem();
		}

		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			GoogleAnalyticsV4.instance.LogScreen(Current_Tube_Tag + " tube unlocked");
		}

	}

	/// <summary>
	/// Records nothing itself; it re-offers Select when the player is at a tube and notifies
	/// OnPurchaseItem subscribers.
	/// </summary>
	public void IAPPurchaseAll()
	{
		if (isClose)
		{
			Show_Info_Anim("Boat Unlocked. Select this boat to Slide.");
			Slelect_SLide_Btn.gameObject.SetActive(true);
		}


		if (OnPurchaseItem != null)
		{
			OnPurchaseItem();
		}
	}

	/// <summary>
	/// Mirrors OnTriggerEnter, hiding whatever prompt that trigger's entry showed.
	/// </summary>
	private void OnTriggerExit(Collider other)
	{
		if (other.name == "Station")
		{
			SoundManager.Instance.Play_Elevator_Sound();
			other.gameObject.GetComponent<Animation>().Play("Door_Close");
		}
		else if (other.name == "TrainTrigger")
		{
			trainColliders.Remove(other.transform);

			if (trainColliders.Count <= 0)
				EnterTrainButton.SetActive(false);
		}
		else if (other.name == "SpecialSlidesTrigger")
		{
			RideSpecialSlidesPanel.SetActive(false);
		}
		else if (other.name == "FerrisWheelTrigger")
		{
			EnterFerrisWheelButton.SetActive(false);
		}
		else if (other.name == "TeacupTrigger")
		{
			EnterTeacupButton.SetActive(false);
		}
		else if (other.name == "SwingRide1Trigger")
		{
			EnterSwingRide1Button.SetActive(false);
		}
		else if (other.name == "SwingRide2Trigger")
		{
			EnterSwingRide2Button.SetActive(false);
		}
		else if (other.name == "WipeoutTrigger")
		{
			EnterWipeoutButton.SetActive(false);
		}
		else if (other.name == "RollercoasterTrigger")
		{
			EnterRollercoasterButton.SetActive(false);
		}
		else if (other.gameObject.tag == "SlideTrack")
		{
			Slide_Button.gameObject.SetActive(false);
			Unlock_Slide_Btn.gameObject.SetActive(false);
		}
		else if (other.tag == "RedTube")
		{
			isClose = false;
			Slelect_SLide_Btn.gameObject.SetActive(false);
			RewardVideoBoatUnlock.SetActive(false);
		}
		else if (other.tag == "RedTube2")
		{
			isClose = false;
			Slelect_SLide_Btn.gameObject.SetActive(false);
			Buy_Button.gameObject.SetActive(false);
		}
		else if (other.tag == "YellowTube")
		{
			isClose = false;
			Slelect_SLide_Btn.gameObject.SetActive(false);
			Buy_Button.gameObject.SetActive(false);
		}
		else if (other.tag == "YellowTube2")
		{
			isClose = false;
			Slelect_SLide_Btn.gameObject.SetActive(false);
			Buy_Button.gameObject.SetActive(false);
		}
		else if (other.tag == "BlueTube")
		{
			isClose = false;
			Slelect_SLide_Btn.gameObject.SetActive(false);
			RewardVideoBoatUnlock.SetActive(false);
		}
		else if (other.tag == "SlimeBoat")
		{
			isClose = false;
			Slelect_SLide_Btn.gameObject.SetActive(false);
			IAPSlimeBoat.SetActive(false);
		}
		else if (other.tag == "BlueTube2")
		{
			isClose = false;
			Slelect_SLide_Btn.gameObject.SetActive(false);
			Buy_Button.gameObject.SetActive(false);
		}
		else if (other.gameObject.tag == "SlideTrack")
		{
			Unlock_Slide_Btn.gameObject.SetActive(false);
		}
		else if (other.gameObject.tag == "Water")
		{
			// Walk speed and the ride button come back only when the last overlapping water
			// collider has been left.
			waterCollisions.Remove(other);
			if (waterCollisions.Count == 0) {
				tpc.m_MoveSpeedMultiplier = WalkSpeedMultiplier;
				RideSelectButton.SetActive(true);
			}
		}
	}

	/// <summary>
	/// First delayed step of the elevator chain; it waits for the cabin to travel before
	/// ElevatorUp_Open_Doors runs.
	/// </summary>
	private void Elevator_Move_Up()
	{
		Station.transform.Find("Elevator_System").GetComponent<ElevatorSystem>().Move_Up();
		gameObject.GetComponent<Animator>().SetBool("OnGround", true);
		Invoke("ElevatorUp_Open_Doors", 6f);
	}

	private void ElevatorUp_Open_Doors()
	{
		gameObject.GetComponent<Animator>().SetBool("OnGround", true);
		SoundManager.Instance.Play_Elevator_Sound();
		Station.GetComponent<Animation>().Play("Door_Open");
		Invoke("Elevator_Up_Enable_Player", 2f);
	}

	private void Elevator_Up_Enable_Player()
	{
		// Moves the player to the station's PlayerPosition child and faces PlayerLook. It restores
		// the camera target and the player child hidden on entry, then removes the fade panel.
		transform.position = Station.transform.Find("PlayerPosition").position;
		transform.LookAt(Station.transform.Find("PlayerLook"));
		FindObjectOfType<AutoCam>().SetTarget(transform.Find("CamTarget").transform);
		transform.GetChild(2).gameObject.SetActive(true);
		Game_Play_Controller.GetComponent<GamePlayController>().fade_in_panel.SetActive(false);
	}

	/// <summary>
	/// Invoked 2 s after arrival at the top so the doors finish closing before the cabin descends.
	/// </summary>
	private void DoorsClose_Go_Down()
	{
		Station.transform.Find("Elevator_System").GetComponent<ElevatorSystem>().Move_Down();
	}

	/// <summary>
	/// Expects a tube to be selected and Current_Track and UpperEnd to be set; the Slide button is
	/// only offered after Has_Tube is set by a select or video unlock. The cart is track child 0,
	/// and track child 3 is hidden during the ride. Return_Tube shows child 3 again and respawns
	/// it.
	/// </summary>
	public void On_Slide_Button()
	{

		if (OnEnterSlide != null)
		{
			OnEnterSlide();
		}

		RideSelectButton.SetActive(false);
		RideSelectMenu.SetActive(false);

		Slide = Current_Track.transform.GetChild(0).gameObject;
		Current_Track.transform.GetChild(3).gameObject.SetActive(false);
		SoundManager.Instance.ButtonClickSound();
		SoundManager.Instance.PlaySlideSound();

		// Tube visuals are picked by the selected name and tag. For example, tag "BlueTube2" with
		// name "120" contains "2", so cart child 1 gets material B2. A plain "YellowTube" named
		// "0" falls to the last branch and puts Y1 on child 0.
		if (Selected_Tube_name == "SlimeBoat")
		{
			Slide.transform.GetChild(3).gameObject.SetActive(true);
		}
		else if (Selected_Tube_tag.Contains("2"))
		{
			if (Selected_Tube_name == "150")
			{
				Slide.transform.GetChild(2).gameObject.SetActive(true);
			}
			else if (Selected_Tube_name == "130")
			{
				Slide.transform.GetChild(1).GetComponent<MeshRenderer>().material = R2;
				Slide.transform.GetChild(1).gameObject.SetActive(true);
			}
			else if (Selected_Tube_name == "120")
			{
				Slide.transform.GetChild(1).GetComponent<MeshRenderer>().material = B2;
				Slide.transform.GetChild(1).gameObject.SetActive(true);
			}
		}
		else
		{
			if (Selected_Tube_name == "0")
			{
				Slide.transform.GetChild(0).GetComponent<MeshRenderer>().material = Y1;
			}
			else if (Selected_Tube_name == "80")
			{
				Slide.transform.GetChild(0).GetComponent<MeshRenderer>().material = R1;
			}
			else if (Selected_Tube_name == "100")
			{
				Slide.transform.GetChild(0).GetComponent<MeshRenderer>().material = B1;
			}

			Slide.transform.GetChild(0).gameObject.SetActive(true);
		}

		Show_Info_Anim("Enjoy the slide.");
		// A cart with no track assigned is attached to the Track component on its sibling at index
		// 1, the track the cart belongs to.
		if (Slide.GetComponent<ZenFulcrum.Track.TrackCart>().CurrentTrack == null)
		{
			Slide.GetComponent<ZenFulcrum.Track.TrackCart>().CurrentTrack = Slide.transform.parent.GetChild(1).gameObject.GetComponent<ZenFulcrum.Track.Track>();
		}

		Slide.SetActive(true);
		FindObjectOfType<AutoCam>().SetTarget(Slide.transform.Find("CamTarget"));
		// Parenting the camera to the cart makes it ride along; the water branch of OnTriggerEnter
		// detaches it again.
		Camera.transform.SetParent(Slide.transform);
		Slide_Button.gameObject.SetActive(false);
		// Re-arms the top-of-elevator trigger so the next elevator ride is detected on arrival.
		UpperEnd.GetComponent<BoxCollider>().enabled = true;
		Cam_Slider.gameObject.SetActive(true);
		SoundManager.Instance.Play_Wind_Sound(true);
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			GoogleAnalyticsV4.instance.LogScreen(Selected_Tube_tag + " used to slide on " + Slide.transform.parent.name);
		}
	}

	/// <summary>
	/// Spawns a splash at the player's position every second, with no end condition, until the
	/// coroutine is stopped or this object is disabled.
	/// </summary>
	IEnumerator Water_Splashes()
	{
		while (true)
		{
			yield return new WaitForSeconds(1f);
			Instantiate(Water_Splash, transform.position, Quaternion.identity);
		}
	}

	/// <summary>
	/// Only a physical collision with a Dead-tagged object ends the game, and the object's name is
	/// passed on; a trigger with that tag is ignored in OnTriggerEnter.
	/// </summary>
	void OnCollisionEnter(Collision col)
	{
		if (col.gameObject.tag == "Dead")
		{
			Game_Play_Controller.GetComponent<GamePlayController>().Game_Over(col.gameObject.name);
		}
	}

	/// <summary>
	/// A missing key reads as 0, so anything never stored counts as locked; only an exact 1 counts
	/// as unlocked.
	/// </summary>
	private bool Check_Lock_State(string key)
	{
		if (PlayerPrefs.GetInt(key) == 1)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	int Current_Price;

	/// <summary>
	/// The price comes from the tube's name: with 100 cash, a tube named "80" leaves 20, stores the
	/// unlock flag and selects it, though Has_Tube waits for Select. The Buy button is hidden
	/// before the check, so after a failed attempt the player must re-enter the trigger to see it
	/// again.
	/// </summary>
	public void On_Buy_Button()
	{
		SoundManager.Instance.ButtonClickSound();
		Buy_Button.gameObject.SetActive(false);
		int price = int.Parse(Current_Tube_Name);
		if (Player_Cash >= price)
		{
			Player_Cash -= price;
			PlayerPrefs.SetInt(Current_Tube_Tag, 1);
			Selected_Tube_tag = Current_Tube_Tag;
			Selected_Tube_name = Current_Tube_Name;
			Show_Info_Anim("Buy successful. Select this tube to Slide.");
			Current_Mat = tempMat;
			Slelect_SLide_Btn.gameObject.SetActive(true);
			Set_Cash_Text();

			if (OnPurchaseItem != null)
			{
				OnPurchaseItem();
			}

			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				GoogleAnalyticsV4.instance.LogScreen(Current_Tube_Tag + " tube unlocked");
			}
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	/// <summary>
	/// Shows both offers for 4 s. A second call within that window still gets hidden when the first
	/// call's timer ends; called 2 s apart, the second display lasts only 2 s.
	/// </summary>
	public IEnumerator NoCashPrompt()
	{
		NoCashFreeReward.SetActive(true);
		NoCashOpenShop.SetActive(true);
		yield return new WaitForSeconds(4f);
		NoCashFreeReward.SetActive(false);
		NoCashOpenShop.SetActive(false);
	}

	/// <summary>
	/// All three labels show the same persisted balance, and the cash animation replays on every
	/// refresh.
	/// </summary>
	public void Set_Cash_Text()
	{
		canvas.GetComponent<Animation>().Play("cash_anim");

		Cash_Text.text = Player_Cash.ToString();
		Cash2_Text.text = Player_Cash.ToString();
		Cash3_Text.text = Player_Cash.ToString();
	}

	/// <summary>
	/// Stopping a running clip first makes each new message replay the info animation from its
	/// start; every message also plays a click sound.
	/// </summary>
	public void Show_Info_Anim(string detail)
	{
		SoundManager.Instance.ButtonClickSound();
		if (canvas.GetComponent<Animation>().IsPlaying("info_anim"))
		{
			canvas.GetComponent<Animation>().Stop("info_anim");
		}

		canvas.GetComponent<Animation>().Play("info_anim");
		Info_Text.text = detail;
	}

	/// <summary>
	/// Pays 20 at once, but the labels refresh 4 s later through Invoke. The cart is moved to its
	/// parent's last child, all four tube visuals are hidden and the cart is disabled. Has_Tube
	/// goes false, so a tube must be selected again before the next slide.
	/// </summary>
	public void Return_Tube()
	{
		Watch_Video_Panel.SetActive(true);
		Player_Cash += 20;
		SoundManager.Instance.Play_Wind_Sound(false);
		Tube_Image.gameObject.SetActive(false);
		Show_Info_Anim("Well done. Cash rewarded 20.");
		Invoke("Set_Cash_Text", 4f);
		Has_Tube = false;
		int index = Slide.transform.parent.childCount - 1;
		Slide.transform.position = Slide.transform.parent.GetChild(index).position;
		PedestrianSlider ps = Current_Track.transform.GetChild(3).gameObject.GetComponent<PedestrianSlider>();
		ps.gameObject.SetActive(true);
		ps.Respawn();
		Tube_Image.gameObject.SetActive(false);
		Slide.transform.GetChild(0).gameObject.SetActive(false);
		Slide.transform.GetChild(1).gameObject.SetActive(false);
		Slide.transform.GetChild(2).gameObject.SetActive(false);
		Slide.transform.GetChild(3).gameObject.SetActive(false);
		Cam_Slider.gameObject.SetActive(false);
		Slide.SetActive(false);
		Game_Play_Controller.GetComponent<GamePlayController>().Complete_Ride();
	}

	/// <summary>
	/// Fixes the ride tube from the tube being stood at, then starts the loading and ad sequence.
	/// </summary>
	public void Select_Tube()
	{
		SoundManager.Instance.ButtonClickSound();
		Selected_Tube_tag = Current_Tube_Tag;
		Selected_Tube_name = Current_Tube_Name;
		Has_Tube = true;
		Slelect_SLide_Btn.gameObject.SetActive(false);
		Tube_Image.gameObject.SetActive(true);
		arrowComponent.At_Top = false;
		Arrow.SetActive(false);
		Show_Info_Anim("Now go to ride.");
		Ad_Call();
	}

	/// <summary>
	/// Closes the loading panel and black screen 1 s after the ad step, on both the success and
	/// exception paths of LoadAd.
	/// </summary>
	IEnumerator Close_Loading()
	{
		yield return new WaitForSeconds(1f);
		Game_Play_Controller.GetComponent<GamePlayController>().Loading_Panel.SetActive(false);
		blackScreen.enabled = false;
	}

	/// <summary>
	/// Unlocking costs a fixed 100: with 130 cash, 30 remains and the track stored in Current_Slide
	/// is flagged. If a tube is already held, the Slide button is offered right away.
	/// </summary>
	public void On_UnlockSlide_Btn()
	{
		SoundManager.Instance.ButtonClickSound();
		Unlock_Slide_Btn.gameObject.SetActive(false);

		if (Player_Cash >= 100)
		{
			PlayerPrefs.SetInt(Current_Slide, 1);
			Show_Info_Anim("Slide unlocked successfully.");
			Player_Cash -= 100;
			Set_Cash_Text();
			if (Has_Tube)
			{
				Slide_Button.gameObject.SetActive(true);
			}

			if (OnPurchaseItem != null)
			{
				OnPurchaseItem();
			}

			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				GoogleAnalyticsV4.instance.LogScreen(Current_Slide + " slide track unlocked");
			}
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	void Ad_Call()
	{
		Game_Play_Controller.GetComponent<GamePlayController>().Loading_Panel.SetActive(true);
		canvas.GetComponent<Animation>().Play("loading_fill");
		StartCoroutine(LoadAd());
	}

	/// <summary>
	/// The waits sit before the try block because C# does not allow yield return inside a try that
	/// has a catch. An ad is requested only when the device reports connectivity and "isAdsoff" is
	/// 0, and the loading screen is closed either way.
	/// </summary>
	IEnumerator LoadAd()
	{
		yield return new WaitForSeconds(2f);
		blackScreen.enabled = true;

		yield return null;

		try
		{
			if (Application.internetReachability != NetworkReachability.NotReachable && PlayerPrefs.GetInt("isAdsoff", 0) == 0)
			{
				AdsHandler.Instance.LoadAd();
			}
			StartCoroutine(Close_Loading());
		}
		catch
		{
			StartCoroutine(Close_Loading());
		}
	}

	void Call_Water_Exit()
	{
		Show_Info_Anim("Follow the arrow to exit pool.");
	}

	/// <summary>
	/// Static, so a reward video can finish without a live PlayerManager. It adds 20 to the stored
	/// balance, where a first-ever reward with no key yields 60. It then hides the loading screen
	/// and notifies whichever of MenuHandler or GamePlayController exists in the loaded scene.
	/// </summary>
	public static void RewardVideoSuccess()
	{
		Debug.Log("The ad was successfully shown.");

		int cashAmmount = PlayerPrefs.GetInt("Cash", 40);
		cashAmmount = cashAmmount + 20;
		PlayerPrefs.SetInt("Cash", cashAmmount);

		if (loadingScreen == null)
			FindLoadingScreen();

		if (loadingScreen != null)
			loadingScreen.SetActive(false);

		if (FindObjectOfType<MenuHandler>() != null)
		{
			FindObjectOfType<MenuHandler>().Set_Player_Cash(false);
		}

		if (FindObjectOfType<GamePlayController>() != null)
		{
			FindObjectOfType<GamePlayController>().video_watched();
		}
	}

	/// <summary>
	/// Adds the purchased amount to the stored cash and notifies the same listeners as the video
	/// reward, with GamePlayController told through IAP_Complete.
	/// </summary>
	public static void IAPCashPurchaseSuccess(int cashAmmount)
	{
		Debug.Log("On IAP Purchase, adding " + cashAmmount + " cash.");

		int cash = PlayerPrefs.GetInt("Cash", 40);

		cash += cashAmmount;
		PlayerPrefs.SetInt("Cash", cash);

		if (loadingScreen == null)
			FindLoadingScreen();

		if (loadingScreen != null)
			loadingScreen.SetActive(false);

		if (FindObjectOfType<MenuHandler>() != null)
		{
			FindObjectOfType<MenuHandler>().Set_Player_Cash(false);
		}

		if (FindObjectOfType<GamePlayController>() != null)
		{
			FindObjectOfType<GamePlayController>().IAP_Complete();
		}
	}


	/// <summary>
	/// On failure only the loading overlay is hidden; no cash changes.
	/// </summary>
	public static void RewardVideoFail()
	{
		Debug.LogError("The ad was skipped/failed");

		if (loadingScreen == null)
			FindLoadingScreen();

		if (loadingScreen != null)
			loadingScreen.SetActive(false);
	}

	public void FreeCashButton()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(RewardVideoSuccess, RewardVideoFail);
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so the cache must be filled while the overlay
	/// is visible. After a scene reload the cached object compares equal to null under Unity's
	/// overloaded equality, which triggers a fresh search.
	/// </summary>
	static void FindLoadingScreen()
	{
		loadingScreen = GameObject.Find("Loading");
	}

	/// <summary>
	/// Reached through TrainCash after payment or TrainVideo after a successful video. It swaps the
	/// player camera for the ride camera and hides the player and controls, and OnExitTrainButton
	/// reverses each change.
	/// </summary>
	void OnEnterTrainButton()
	{
		SoundManager.Instance.ButtonClickSound();
		TrainCam.SetActive(true);
		PlayerRendererToggle.SetActive(false);
		EnterTrainButton.SetActive(false);
		ExitTrainButton.SetActive(true);
		TrainSpeedSlider.SetActive(true);
		PlayerCamera.enabled = false;
		Arrow.SetActive(false);
		Joystick.SetActive(false);
		SoundManager.Instance.Play_Train_Sound();
		RideSelectButton.SetActive(false);
		RideSelectMenu.SetActive(false);

		OnRollercoaster5 = true;
	}
	public void OnExitTrainButton()
	{
		TrainCam.SetActive(false);
		PlayerRendererToggle.SetActive(true);
		ExitTrainButton.SetActive(false);
		TrainSpeedSlider.SetActive(false);
		PlayerCamera.enabled = true;
		Arrow.SetActive(true);
		Joystick.SetActive(true);
		SoundManager.Instance.Turn_Off();
		SoundManager.Instance.ButtonClickSound();
		RideSelectButton.SetActive(true);

		OnRollercoaster5 = false;
	}

	/// <summary>
	/// The rollercoaster also enables its own sound object and rewinds its slider animation to the
	/// start for each ride.
	/// </summary>
	void OnEnterRollercoasterButton()
	{
		SoundManager.Instance.ButtonClickSound();
		RollercoasterCam.SetActive(true);
		OnRollercoaster = true;
		RollercoasterSound.SetActive(true);
		PlayerRendererToggle.SetActive(false);
		EnterRollercoasterButton.SetActive(false);
		ExitRollercoasterButton.SetActive(true);
		RollercoasterSlider.SetActive(true);
		RollercoasterSlider.GetComponent<RollercoasterSlider>().SetAnimationToStart();
		PlayerCamera.enabled = false;
		Arrow.SetActive(false);
		Joystick.SetActive(false);
		RideSelectButton.SetActive(false);
		RideSelectMenu.SetActive(false);
	}

	public void OnExitRollercoasterButton()
	{
		RollercoasterCam.SetActive(false);
		OnRollercoaster = false;
		RollercoasterSound.SetActive(false);
		PlayerRendererToggle.SetActive(true);
		ExitRollercoasterButton.SetActive(false);
		RollercoasterSlider.SetActive(false);
		PlayerCamera.enabled = true;
		Arrow.SetActive(true);
		Joystick.SetActive(true);
		RideSelectButton.SetActive(true);
	}

	void OnEnterFerrisWheelButton()
	{
		SoundManager.Instance.ButtonClickSound();
		FerrisWheelCam.SetActive(true);
		PlayerRendererToggle.SetActive(false);
		EnterFerrisWheelButton.SetActive(false);
		FerrisWheelSlider.SetActive(true);
		ExitFerrisWheelButton.SetActive(true);
		PlayerCamera.enabled = false;
		Arrow.SetActive(false);
		Joystick.SetActive(false);
		RideSelectButton.SetActive(false);
		RideSelectMenu.SetActive(false);

		OnRollercoaster1 = true;
	}
	public void OnExitFerrisWheelButton()
	{
		FerrisWheelCam.SetActive(false);
		PlayerRendererToggle.SetActive(true);
		ExitFerrisWheelButton.SetActive(false);
		PlayerCamera.enabled = true;
		FerrisWheelSlider.SetActive(false);
		Arrow.SetActive(true);
		Joystick.SetActive(true);
		SoundManager.Instance.Turn_Off();
		SoundManager.Instance.ButtonClickSound();
		RideSelectButton.SetActive(true);

		OnRollercoaster1 = false;
	}

	void OnEnterTeacupButton()
	{
		SoundManager.Instance.ButtonClickSound();
		TeacupCam.SetActive(true);
		PlayerRendererToggle.SetActive(false);
		EnterTeacupButton.SetActive(false);
		ExitTeacupButton.SetActive(true);
		TeacupSlider.SetActive(true);
		PlayerCamera.enabled = false;
		Arrow.SetActive(false);
		Joystick.SetActive(false);
		RideSelectButton.SetActive(false);
		RideSelectMenu.SetActive(false);

		OnRollercoaster4 = true;
	}

	/// <summary>
	/// Grants 60 of flight time through the Fly script and puts Time.timeScale back to 1.
	/// </summary>
	void OnFlightButton()
	{
		SoundManager.Instance.ButtonClickSound();

		flyPanel.SetActive(false);
		flyScript.SetTimer(60f);
		Time.timeScale = 1f;
	}

	public void OnExitTeacupButton()
	{
		TeacupCam.SetActive(false);
		PlayerRendererToggle.SetActive(true);
		ExitTeacupButton.SetActive(false);
		PlayerCamera.enabled = true;
		Arrow.SetActive(true);
		TeacupSlider.SetActive(false);
		Joystick.SetActive(true);
		SoundManager.Instance.Turn_Off();
		SoundManager.Instance.ButtonClickSound();
		RideSelectButton.SetActive(true);

		OnRollercoaster4 = false;
	}

	void OnEnterSwingRide1Button()
	{
		SoundManager.Instance.ButtonClickSound();
		SwingRide1Cam.SetActive(true);
		PlayerRendererToggle.SetActive(false);
		SwingRide1Slider.SetActive(true);
		EnterSwingRide1Button.SetActive(false);
		ExitSwingRide1Button.SetActive(true);
		PlayerCamera.enabled = false;
		Arrow.SetActive(false);
		Joystick.SetActive(false);
		RideSelectButton.SetActive(false);
		RideSelectMenu.SetActive(false);

		OnRollercoaster2 = true;
	}
	public void OnExitSwingRide1Button()
	{
		SwingRide1Cam.SetActive(false);
		PlayerRendererToggle.SetActive(true);
		ExitSwingRide1Button.SetActive(false);
		SwingRide1Slider.SetActive(false);
		PlayerCamera.enabled = true;
		Arrow.SetActive(true);
		Joystick.SetActive(true);
		SoundManager.Instance.Turn_Off();
		SoundManager.Instance.ButtonClickSound();
		RideSelectButton.SetActive(true);

		OnRollercoaster2 = false;
	}
	void OnEnterSwingRide2Button()
	{
		SoundManager.Instance.ButtonClickSound();
		SwingRide2Cam.SetActive(true);
		PlayerRendererToggle.SetActive(false);
		EnterSwingRide2Button.SetActive(false);
		SwingRide2Slider.SetActive(true);
		ExitSwingRide2Button.SetActive(true);
		PlayerCamera.enabled = false;
		Arrow.SetActive(false);
		Joystick.SetActive(false);
		RideSelectButton.SetActive(false);
		RideSelectMenu.SetActive(false);

		OnRollercoaster3 = true;
	}
	void OnEnterWipeoutButton()
	{
		SoundManager.Instance.ButtonClickSound();
		WipeoutCam.SetActive(true);
		PlayerRendererToggle.SetActive(false);
		EnterWipeoutButton.SetActive(false);
		WhipeoutSlider.SetActive(true);
		ExitWipeoutButton.SetActive(true);
		PlayerCamera.enabled = false;
		Arrow.SetActive(false);
		Joystick.SetActive(false);
		// Rewinding before Play restarts the wipeout animation from the beginning on every entry.
		WipeoutAnimation.Rewind();
		WipeoutAnimation.Play();
		RideSelectButton.SetActive(false);
		RideSelectMenu.SetActive(false);

		OnRollercoaster6 = true;
	}

	public void OnExitSwingRide2Button()
	{
		SwingRide2Cam.SetActive(false);
		PlayerRendererToggle.SetActive(true);
		ExitSwingRide2Button.SetActive(false);
		SwingRide2Slider.SetActive(false);
		PlayerCamera.enabled = true;
		Arrow.SetActive(true);
		Joystick.SetActive(true);
		SoundManager.Instance.Turn_Off();
		SoundManager.Instance.ButtonClickSound();
		RideSelectButton.SetActive(true);

		OnRollercoaster3 = false;
	}

	public void OnExitWipeoutButton()
	{
		WipeoutCam.SetActive(false);
		PlayerRendererToggle.SetActive(true);
		ExitWipeoutButton.SetActive(false);
		WhipeoutSlider.SetActive(false);
		PlayerCamera.enabled = true;
		Arrow.SetActive(true);
		Joystick.SetActive(true);
		SoundManager.Instance.Turn_Off();
		SoundManager.Instance.ButtonClickSound();
		WipeoutAnimation.Rewind();
		RideSelectButton.SetActive(true);

		OnRollercoaster6 = false;
	}

	/// <summary>
	/// Each paid ride costs 25: 30 cash leaves 5 and starts the ride, while 20 cash shows the
	/// shortage message and the offers instead.
	/// </summary>
	public void TrainCash()
	{
		if (Player_Cash >= 25)
		{
			Player_Cash -= 25;
			Set_Cash_Text();
			OnEnterTrainButton();
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	/// <summary>
	/// Only the success callback is given, so a failed or skipped video leaves the player where
	/// they were.
	/// </summary>
	public void TrainVideo()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnEnterTrainButton);
	}

	public void FerrisWheelCash()
	{
		if (Player_Cash >= 25)
		{
			Player_Cash -= 25;
			Set_Cash_Text();
			OnEnterFerrisWheelButton();
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	public void FerrisWheelVideo()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnEnterFerrisWheelButton);
	}

	public void TeacupCash()
	{
		if (Player_Cash >= 25)
		{
			Player_Cash -= 25;
			Set_Cash_Text();
			OnEnterTeacupButton();
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	public void TeacupVideo()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnEnterTeacupButton);
	}


	public void FlightVideo()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnFlightButton);

	}

	public void SwingRide1Cash()
	{
		if (Player_Cash >= 25)
		{
			Player_Cash -= 25;
			Set_Cash_Text();
			OnEnterSwingRide1Button();
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	public void SwingRide1Video()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnEnterSwingRide1Button);
	}
	public void SwingRide2Cash()
	{
		if (Player_Cash >= 25)
		{
			Player_Cash -= 25;
			Set_Cash_Text();
			OnEnterSwingRide2Button();
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	public void SwingRide2Video()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnEnterSwingRide2Button);
	}
	public void WipeoutCash()
	{
		if (Player_Cash >= 25)
		{
			Player_Cash -= 25;
			Set_Cash_Text();
			OnEnterWipeoutButton();
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	public void WipeoutVideo()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnEnterWipeoutButton);
	}

	/// <summary>
	/// Pays 25 to switch off the day-night cycle, with the same balance check as the rides.
	/// </summary>
	public void TimeCycleCash()
	{
		if (Player_Cash >= 25)
		{
			Player_Cash -= 25;
			Set_Cash_Text();
			OnTimecycleButton();
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	public void TimeCycleVideo()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnTimecycleButton);
	}

	void OnTimecycleButton()
	{
		dayNightHandler.TurnOffCycle();
	}

	public void RollercoasterCash()
	{
		if (Player_Cash >= 25)
		{
			Player_Cash -= 25;
			Set_Cash_Text();
			OnEnterRollercoasterButton();
		}
		else
		{
			Show_Info_Anim("You don't have enough cash.");
			StartCoroutine(NoCashPrompt());
		}
	}

	public void RollercoasterVideo()
	{
		WelbeVel.Ads.VideoAdHandler.ShowRewardVideo(OnEnterRollercoasterButton);
	}

	/// <summary>
	/// Swaps which raycaster is enabled so only the daily spin UI receives clicks while it is open;
	/// CloseDailySpin swaps them back.
	/// </summary>
	public void EnableDailySpin()
	{
		UICanvas.enabled = false;
		DailySpinCanvas.SetActive(true);
		DailySpinCamera.SetActive(true);
		dailyspinRaycaster.enabled = true;
		canvasRaycaster.enabled = false;
	}

	public void CloseDailySpin()
	{
		UICanvas.enabled = true;
		DailySpinCanvas.SetActive(false);
		DailySpinCamera.SetActive(false);
		dailyspinRaycaster.enabled = false;
		canvasRaycaster.enabled = true;
	}

	/// <summary>
	/// Redraws the labels whenever other code announces a cash change through EventManager.
	/// </summary>
	void EventManager_OnCashUpdated()
	{
		Set_Cash_Text();
	}
	public void SetPlayerCam()
	{
		cam.SetTarget(CameraTarget);
	}
	/// <summary>
	/// With toggle false the player is hidden, its collider is off and its rigidbody is kinematic
	/// so physics leaves it in place, and the arrow moves to the car anchor; true restores all of
	/// these.
	/// </summary>
	public void TogglePlayer(bool toggle)
	{
		PlayerColliderToggle.enabled = toggle;
		PlayerRendererToggle.SetActive(toggle);
		PlayerToggleRigidbody.isKinematic = !toggle;
		Arrow.transform.SetParent(!toggle ? ArrowPosCar : ArrowPosPlayer);
		Arrow.transform.position = !toggle ? ArrowPosCar.position : ArrowPosPlayer.position;
	}

	/// <summary>
	/// Replaces only the yaw; the current pitch and roll are kept.
	/// </summary>
	public void PlacePlayer(Vector3 _position, float rotation)
	{
		transform.position = _position;
		transform.eulerAngles = new Vector3(transform.eulerAngles.x, rotation, transform.eulerAngles.z);
	}
	/// <summary>
	/// At_Top stays true until Update sees the player below HeightThreshold or SetArrowGround
	/// clears it.
	/// </summary>
	public void SetArrowSlidePlatform()
	{
		Arrow.SetActive(true);
		arrowComponent.At_Top = true;
	}

	public void SetArrowGround()
	{
		arrowComponent.At_Top = false;
	}
}
