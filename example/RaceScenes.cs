// The objects of the main menu and of a race's three scenes ("Environment", "SlideNN",
// "Essentials"), built in code when the engine loads each scene.
using DG.Tweening;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZenFulcrum.Track;
using static SceneBuilder;

public static class RaceScenes
{
	/// <summary>
	/// The slide is Pieces straight tracks of PieceLength each, so 4 × 100 = 400 units long; the
	/// coins (up to 305) and obstacles (up to 260) placed from the first piece all fall within it.
	/// </summary>
	public const int Pieces = 4;
	public const float PieceLength = 100f;

	public static void Install()
	{
		// These names are the scenes the engine can load; only the menu, "Environment",
		// "Essentials" and the "Slide" scenes get objects built by the handler below, so
		// "GamePlayDupe" and "Endless" load empty.
		EngineLoop.SetScenes("MainMenu", "Environment", "Essentials", "GamePlayDupe", "Endless",
			"Slide01", "Slide02", "Slide03", "Slide04", "Slide05", "Slide06", "Slide07", "Slide08", "Slide09", "Slide10");
		// Every scene whose name starts with "Slide" builds the same slide, so Slide01 to Slide10
		// differ only in the stage data the game reads for them.
		SceneManager.sceneLoaded += (scene, mode) =>
		{
			if (scene.name == "MainMenu") MainMenu();
			else if (scene.name == "Environment") Environment();
			else if (scene.name == "Essentials") Essentials();
			else if (scene.name.StartsWith("Slide")) Slide();
		};
		// The menu is built here directly, as it is already the scene in place when this runs.
		MainMenu();
	}

	// Built inactive, its fields filled, then woken by the caller's SetActive(true).
	static GameObject Root(string name, params System.Type[] components)
	{
		GameObject go = Obj(name);
		// AddComponent on an inactive object holds back Awake and OnEnable, so the components only
		// wake on SetActive(true), after the caller has set their fields.
		go.SetActive(false);
		foreach (System.Type t in components) go.AddComponent(t);
		return go;
	}

	static void MainMenu()
	{
		GameObject ads = Root("Ads", typeof(_VGAdsIdScript), typeof(HeyzapHandler), typeof(AdmobVGScript), typeof(AdsHandler));
		ads.GetComponent<_VGAdsIdScript>()._AdmobIntersitailId = "interstitial";
		ads.SetActive(true);

		GameObject loadingScreen = Root("Loading Screen", typeof(LoadingScreen));
		GameObject loading = Obj("Loading", loadingScreen.transform);
		Set(loadingScreen.GetComponent<LoadingScreen>(), "Loading", loading);
		Set(loadingScreen.GetComponent<LoadingScreen>(), "FillImage", Make<Image>("Fill", loading.transform));
		// The overlay starts hidden; it is named "Loading" so GameObject.Find in the ad callbacks
		// reaches it.
		loading.SetActive(false);
		loadingScreen.SetActive(true);

		Sound();
		GameObject selection = Root("Stage Selection", typeof(StageSelection));
		Fill(selection.GetComponent<StageSelection>());
		selection.SetActive(true);

		GameObject menu = Root("Menu", typeof(MenuHandler));
		Fill(menu.GetComponent<MenuHandler>());
		menu.SetActive(true);

		// The stage button template lies under the inactive "Prefabs" holder, and StageSelectionUI
		// makes the 10 buttons from it; Program.Pick finds them by their "stageIndex" field.
		GameObject stagePrefab = Prefab("StageUI");
		stagePrefab.AddComponent<Button>();
		StageUI stageUI = stagePrefab.AddComponent<StageUI>();
		Fill(stageUI);
		GameObject stages = Root("Stages", typeof(StageSelectionUI));
		StageSelectionUI selectionUI = stages.GetComponent<StageSelectionUI>();
		Set(selectionUI, "stageUIprefab", stagePrefab);
		Set(selectionUI, "numberOfStages", 10);
		Fill(selectionUI);
		stages.SetActive(true);
	}

	static void Sound()
	{
		GameObject sound = Root("Sound", typeof(AudioSource), typeof(SoundManager));
		Fill(sound.GetComponent<SoundManager>());
		sound.SetActive(true);
	}

	static void Environment()
	{
		Make<Light>("Sun");
	}

