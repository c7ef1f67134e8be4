/*
 * Builds the park scene GamePlayDupe in code and checks the park's shops, elevator, slides, pool,
 * rides and flight through PlayerManager's button methods. The ParkScene constructor creates the
 * ads, loading, sound and UI objects, the elevator station, the tube and slide triggers, the pool,
 * the ride objects and the player. It wires them all into PlayerManager, activates the player last
 * and runs five frames. Go teleports the player and runs six frames so trigger enter and exit
 * events fire. Each test builds its own ParkScene on the engine that EngineTest resets, then
 * asserts cash, PlayerPrefs keys and which panels are active.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.CinematicEffects;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets.ImageEffects;
using Xunit;
using ZenFulcrum.Track;
using static SceneBuilder;

// The park scene "GamePlayDupe" as its scene file holds it: the player at the foot of the elevator
// station, the slide platform up top with its tubes and slides, the pool below, the rides, the UI.
public class ParkScene
{
	public PlayerManager Pm;
	public GamePlayController Gpc;
	public Arrow Arrow;
	public GameObject Station, Pool, Exit, Track1, Track3, TrainA, TrainB, Yellow, Red2, Red, Slime;
	public TrainSpeedSlider Train;
	public TeacupSlider Teacup;
	public RollercoasterSlider Coaster;
	public RollerCoasterGlasses Glasses;
	public DayNightHandler DayNight;
	public RideSelection Rides;
	public Fly Fly;
	public FlyJoystick Joystick;
	/// <summary>
	/// Eight empty materials named Slide0 to Slide7. Tests find the arrow's current slide by this
	/// array's index.
	/// </summary>
	public Material[] Signs = new Material[8];

	public ParkScene(int cash = -1)
	{
		// The default of -1 leaves the stored Cash alone, so the game's own starting amount
		// applies; the tests expect 40.
		if (cash >= 0) PlayerPrefs.SetInt("Cash", cash);
		// Manager objects follow the inactive, fill, activate order, so their Awake and OnEnable
		// see the values set here.
		GameObject ads = Inactive("Ads");
		ads.AddComponent<_VGAdsIdScript>()._AdmobIntersitailId = "interstitial";
		ads.AddComponent<HeyzapHandler>().PreloadRewardedVideo = true;
		ads.AddComponent<AdmobVGScript>();
		ads.AddComponent<AdsHandler>();
		ads.SetActive(true);
		Wake(Inactive("Loading Screen").AddComponent<LoadingScreen>());
		GameObject sound = Inactive("Sound");
		sound.AddComponent<AudioSource>();
		Obj("Wind", sound.transform);
		Wake(sound.AddComponent<SoundManager>());
		Make<GoogleAnalyticsV4>("Analytics");
		Obj("BlackScreen", null, "BlackScreen").AddComponent<Image>();
		AutoCam cam = Make<AutoCam>("CameraRig");
		Animation canvas = Make<Canvas>("Canvas").gameObject.AddComponent<Animation>();
		// One-second empty clips, so any playback by these names finds a clip.
		foreach (string clip in new[] { "cash_anim", "info_anim", "loading_fill" }) canvas.AddClip(new AnimationClip(clip, 1f), clip);
		Gpc = Wake(Inactive("GamePlay").AddComponent<GamePlayController>());
		// These panels start hidden so tests can watch them turn on.
		Off(Gpc.fade_in_panel, Gpc.Loading_Panel, Gpc.Video_Panel, Gpc.Game_Over_Panel, Gpc.Ride_Complete_Panel);
		// The name the ad callbacks look for to hide it when an ad closes.
		Gpc.Loading_Panel.name = "Loading";

		// Elevator station: doors, the lift with its camera point, and the top where it lets out.
		Station = RaceScenes.Trigger("Station", Vector3.zero, new Vector3(6, 4, 6));
		Clips(Station.AddComponent<Animation>(), "Door_Open", "Door_Close");
		GameObject lift = RaceScenes.Trigger("Elevator_System", new Vector3(0, 0, 2), new Vector3(2, 4, 2), null, Station.transform);
		Clips(lift.AddComponent<ElevatorSystem>().GetComponent<Animation>(), "Move_Up", "Move_Down");
		Obj("CamTarget", lift.transform);
		// The player is put here at the top. The elevator test expects y = 20 after the ride.
		Obj("PlayerPosition", Station.transform).transform.position = new Vector3(0, 20, 2);
		Obj("PlayerLook", Station.transform).transform.position = new Vector3(0, 20, 5);
		RaceScenes.Trigger("UpperEnd", new Vector3(0, 20, 2), new Vector3(2, 2, 2), null, Station.transform);

		// Each tag is also the PlayerPrefs key that an unlock writes, as RedTube2, RedTube and
		// SlimeBoat show. Red2's name "130" is the price the shop test pays.
		Yellow = RaceScenes.Trigger("0", new Vector3(6, 20, 0), Vector3.one, "YellowTube");
		Red2 = RaceScenes.Trigger("130", new Vector3(9, 20, 0), Vector3.one, "RedTube2");
		Red = RaceScenes.Trigger("80", new Vector3(12, 20, 0), Vector3.one, "RedTube");
		Slime = RaceScenes.Trigger("SlimeBoat", new Vector3(15, 20, -3), Vector3.one, "SlimeBoat");
		// Track1 is a full slide with cart and track. Track3 is only a trigger, and its name is
		// the PlayerPrefs key set when it is unlocked.
		Track1 = Slide("Track1", new Vector3(20, 20, 0));
		Track3 = RaceScenes.Trigger("Track3", new Vector3(20, 20, -4), new Vector3(2, 2, 2), "SlideTrack");
		// The pool spans x 5 to 35 and z 10 to 40, so the exit at (35, 0, 40) sits on its corner.
		Pool = RaceScenes.Trigger("Pool", new Vector3(20, 0, 25), new Vector3(30, 10, 30), "Water");
		Exit = RaceScenes.Trigger("exit", new Vector3(35, 0, 40), new Vector3(2, 2, 2));
		// Two volumes share a centre: one 4 m wide (x -22 to -18) and one 10 m wide (x -25 to
		// -15). At x = -24 only the wider one holds the player and the train button stays on; at
		// -40 both are left and it turns off.
		TrainA = RaceScenes.Trigger("TrainTrigger", new Vector3(-20, 0, 0), new Vector3(4, 4, 4));
		TrainB = RaceScenes.Trigger("TrainTrigger", new Vector3(-20, 0, 0), new Vector3(10, 4, 10));

		GameObject player = Obj("Player", null, "Player");
		player.SetActive(false);
		player.transform.position = new Vector3(0, 0, -10);
		Transform arrowPos = Obj("ArrowPos", player.transform).transform;
		Transform camTarget = Obj("CamTarget", player.transform).transform;
		GameObject model = Obj("Model", player.transform);
		Rigidbody body = player.AddComponent<Rigidbody>();
		// With gravity off, a position set by Go stays put between frames.
		body.useGravity = false;
		BoxCollider shape = player.AddComponent<BoxCollider>();
		player.AddComponent<Animator>();
		player.AddComponent<ThirdPersonCharacter>();
		Pm = player.AddComponent<PlayerManager>();
		Set(Pool.AddComponent<WaterHandler>(), "Player", player);
		// The platform up top points the arrow at the tubes.
		UnityEvent onPlatform = RaceScenes.Trigger("SlidePlatform", new Vector3(10, 20, 0), new Vector3(30, 4, 10)).AddComponent<TriggerEnterEvent>().OnTriggerEnterEvent = new UnityEvent();
		onPlatform.AddListener(Pm.SetArrowSlidePlatform);

		Arrow = Make<Arrow>("Arrow", arrowPos);
		for (int i = 0; i < 8; i++) Signs[i] = new Material((Shader)null) { name = "Slide" + i };
		Arrow.slideMaterials = Signs;
		for (int i = 1; i <= 3; i++) Set(Arrow, "arrow_" + i, Obj("Sign" + i));
		// The arrow sits at the player's ArrowPos, initially (0, 0, -10), so aiming at this sign
		// means facing (-30, 0, 10), the direction the arrow test checks.
		Get<GameObject>(Arrow, "arrow_2").transform.position = new Vector3(-30, 0, 0);
		Set(Arrow, "tube1", Yellow);
		Set(Arrow, "tube2", Red2);
		Set(Arrow, "tube3", Red);
		Set(Arrow, "Pool_Exit_Point", Exit);
		Fill(Arrow);

		DayNight = Inactive("DayNight").AddComponent<DayNightHandler>();
		DayNight.dayBG = new Texture();
		DayNight.nightBG = new Texture();
		// Starts just under the 1.3 that the day/night test expects after the fade.
		Wake(DayNight).directionalLight.intensity = 1.29f;
		Fly = Inactive("Fly").AddComponent<Fly>();
		Fly.player = player;
		Fill(Fly);
		Fly.flightHandler.flyButton = Fly.flyButton;
		// The flight test waits 5.1 s after StopFlight for the fly button to return.
		Fly.flightHandler.coolDown = 5f;
		Off(Fly.flyPanel, Fly.timerTextHolder);
		Fly.gameObject.SetActive(true);
		Joystick = Inactive("FlyJoystick").AddComponent<FlyJoystick>();
		Joystick.player = player;
		Joystick.MovementRange = 0.1f;
		// The flight test presses at x = 254, 54 px right of this point, and expects Horizontal1
		// to read 0.5.
		Joystick.transform.position = new Vector3(200, 200, 0);
		Fill(Joystick);

		GameObject coasterCam = Inactive("CoasterCam");
		coasterCam.AddComponent<Fisheye>();
		coasterCam.AddComponent<Colorblind>();
		coasterCam.AddComponent<GlowEffect>();
		coasterCam.AddComponent<LensAberrations>();
		Fill(Glasses = coasterCam.AddComponent<RollerCoasterGlasses>());
		Fill(Train = Inactive("TrainSlider").AddComponent<TrainSpeedSlider>());
		Clips(Train._animation, "Train");
		Fill(Teacup = Inactive("TeacupSlider").AddComponent<TeacupSlider>());
		Fill(Coaster = Inactive("CoasterSlider").AddComponent<RollercoasterSlider>());
		// A 5 s clip. The coaster test sees the restart panel appear between 2.8 and 3.2 s.
		Coaster._animation.clip = new AnimationClip("Coaster", 5f);
		Off(Coaster.RestartPanel);

		Rides = Inactive("RideMenu").AddComponent<RideSelection>();
		Rides.PlayerTransform = player.transform;
		Rides.PlayerManager = Pm;
		// A slide ride puts the player on the platform at (3, 20, 0). The train ride puts them at
		// (-40, 0, 0), outside both train triggers.
		Rides.Rides = new[] { Ride(RideSelection.RideType.RedSlide, new Vector3(3, 20, 0), true), Ride(RideSelection.RideType.Train, new Vector3(-40, 0, 0), false) };

		Pm.ArrowPosPlayer = arrowPos;
		Pm.CameraTarget = camTarget;
		Pm.cam = cam;
		Pm.PlayerRendererToggle = model;
		Pm.PlayerColliderToggle = shape;
		Pm.PlayerToggleRigidbody = body;
		Pm.Arrow = Arrow.gameObject;
		Pm.HeightThreshold = Obj("HeightThreshold").transform;
		// The height line at y = 15 divides the top from below: the arrow test finds At_Top true
		// at y = 20 and false at y = 14.
		Pm.HeightThreshold.position = new Vector3(0, 15, 0);
		Pm.dayNightHandler = DayNight;
		Pm.flyScript = Fly;
		Pm.flyPanel = Fly.flyPanel;
		Pm.RideSelectMenu = Rides.gameObject;
		Pm.RollercoasterCam = coasterCam;
		Pm.TrainSpeedSlider = Train.gameObject;
		Pm.TeacupSlider = Teacup.gameObject;
		Pm.RollercoasterSlider = Coaster.gameObject;
		// These are written by name through Set instead of assigned directly like the fields
		// above.
		Set(Pm, "Game_Play_Controller", Gpc.gameObject);
		Set(Pm, "Camera", cam.gameObject);
		Set(Pm, "canvas", canvas.GetComponent<Canvas>());
		Fill(Pm);
		// Every named panel and button starts hidden, so an active one can only have been switched
		// on by the game.
		foreach (string f in new[] { "Slide_Button", "Buy_Button", "Slelect_SLide_Btn", "Unlock_Slide_Btn", "Tube_Image", "RewardVideoBoatUnlock", "IAPSlimeBoat",
			"Watch_Video_Panel", "NoCashFreeReward", "NoCashOpenShop", "EnterTrainButton", "ExitTrainButton", "TrainCam", "TeacupCam", "EnterTeacupButton", "ExitTeacupButton",
			"EnterRollercoasterButton", "ExitRollercoasterButton", "RollercoasterSound" })
			UI(f).SetActive(false);
		// Activating the player last means PlayerManager starts up with every reference already
		// set. The five frames let start-up code and the first physics steps run.
		player.SetActive(true);
		for (int i = 0; i < 5; i++) EngineLoop.RunFrame(1f / 60f);
	}

	public string Info => Get<Text>(Pm, "Info_Text").text;

	public GameObject UI(string field)
	{
		object o = Field(typeof(PlayerManager), field).GetValue(Pm);
		// The field may hold a GameObject or any Component, and either way the owning GameObject
		// is returned. A null or other value throws.
		return o as GameObject ?? ((Component)o).gameObject;
	}

	// Walks the player onto a spot and lets the physics steps see it.
	public void Go(Vector3 at)
	{
		Pm.transform.position = at;
		// Six frames let the physics steps raise enter and exit events for the new position before
		// the caller asserts.
		for (int i = 0; i < 6; i++) EngineLoop.RunFrame(1f / 60f);
	}

	public void Go(GameObject to) => Go(to.transform.position);

	static GameObject Inactive(string name)
	{
		GameObject go = Obj(name);
		go.SetActive(false);
		return go;
	}

	static T Wake<T>(T c) where T : Component
	{
		Fill(c);
		c.gameObject.SetActive(true);
		return c;
	}

	static void Off(params GameObject[] objects)
	{
		foreach (GameObject go in objects) go.SetActive(false);
	}

	static void Clips(Animation a, params string[] names)
	{
		// Six-second clips. The elevator test waits about 10.4 s in total for the lift ride to
		// finish.
		foreach (string n in names) a.AddClip(new AnimationClip(n, 6f), n);
	}

	static RideSelection.Ride Ride(RideSelection.RideType type, Vector3 at, bool slide)
	{
		// The spawn is named after the ride type, for example RedSlideSpawn. SlideNumber is 3 for
		// both rides, so picking RedSlide shows Signs[3].
		Transform spawn = Obj(type + "Spawn").transform;
		spawn.position = at;
		return new RideSelection.Ride { RideType = type, SpawnLocation = spawn, IsSlide = slide, SlideNumber = 3, OnSpawn = new UnityEvent() };
	}

	// A slide's children in the order PlayerManager reads them: the cart with its four tube models,
	// the first track piece (30 degrees down, 20 m), a sign, the pedestrian rider, the cart's reset point.
	static GameObject Slide(string name, Vector3 at)
	{
		GameObject root = RaceScenes.Trigger(name, at, new Vector3(2, 2, 2), "SlideTrack");
		GameObject cart = Obj("Cart", root.transform, "SwimRing");
		cart.SetActive(false);
		cart.AddComponent<TrackCart>();
		cart.AddComponent<BoxCollider>().isTrigger = true;
		// Ring, Ring2, Boat and Slime are cart children 0 to 3, all hidden. The slide test expects
		// child 0 visible once the yellow tube rides.
		foreach (string tube in new[] { "Ring", "Ring2", "Boat", "Slime" }) Obj(tube, cart.transform).AddComponent<MeshRenderer>().gameObject.SetActive(false);
		Obj("CamTarget", cart.transform);
		Track track = Make<Track>("Track", root.transform);
		track.transform.localRotation = Quaternion.Euler(30, 0, 0);
		track.TrackEnd = new SimpleTransform(new Vector3(0, 0, 20), Quaternion.identity);
		Obj("Sign", root.transform);
		GameObject rider = Obj("Pedestrian", root.transform);
		rider.SetActive(false);
		Transform reset = Obj("Reset", root.transform).transform;
		rider.AddComponent<TrackCart>();
		rider.AddComponent<AudioSource>();
		PedestrianSlider ps = rider.AddComponent<PedestrianSlider>();
		ps.TrackStart = track;
		ps.SpawnPos = reset;
		ps.RingPedestrians = new[] { new PedestrianSlider.SlidePedestrian { PedestrianObject = Obj("Swimmer", rider.transform) } };
		// Rafts reuse the ring swimmer.
		ps.RaftPedestrians = ps.RingPedestrians;
		Wake(ps);
		return root;
	}
}

public class ParkTests : EngineTest
{
	// A tube named "130" sells for 130 cash and is kept.
	[Fact]
	public void TubeShopSellsATubeForThePriceInItsName()
	{
		var park = new ParkScene(200);
		park.Go(park.Red2);
		// Standing on the tube trigger offers it for sale.
		Assert.True(park.UI("Buy_Button").activeSelf);
		Assert.True(park.Gpc.Video_Panel.activeSelf);
		Assert.Equal("Unlock this for 130", park.Info);

		park.Pm.On_Buy_Button();

		// 200 - 130 = 70 cash left.
		Assert.Equal(70, PlayerManager.Player_Cash);
		Assert.Equal("70", Get<Text>(park.Pm, "Cash_Text").text);
		Assert.Equal(1, PlayerPrefs.GetInt("RedTube2"));
		Assert.True(park.UI("Slelect_SLide_Btn").activeSelf);
		park.Go(park.Yellow);
		// Leaving for the yellow tube and coming back raises a fresh enter on Red2. Now that it is
		// owned, this offers select instead of buy.
		park.Go(park.Red2);
		Assert.True(park.UI("Slelect_SLide_Btn").activeSelf);
		Assert.False(park.UI("Buy_Button").activeSelf);
		NoScriptErrors();
	}

	[Fact]
	public void NotEnoughCashShowsThePromptAndTakesNothing()
	{
		var park = new ParkScene();
		park.Go(park.Red2);
		park.Pm.On_Buy_Button();

		Assert.Equal("You don't have enough cash.", park.Info);
		Assert.True(park.UI("NoCashFreeReward").activeSelf && park.UI("NoCashOpenShop").activeSelf);
		// Cash stays at 40 and the key stays unset after a refused buy.
		Assert.Equal(40, PlayerManager.Player_Cash);
		Assert.Equal(0, PlayerPrefs.GetInt("RedTube2"));
		// The no-cash prompts hide again within 4.1 s.
		Run(4.1f);
		Assert.False(park.UI("NoCashFreeReward").activeSelf || park.UI("NoCashOpenShop").activeSelf);
		NoScriptErrors();
	}

	// The red tube is had only by video: a failed video unlocks nothing, a watched one unlocks it.
	// The slime boat is bought in the store.
	[Fact]
	public void VideoTubeUnlocksOnlyOnAWatchedVideoAndSlimeBoatByPurchase()
	{
		var park = new ParkScene();
		park.Go(park.Red);
		Assert.True(park.UI("RewardVideoBoatUnlock").activeSelf);
		Assert.False(park.UI("Buy_Button").activeSelf);

		// With ads off, the video request fails and nothing is unlocked. The 0.2 s lets the ad
		// result arrive.
		Heyzap.HeyzapAds.AdsOff = true;
		park.Pm.WatchAdForBoat();
		Run(0.2f);
		Assert.Equal(0, PlayerPrefs.GetInt("RedTube"));
		Assert.False(park.Pm.Has_Tube);

		Heyzap.HeyzapAds.AdsOff = false;
		park.Pm.WatchAdForBoat();
		Run(0.2f);
		Assert.Equal(1, PlayerPrefs.GetInt("RedTube"));
		Assert.True(park.Pm.Has_Tube);
		Assert.False(park.UI("RewardVideoBoatUnlock").activeSelf);
		Assert.Equal("Boat Unlocked. Now go to ride.", park.Info);

		park.Go(park.Slime);
		Assert.True(park.UI("IAPSlimeBoat").activeSelf);
		park.Pm.IAPSlimeBoatPurchase();
		Assert.Equal(1, PlayerPrefs.GetInt("SlimeBoat"));
		Assert.True(park.UI("Slelect_SLide_Btn").activeSelf);
		// The slime boat purchase leaves cash untouched.
		Assert.Equal(40, PlayerManager.Player_Cash);
		NoScriptErrors();
	}

	// Up the elevator, pick the yellow tube, slide down into the pool, get 20 for the tube.
	[Fact]
	public void ElevatorUpThenASlideIntoThePoolPays20()
	{
		var park = new ParkScene();
		// z = -2 is inside the station box but outside the lift (z 1 to 3), which only prompts. z
		// = 2 enters the lift.
		park.Go(new Vector3(0, 0, -2));
		Assert.Equal("Enter in elevator to go up.", park.Info);
		park.Go(new Vector3(0, 0, 2));
		Assert.True(park.Gpc.fade_in_panel.activeSelf);
		// Child 2 of the player is Model, after ArrowPos and CamTarget. It is hidden during the
		// ride.
		Assert.False(park.Pm.transform.GetChild(2).gameObject.activeSelf);
		Assert.False(park.Station.GetComponent<BoxCollider>().enabled);
		Run(2.3f);
		Assert.True(park.Station.transform.Find("Elevator_System").GetComponent<Animation>().IsPlaying("Move_Up"));
		Run(8.1f);
		// After about 10.4 s in all the player stands at the top, y = 20.
		Assert.Equal(20f, park.Pm.transform.position.y, 3);
		Assert.True(park.Pm.transform.GetChild(2).gameObject.activeSelf);
		Assert.False(park.Gpc.fade_in_panel.activeSelf);
		Assert.Equal("Select your favorite swim ring or boat.", park.Info);
		Assert.True(park.Station.GetComponent<BoxCollider>().enabled);
		Assert.True(park.Arrow.At_Top);

		park.Go(park.Yellow);
		park.Pm.Select_Tube();
		Assert.False(park.Arrow.gameObject.activeSelf);
		park.Go(park.Track1);
		Assert.True(park.UI("Slide_Button").activeSelf);
		park.Pm.On_Slide_Button();
		Transform cart = park.Track1.transform.GetChild(0);
		// Cart child 0 is the Ring model, shown for the yellow tube.
		Assert.True(cart.GetChild(0).gameObject.activeSelf);
		Run(5f);

		Assert.False(cart.gameObject.activeSelf);
		Assert.True(park.Gpc.Ride_Complete_Panel.activeSelf);
		// 40 + 20 for the slide = 60.
		Assert.Equal(60, PlayerManager.Player_Cash);
		// Landing in the pool gives the swim speed multiplier 2.
		Assert.Equal(2f, park.Pm.GetComponent<ThirdPersonCharacter>().m_MoveSpeedMultiplier);
		Vector3 toExit = park.Exit.transform.position - park.Arrow.transform.position;
		Assert.True(Vector3.Angle(park.Arrow.transform.forward, toExit) < 1f);
		// The cash text catches up only after a delay, so it is read four seconds later.
		Run(4f);
		Assert.Equal("60", Get<Text>(park.Pm, "Cash_Text").text);
		NoScriptErrors();
	}

	// A slide wants a tube; a locked one costs 100, refused without the cash.
	[Fact]
	public void LockedSlideUnlocksFor100()
	{
		var park = new ParkScene();
		park.Go(park.Track1);
		// Without a tube selected, a slide shows no slide button.
		Assert.Equal("Select a sliding tube to slide.", park.Info);
		Assert.False(park.UI("Slide_Button").activeSelf);
		park.Go(park.Track3);
		Assert.Equal("Unlock this Slide for 100.", park.Info);
		Assert.True(park.UI("Unlock_Slide_Btn").activeSelf && park.Gpc.Video_Panel.activeSelf);
		park.Pm.On_UnlockSlide_Btn();
		Assert.Equal("You don't have enough cash.", park.Info);
		Assert.Equal(0, PlayerPrefs.GetInt("Track3"));

		PlayerManager.Player_Cash = 140;
		park.Go(park.Yellow);
		park.Pm.Select_Tube();
		park.Go(park.Track3);
		park.Pm.On_UnlockSlide_Btn();
		// 140 - 100 = 40.
		Assert.Equal(40, PlayerManager.Player_Cash);
		Assert.Equal(1, PlayerPrefs.GetInt("Track3"));
		Assert.True(park.UI("Slide_Button").activeSelf);
		NoScriptErrors();
	}

	// The arrow steps through the slides (hidden at the eighth until it wraps), picks only unlocked
	// slides at random, and forgets the platform once the player is below it.
	[Fact]
	public void ArrowCyclesSlidesAndPicksOnlyUnlockedOnes()
	{
		var park = new ParkScene();
		// Seven steps reach the eighth slot, where the arrow hides. Activating it by hand does not
		// stick there, and one more step wraps it back to Signs[0].
		for (int i = 0; i < 7; i++) park.Arrow.NextTarget();
		Assert.False(park.Arrow.gameObject.activeSelf);
		park.Arrow.gameObject.SetActive(true);
		Assert.False(park.Arrow.gameObject.activeSelf);
		park.Arrow.NextTarget();
		Assert.True(park.Arrow.gameObject.activeSelf);
		Assert.Same(park.Signs[0], park.Arrow.arrowMesh.material);

		for (int i = 0; i < 20; i++)
		{
			park.Arrow.GetRandomSlide();
			// With nothing bought, twenty random picks land only on signs 0, 3 or 5.
			Assert.Contains(System.Array.IndexOf(park.Signs, park.Arrow.arrowMesh.material), new[] { 0, 3, 5 });
		}
		park.Arrow.SetArrow(3);
		Run(0.1f);
		Assert.True(Vector3.Angle(park.Arrow.transform.forward, new Vector3(-30, 0, 10)) < 1f);

		park.Go(new Vector3(3, 20, 0));
		Assert.True(park.Arrow.At_Top);
		park.Go(new Vector3(3, 14, 0));
		Assert.False(park.Arrow.At_Top);
		NoScriptErrors();
	}

	// Swim speed holds until every water volume is left; the exit stops the arrow pointing at it.
	[Fact]
	public void SwimSpeedHoldsUntilTheLastWaterIsLeft()
	{
		var park = new ParkScene();
		// A copy of the pool at z = 45 spans z 30 to 60 and overlaps the first pool between 30 and
		// 40. At z = 50 the player is only in the copy, so swim speed holds; at z = 80 both are
		// left and speed returns to 1.
		GameObject shallow = Object.Instantiate(park.Pool, new Vector3(20, 0, 45), Quaternion.identity);
		park.Go(new Vector3(20, 0, 25));
		park.Go(new Vector3(20, 0, 35));
		var tpc = park.Pm.GetComponent<ThirdPersonCharacter>();
		Assert.Equal(2f, tpc.m_MoveSpeedMultiplier);
		Assert.False(park.Pm.RideSelectButton.activeSelf);
		Assert.True(park.Arrow.In_Pool);
		park.Go(park.Exit);
		Assert.False(park.Arrow.In_Pool);
		park.Go(new Vector3(20, 0, 50));
		Assert.Equal(2f, tpc.m_MoveSpeedMultiplier);
		park.Go(new Vector3(20, 0, 80));
		Assert.Equal(1f, tpc.m_MoveSpeedMultiplier);
		Assert.True(park.Pm.RideSelectButton.activeSelf);
		NoScriptErrors();
	}

	// The train for 25 cash, its speed and camera sliders, then off again.
	[Fact]
	public void TrainRideFor25ThenExit()
	{
		var park = new ParkScene();
		park.Go(park.TrainA);
		Assert.True(park.UI("EnterTrainButton").activeSelf);
		park.Go(new Vector3(-24, 0, 0));
		Assert.True(park.UI("EnterTrainButton").activeSelf);
		park.Go(new Vector3(-40, 0, 0));
		Assert.False(park.UI("EnterTrainButton").activeSelf);

		park.Pm.TrainCash();
		// 40 - 25 = 15.
		Assert.Equal(15, PlayerManager.Player_Cash);
		Assert.True(park.Pm.TrainCam.activeSelf && park.Pm.ExitTrainButton.activeSelf && park.Train.gameObject.activeSelf);
		Assert.False(park.Pm.PlayerCamera.enabled || park.Arrow.gameObject.activeSelf || park.Pm.EnterTrainButton.activeSelf);
		Assert.True(PlayerManager.OnRollercoaster5);
		park.Train._speedSlider.value = 1f;
		park.Train.ChangeTrainSpeed();
		// A speed slider value of 1 gives an animation speed of 2, and a camera slider value of 0
		// gives a roll of 50 degrees.
		Assert.Equal(2f, park.Train._animation["Train"].speed);
		park.Train._camSlider.value = 0f;
		park.Train.camSlider();
		Assert.Equal(50f, park.Train.camHolder.transform.localEulerAngles.z, 2);

		park.Pm.OnExitTrainButton();
		Assert.False(park.Pm.TrainCam.activeSelf || park.Train.gameObject.activeSelf || PlayerManager.OnRollercoaster5);
		Assert.True(park.Pm.PlayerCamera.enabled && park.Arrow.gameObject.activeSelf);
		NoScriptErrors();
	}

	// Short of 25 cash the teacups are refused; a video lets the player in for free.
	[Fact]
	public void RideRefusedWithoutCashButAVideoLetsTheTeacupIn()
	{
		// 20 cash is short of the 25 a ride costs.
		var park = new ParkScene(20);
		park.Pm.TeacupCash();
		Assert.Equal("You don't have enough cash.", park.Info);
		Assert.True(park.UI("NoCashFreeReward").activeSelf);
		Assert.False(park.Pm.TeacupCam.activeSelf);

		park.Pm.TeacupVideo();
		Run(0.2f);
		Assert.True(park.Pm.TeacupCam.activeSelf && park.Teacup.gameObject.activeSelf);
		// Entry by video costs nothing.
		Assert.Equal(20, PlayerManager.Player_Cash);
		park.Teacup._speedSlider.value = 1f;
		park.Teacup.ChangeTeacupSpeed();
		Assert.Equal(40f, park.Teacup.rotateScript.rotateDegreesPerSecond.value.z);
		park.Pm.OnExitTeacupButton();
		Assert.False(park.Pm.TeacupCam.activeSelf || PlayerManager.OnRollercoaster4);
		NoScriptErrors();
	}

	// The coaster run ends in the restart panel, a video restarts it, the glasses switch effects.
	[Fact]
	public void CoasterEndsInRestartPanelAndGlassesSwitchEffects()
	{
		var park = new ParkScene();
		park.Pm.RollercoasterCash();
		// 40 - 25 for the coaster.
		Assert.Equal(15, PlayerManager.Player_Cash);
		Assert.True(PlayerManager.OnRollercoaster && park.Glasses.menu.activeSelf);
		Run(2.8f);
		Assert.False(park.Coaster.RestartPanel.activeSelf);
		Run(0.4f);
		Assert.True(park.Coaster.RestartPanel.activeSelf);
		// Restarting by video hides the panel and plays the run again.
		park.Coaster.RestartOnVideoReward();
		Run(0.2f);
		Assert.False(park.Coaster.RestartPanel.activeSelf);
		Assert.True(park.Coaster._animation.isPlaying);

		// Each glasses mode enables its own effects and turns off the previous mode's.
		park.Glasses.Cam2();
		Run(0.5f);
		var fisheye = park.Glasses.GetComponent<Fisheye>();
		Assert.True(fisheye.enabled && fisheye.strengthX > 0.05f);
		park.Glasses.Cam1();
		Assert.True(park.Glasses.GetComponent<Colorblind>().enabled);
		Assert.False(fisheye.enabled);
		park.Glasses.Cam3();
		Assert.True(park.Glasses.GetComponent<GlowEffect>().enabled && park.Glasses.GetComponent<LensAberrations>().enabled);
		Assert.False(park.Glasses.GetComponent<Colorblind>().enabled);

		park.Pm.OnExitRollercoasterButton();
		Assert.False(PlayerManager.OnRollercoaster || park.Glasses.menu.activeSelf);
		NoScriptErrors();
	}

	// The light fades to day after the wait; bought off for 25, no new fade starts.
	[Fact]
	public void DayNightCycleTurnsUntilBoughtOff()
	{
		var park = new ParkScene();
		Run(1.5f);
		// After 1.5 s the background shows the day texture.
		Assert.Same(park.DayNight.dayBG, park.DayNight.background.mainTexture);
		park.Pm.TimeCycleCash();
		Assert.Equal(15, PlayerManager.Player_Cash);
		// With the cycle bought off, the light reaches at least 1.3 and no new fade pulls it back.
		Run(3f);
		Assert.True(park.DayNight.directionalLight.intensity >= 1.3f);
		NoScriptErrors();
	}

	// Picking a slide puts the player on the platform with the arrow on that slide; a ride puts
	// the player at the ride and the arrow back on the slides.
	[Fact]
	public void RideSelectionTeleportsAndAimsTheArrow()
	{
		var park = new ParkScene();
		park.Rides.gameObject.SetActive(true);
		park.Rides.OnSelectRide("RedSlide");
		// Picking a slide moves the player to its spawn point and shows that ride's SlideNumber
		// sign.
		Assert.Equal(new Vector3(3, 20, 0), park.Pm.transform.position);
		Assert.True(park.Arrow.At_Top);
		Assert.Same(park.Signs[3], park.Arrow.arrowMesh.material);
		Assert.Equal("Select your favorite swim ring or boat.", park.Info);
		Assert.False(park.Rides.gameObject.activeSelf);
		Run(0.1f);
		Assert.True(Vector3.Angle(park.Arrow.transform.forward, Vector3.right) < 1f);

		park.Rides.OnSelectRide("Train");
		Assert.Equal(new Vector3(-40, 0, 0), park.Pm.transform.position);
		Assert.False(park.Arrow.At_Top);
		// A name that matches no ride leaves the player where they were.
		park.Rides.OnSelectRide("Nowhere");
		Assert.Equal(new Vector3(-40, 0, 0), park.Pm.transform.position);
		NoScriptErrors();
	}

	// A video grants 60 s of flight; time up pauses the game, landing brings the button back after
	// its cool-down. The fly joystick writes its axes.
	[Fact]
	public void FlightByVideoRunsOutThenCoolsDown()
	{
		var park = new ParkScene();
		park.Pm.FlightVideo();
		Run(0.2f);
		park.Fly.Up(true);
		Run(1f);
		Assert.True(park.Pm.transform.position.y > 2.5f);
		// About 1.2 s into the 60 s grant, the timer text begins with 5.
		Assert.StartsWith("Flight time :5", park.Fly.timerText.text);
		park.Fly.Up(false);
		Run(58f);
		// At about 59.2 s the flight panel is still hidden. By 61.2 s it shows and the game is
		// paused.
		Assert.False(park.Fly.flyPanel.activeSelf);
		Run(2f);
		Assert.True(park.Fly.flyPanel.activeSelf);
		Assert.Equal(0f, Time.timeScale);

		park.Fly.StopFlight();
		Assert.Equal(1f, Time.timeScale);
		// StopFlight restores timeScale and hides the fly button for the 5 s cool-down.
		Assert.False(park.Fly.flyButton.activeSelf);
		Run(5.1f);
		Assert.True(park.Fly.flyButton.activeSelf);

		park.Joystick.gameObject.SetActive(true);
		Run(0.1f);
		// An active joystick makes the player's Rigidbody kinematic.
		Assert.True(park.Pm.GetComponent<Rigidbody>().isKinematic);
		park.Joystick.OnPointerDown(new PointerEventData(null) { position = new Vector2(254, 200) });
		Assert.Equal(0.5f, CrossPlatformInputManager.GetAxis("Horizontal1"), 2);
		park.Joystick.OnPointerUp(null);
		// Releasing the pointer resets the axis to 0.
		Assert.Equal(0f, CrossPlatformInputManager.GetAxis("Horizontal1"));
		NoScriptErrors();
	}
}