	// A straight slide falling 10 degrees over its pieces, with coins on its left half, obstacles
	// on its right, the track end and the finish pool.
	static void Slide()
	{
		Transform root = Obj("Slide").transform;
		Track previous = null, first = null;
		for (int i = 0; i < Pieces; i++)
		{
			Track piece = Make<Track>("Track" + i, root);
			// Each piece starts at the previous piece's absolute end, tilted 10 degrees about x;
			// piece 0 sits at the origin, so its end lies about 17.4 down and 98.5 ahead.
			piece.transform.SetPositionAndRotation(previous ? previous.TrackAbsoluteEnd.position : Vector3.zero, Quaternion.Euler(10f, 0f, 0f));
			piece.TrackEnd = new SimpleTransform(new Vector3(0f, 0f, PieceLength), Quaternion.identity);
			// The first piece is kept for the coins, obstacles and the spawner; later pieces are
			// chained through NextTrack.
			if (previous) previous.NextTrack = piece; else first = piece;
			previous = piece;
		}
		for (int i = 0; i < 20; i++)
		{
			// Coins sit at x -3.5 (the left half) every 15 units from 20 to 305, in the first
			// piece's space; all pieces share one rotation, so points past 100 still lie on the
			// straight slide.
			Vector3 at = first.transform.TransformPoint(new Vector3(-3.5f, 0.5f, 20f + i * 15f));
			Trigger("Coin", at, new Vector3(1.5f, 2f, 1f), "Coin").AddComponent<Coin>();
		}
		for (int i = 0; i < 3; i++)
			Trigger("Obstacle", first.transform.TransformPoint(new Vector3(3.5f, 0.5f, 60f + i * 100f)), new Vector3(2f, 2f, 1f), "Obstacle");
		Vector3 end = previous.TrackAbsoluteEnd.position;
		// "CompleteTrack" spans the slide 3 units before its end; the "LevelComplete" pool lies 10
		// below and 15 beyond it.
		Trigger("CompleteTrack", end + new Vector3(0f, 0f, -3f), new Vector3(20f, 10f, 2f), "CompleteTrack");
		Trigger("Pool", end + new Vector3(0f, -10f, 15f), new Vector3(40f, 20f, 30f), "LevelComplete");

		GameObject spawner = Root("Spawner", typeof(PlayerSpawner));
		PlayerSpawner playerSpawner = spawner.GetComponent<PlayerSpawner>();
		Set(playerSpawner, "PlayerPrefab", Rider<TrackCartWaterSlide, SlideControls>("Sliding_Player", false));
		Set(playerSpawner, "AIPrefab", Rider<TrackCartWaterSlideAI, SlideControlsAI>("Sliding_AI", true));
		Set(playerSpawner, "SpawnPosition", first.transform);
		Set(playerSpawner, "SpawnParent", root);
		Set(playerSpawner, "TrackStart", first);
		spawner.SetActive(true);
	}

	public static GameObject Trigger(string name, Vector3 position, Vector3 size, string tag = null, Transform parent = null)
	{
		GameObject go = Obj(name, parent, tag);
		go.transform.localPosition = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		return go;
	}

	// A cart whose rider is steered across the slide along a spline, carrying the boat meshes.
	public static GameObject Rider<TCart, TControls>(string name, bool ai) where TCart : TrackCart where TControls : SlideControls
	{
		GameObject cart = Prefab(name);
		cart.AddComponent<TCart>();
		// The rider's spline has two control points, "Left" at -4 and "Right" at 4, the slide's
		// sides.
		CurvySpline spline = Make<CurvySpline>("Spline", cart.transform);
		Obj("Left", spline.transform).transform.localPosition = new Vector3(-4f, 0.5f, 0f);
		Obj("Right", spline.transform).transform.localPosition = new Vector3(4f, 0.5f, 0f);
		SplineController rider = Make<SplineController>("Rider", cart.transform);
		rider.Spline = spline;
		rider.gameObject.AddComponent<BoxCollider>();
		SetBoat boat = rider.gameObject.AddComponent<SetBoat>();
		boat.IsAI = ai;
		Fill(boat);
		TControls controls = cart.AddComponent<TControls>();
		controls.SplineController = rider;
		controls.Spline = spline;
		if (!ai)
		{
			Camera cam = Make<Camera>("Camera", cart.transform);
			// Tagged "MainCamera" so Camera.main returns it; only the player's cart gets one.
			cam.tag = "MainCamera";
			cam.transform.localPosition = new Vector3(0f, 3f, -6f);
			controls.playerCam = cam;
		}
		// Fill runs after the fields above are set, as it only fills those still null.
		Fill(controls);
		return cart;
	}

	static void Essentials()
	{
		Sound();
		GameObject fx = Root("FX", typeof(QuickFXPool));
		Fill(fx.GetComponent<QuickFXPool>());
		fx.SetActive(true);

		Make<UIInputEvents>("Input");
		GameObject manager = Root("Gameplay", typeof(Timer), typeof(SlideGameplayManager));
		SlideGameplayManager gameplay = manager.GetComponent<SlideGameplayManager>();
		Fill(manager.GetComponent<Timer>());
		// Music is set before Fill so Fill leaves it alone.
		gameplay.Music = Make<AudioSource>("Music", manager.transform).gameObject.AddComponent<MusicPlayer>();
		Fill(gameplay);
		// These panels and stars, made by Fill, start hidden; Program reads LevelCompleteUI and
		// Star1 to Star3 through activeSelf to find the end and count stars.
		foreach (GameObject panel in new[] { Get<GameObject>(gameplay, "LevelCompleteUI"), gameplay.WinPanel, gameplay.LosePanel, gameplay.PauseMenuUI,
			Get<GameObject>(gameplay, "Star1"), Get<GameObject>(gameplay, "Star2"), Get<GameObject>(gameplay, "Star3") })
			panel.SetActive(false);
		manager.SetActive(true);
	}
}
