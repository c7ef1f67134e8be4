/*
 * Drives the car game end to end. CarScene assembles each scene object through EffectScene.Woken,
 * so a component is set up while its object is inactive and only then woken. The two car prefabs
 * carry a car controller and a player handler tuned by the drain and crash damage passed in, and
 * highway mode adds road, traffic and coin rows. Each test builds a scene, calls StartGame,
 * advances the engine with Run, and then checks the game-over panel, the PlayerPrefs counters, the
 * camera and the pooled pieces. Static helpers make AI cars, pickups and quality icons for the
 * tests that need them.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static SceneBuilder;
using Object = UnityEngine.Object;
using Mode = TCS_GameplayHandler.GameType;

// The car game's scene as its file would hold it: a sun, the camera, the arena, the car list (two car
// prefabs), the game-over panel, the weapons UI with its pools and pickups, the highway pools, the gameplay.
class CarScene
{
	public TCS_GameplayHandler Gameplay;
	public TCS_GameOverPanel Panel;
	public WeaponsAndPowerUps Weapons;
	public Transform Cam;
	public Light Sun;
	public PowerUp Pickup;
	public LineRenderer Laser;
	public GameObject[] Rockets, Bullets;
	public Transform[] Roads, Traffic, Coins;

	/// <summary>
	/// Gameplay is woken last, so every other object already exists and has woken when its own
	/// wake-up runs. drain and crashDamage go into both car prefabs, so whichever car is selected
	/// behaves the same.
	/// </summary>
	public CarScene(Mode mode, int level = 0, float drain = 1f, float crashDamage = 10f)
	{
		Sun = EffectScene.Woken<Light>("Sun", s => s.flare = new Flare());
		Cam = EffectScene.Woken<TCS_VehicleCamera>("Main Camera", c => { c.gameObject.AddComponent<Camera>(); c.gameObject.AddComponent<FlareLayer>(); }).transform;
		EffectScene.Woken<TCS_ArenaHandler>("Arena", null);
		// Index 0 is the Buggy and index 1 the Jeep. The tests choose between them through the
		// SelectedVehicleIndex pref; the free-roam test, which sets no index, gets the Buggy.
		EffectScene.Woken<TCS_PlayerVehicles>("Vehicles", v => v.vehicles = new[] {
			new TCS_PlayerVehicles.Vehicle { vehicle = Car("Buggy", drain, crashDamage) },
			new TCS_PlayerVehicles.Vehicle { vehicle = Car("Jeep", drain, crashDamage) } });
		Panel = EffectScene.Woken<TCS_GameOverPanel>("Game Over", Fill);
		Laser = EffectScene.Woken<LineRenderer>("Laser", l => { l.enabled = false; l.gameObject.AddComponent<AudioSource>(); });
		Weapons = EffectScene.Woken<WeaponsAndPowerUps>("Weapons", w =>
		{
			Fill(w);
			// The player handler that Fill gave the weapons is destroyed and the field cleared, so
			// the weapons start with no player of their own.
			Object.DestroyImmediate(w.PlayerHandler.gameObject);
			w.PlayerHandler = null;
			// The double-speed pickup is built inactive and far off at x = 500; only the pickup
			// test moves it into the car's path.
			Pickup = Pickups(PowerUp.PowerUpType.DoubleSpeed, new Vector3(500f, 0f, 0f), false);
			w.PU = new[] { Pickup };
			w.Rockets = Rockets = new[] { Obj("Rocket 1", w.transform), Obj("Rocket 2", w.transform) };
			w.Bullets = Bullets = new[] { Obj("Bullet 1", w.transform), Obj("Bullet 2", w.transform) };
			// A shot shows up in the tests as one of these pooled objects becoming active.
			foreach (GameObject g in w.Rockets) g.SetActive(false);
			foreach (GameObject g in w.Bullets) g.SetActive(false);
		});
		if (mode == Mode.highwayMode)
		{
			// The rows are placed like this: roads at z = 0, 100 and 200; traffic at x = 4, z =
			// 60, 100 and 140; coins at z = 20, 40 and 60 in the single lane 0.
			Roads = EffectScene.Woken<TCS_RoadPooling>("Roads", p => p.roads = Row(p.transform, "Road", 0f, 100f, 0f, null)).roads;
			Traffic = EffectScene.Woken<TCS_TrafficPooling>("Traffic", p => p.trafficCars = Row(p.transform, "Traffic Car", 60f, 40f, 4f, null)).trafficCars;
			Coins = EffectScene.Woken<TCS_CoinsPooling>("Coins", p => { p.lanes = new[] { 0f }; p.coins = Row(p.transform, "Coin", 20f, 20f, 0f, "Coin"); }).coins;
		}
		Gameplay = EffectScene.Woken<TCS_GameplayHandler>("Gameplay", g => { Fill(g); g._gameType = mode; g.CurrentLevel = level; });
	}

	/// <summary>
	/// Looked up in the scene on each use; after StartGame it finds the spawned clone of the
	/// selected car.
	/// </summary>
	public TCS_PlayerHandler Player => Object.FindObjectOfType<TCS_PlayerHandler>();
	public bool Started => Get<bool>(Gameplay, "gameStarted");

	static RCC_CarControllerV3 Car(string name, float drain, float crashDamage)
	{
		GameObject car = Prefab(name);
		// Gravity is off because the scene has no ground for the car to rest on.
		car.AddComponent<Rigidbody>().useGravity = false;
		car.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f);
		RCC_CarControllerV3 cc = car.AddComponent<RCC_CarControllerV3>();
		TCS_PlayerHandler player = car.AddComponent<TCS_PlayerHandler>();
		player.energyDrainPerSecond = drain;
		player.crashDamage = crashDamage;
		player.healthBar = Obj("Health Bar", car.transform).transform;
		return cc;
	}

	/// <summary>
	/// A yaw of 180 faces the car towards -z, back at a player near the origin. The setup relies on
	/// the Rigidbody and car controller being present once RCC_AICarController is added, and it
	/// turns off that controller's canControl.
	/// </summary>
	public static RCC_AICarController AiCar(Vector3 position, float yaw)
	{
		return EffectScene.Woken<RCC_AICarController>("AI Car", ai =>
		{
			GameObject go = ai.gameObject;
			go.tag = "AiCar";
			go.transform.SetPositionAndRotation(position, Quaternion.Euler(0f, yaw, 0f));
			go.GetComponent<Rigidbody>().useGravity = false;
			go.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 4f);
			go.GetComponent<RCC_CarControllerV3>().canControl = false;
		});
	}

	public static PowerUp Pickups(PowerUp.PowerUpType type, Vector3 position, bool shown)
	{
		PowerUp pickup = EffectScene.Woken<PowerUp>("Power Up " + type, p =>
		{
			p.type = type;
			p.transform.position = position;
			BoxCollider box = p.gameObject.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(2f, 2f, 2f);
		});
		pickup.gameObject.SetActive(shown);
		return pickup;
	}

	/// <summary>
	/// Builds three pieces at z = first, first + step and first + 2·step on the given x. A non-null
	/// tag also gives each piece a trigger collider.
	/// </summary>
	static Transform[] Row(Transform pool, string name, float first, float step, float x, string tag)
	{
		var row = new Transform[3];
		for (int i = 0; i < row.Length; i++)
		{
			row[i] = Obj(name + " " + i, pool, tag).transform;
			row[i].position = new Vector3(x, 0f, first + step * i);
			if (tag != null) row[i].gameObject.AddComponent<BoxCollider>().isTrigger = true;
		}
		return row;
	}

	/// <summary>
	/// The Image is named after T and shows the off sprite. T's onSprite field gets the on sprite,
	/// and the quality test compares each icon's sprite against the two.
	/// </summary>
	public static Image Icon<T>(Sprite on, Sprite off) where T : Component
	{
		return EffectScene.Woken<Image>(typeof(T).Name, image =>
		{
			image.sprite = off;
			Set(image.gameObject.AddComponent<T>(), "onSprite", on);
		});
	}
}

public class CarGameTests : EngineTest
{
	public CarGameTests()
	{
		EngineLoop.SetScenes("CarGame");
	}

	/// <summary>
	/// Every pooled piece must lie between behind units back and ahead units forward of z, so the
	/// pools must have kept recycling pieces around the moving car.
	/// </summary>
	static void InRange(Transform[] pieces, float z, float behind, float ahead)
	{
		foreach (Transform piece in pieces)
			Assert.InRange(piece.position.z - z, -behind, ahead);
	}

	[Fact]
	public void HighwayRunWithTheChosenCarCollectsCoinsUntilTheBatteryRunsOut()
	{
		PlayerPrefs.SetInt("SelectedVehicleIndex", 1);
		var scene = new CarScene(Mode.highwayMode, drain: 25f);

		scene.Gameplay.StartGame();
		TCS_PlayerHandler player = scene.Player;
		Assert.Equal("Jeep(Clone)", player.name);
		// Two seconds at 25 per second take about 50 off the energy; the 45–55 window allows for
		// frame timing.
		Run(2f);
		Assert.InRange(player.totalEnergy, 45f, 55f);
		Assert.True(player.cc.speed > 250f);

		Run(2.5f);
		float z = player.transform.position.z;
		// By 4.5 s the battery is expected to be flat, which ends the run with the coin count as
		// the score.
		Assert.Equal("Out Of Battery", scene.Panel.titleText.text);
		Assert.True(player.totalCoins >= 10);
		Assert.Equal(player.totalCoins.ToString(), scene.Panel.scoreText.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(player.cc.engineRunning);
		InRange(scene.Roads, z, 100f, 300f);
		InRange(scene.Traffic, z, 40f, 120f);
		InRange(scene.Coins, z, 20f, 60f);
		// In highway mode the camera trails 6.5 behind the car and 7.5 above it; free roam below
		// uses 6 behind.
		Assert.Equal(z - 6.5f, scene.Cam.position.z, 1);
		Assert.Equal(7.5f, scene.Cam.position.y, 1);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalHighwayPlays"));
		Assert.Equal(1, PlayerPrefs.GetInt("TotalPlays"));
		NoScriptErrors();
	}

	[Fact]
	public void FreeRoamContinueAfterOutOfBatteryRefillsEnergyAndResumes()
	{
		var scene = new CarScene(Mode.freeRoamMode, drain: 50f);
		scene.Gameplay.StartGame();
		TCS_PlayerHandler player = scene.Player;
		Assert.Equal("Buggy(Clone)", player.name);

		Run(2.5f);
		Assert.Equal("Out Of Battery", scene.Panel.titleText.text);
		Assert.True(AudioListener.pause);
		float z = player.transform.position.z;
		// With time frozen at 0, a further second moves nothing, and the energy stays at 0 rather
		// than going negative.
		Run(1f);
		Assert.Equal(z, player.transform.position.z);
		Assert.Equal(0f, player.totalEnergy);

		// ContinueToGame restores time and audio at once; the next second shows the energy
		// refilled and the car moving again.
		scene.Gameplay.ContinueToGame();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Run(1f);
		Assert.True(scene.Started);
		Assert.True(player.cc.engineRunning);
		Assert.InRange(player.totalEnergy, 45f, 55f);
		Assert.True(player.transform.position.z > z + 10f);
		Assert.Equal(player.transform.position.z - 6f, scene.Cam.position.z, 1);

		// Another 1.5 s puts 2.5 s of drain on the refill, so the battery runs out again.
		// FreeRoamPlays stays at 1, so continuing does not count a new play.
		Run(1.5f);
		Assert.False(scene.Started);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(1, PlayerPrefs.GetInt("FreeRoamPlays"));
		NoScriptErrors();
	}

	[Fact]
	public void ArenaIsWonByLaseringTheLastAiCarAndUnlocksTheNextLevel()
	{
		PlayerPrefs.SetInt("SelectedWeapon", (int)WeaponsAndPowerUps.Weapons.Laser);
		var scene = new CarScene(Mode.arenaMode, level: 2);
		// The AI car starts 60 ahead, facing the player. The laser is marked ready and a frame is
		// run before StartGame.
		RCC_AICarController ai = CarScene.AiCar(new Vector3(0f, 0f, 60f), 180f);
		scene.Weapons.WeaponReady_Laser = true;
		EngineLoop.RunFrame(Frame);

		scene.Gameplay.StartGame();
		Assert.Same(scene.Player.transform, ai.targetChase);
		scene.Weapons.PlayerFireWeapon_Laser();
		Run(0.5f);
		// Half a second after firing, the AI has begun to close in and the laser's far end sits on
		// it, between z = 40 and 59. The shot also uses up the ready state.
		Assert.True(ai.transform.position.z < 59f);
		Assert.True(scene.Laser.enabled);
		Assert.InRange(scene.Laser.GetPosition(1).z, 40f, 59f);
		Assert.False(scene.Weapons.WeaponReady_Laser);

		Run(1.5f);
		// The laser is expected to empty the AI's health within the next 1.5 s. With no AI left,
		// the round is won with score "0", and winning level 2 unlocks up to level 3.
		Assert.False(ai.enabled);
		Assert.Equal(0f, ai.GetComponent<TCS_AiCarHealth>().health);
		Assert.Equal("You Win", scene.Panel.titleText.text);
		Assert.Equal("0", scene.Panel.scoreText.text);
		Assert.Equal(3, PlayerPrefs.GetInt("Game_CarGame_LevelsUnlocked"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Same(scene.Player.transform, scene.Cam.GetComponent<TCS_VehicleCamera>().playerCar);
		Assert.Equal(1, PlayerPrefs.GetInt("TotalArenaPlays"));
		NoScriptErrors();
	}

	[Fact]
	public void ArenaRamThatEmptiesHealthIsLostWithoutUnlocking()
	{
		// A crash damage of 100 lets one ram empty the player's health; the AI starts 30 ahead,
		// facing the player.
		var scene = new CarScene(Mode.arenaMode, level: 2, crashDamage: 100f);
		CarScene.AiCar(new Vector3(0f, 0f, 30f), 180f);
		scene.Gameplay.StartGame();

		Run(3f);
		TCS_PlayerHandler player = scene.Player;
		Assert.Equal(0f, player.health);
		Assert.Equal(0f, player.healthBar.localScale.x);
		Assert.Equal("Game Over", scene.Panel.titleText.text);
		// A lost round writes no unlock key at all.
		Assert.False(PlayerPrefs.HasKey("Game_CarGame_LevelsUnlocked"));
		Assert.Equal(0f, Time.timeScale);
		NoScriptErrors();
	}

	[Fact]
	public void WeaponsFireOnlyWhenSelectedAndCooledDown()
	{
		var scene = new CarScene(Mode.freeRoamMode);
		WeaponsAndPowerUps w = scene.Weapons;
		scene.Gameplay.StartGame();
		EngineLoop.RunFrame(Frame);
		// With no weapon pref set, the rocket is the selected weapon and only its button is
		// enabled.
		Assert.True(w.RocketButton.enabled);
		Assert.False(w.LaserButton.enabled);

		// A shot straight after the start is refused, because the rocket begins on cooldown.
		w.PlayerFireWeapon_Rocket();
		Assert.False(scene.Rockets[0].activeSelf);
		Run(5f);
		// The button is half filled at 5 s, so it refills over about 10 s, and by 10.2 s the
		// rocket fires from the player's position.
		Assert.InRange(w.RocketButton.fillAmount, 0.45f, 0.55f);
		Run(5.2f);
		w.PlayerFireWeapon_Rocket();
		Assert.True(scene.Rockets[0].activeSelf);
		Assert.Equal(scene.Player.transform.position, scene.Rockets[0].transform.position);
		// Firing again at once is refused, and the unselected machine gun fires nothing.
		w.PlayerFireWeapon_Rocket();
		Assert.False(scene.Rockets[1].activeSelf);
		w.PlayerFireWeapon_MachineGun();
		Assert.False(scene.Bullets[0].activeSelf);

		w.SelectWeapon(WeaponsAndPowerUps.Weapons.MachineGun);
		// Selecting a weapon stores its enum value, which is 2 for the machine gun.
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedWeapon"));
		Assert.True(w.MachineGunButton.enabled);
		Assert.False(w.RocketButton.enabled);
		// After 0.35 s one bullet fires and the immediate second call is refused; another 0.35 s
		// lets the second pooled bullet go.
		Run(0.35f);
		w.PlayerFireWeapon_MachineGun();
		w.PlayerFireWeapon_MachineGun();
		Assert.True(scene.Bullets[0].activeSelf);
		Assert.False(scene.Bullets[1].activeSelf);
		Run(0.35f);
		w.PlayerFireWeapon_MachineGun();
		Assert.True(scene.Bullets[1].activeSelf);
		NoScriptErrors();
	}

	[Fact]
	public void PickupsDoubleTheSpeedAndTheDamageForFiveSeconds()
	{
		var scene = new CarScene(Mode.freeRoamMode);
		// The car reaches the damage pickup at z = 30 before the speed pickup at z = 100. The AI
		// is parked 100 to the side as a target.
		scene.Pickup.transform.position = new Vector3(0f, 0f, 100f);
		PowerUp damage = CarScene.Pickups(PowerUp.PowerUpType.DoubleDamage, new Vector3(0f, 0f, 30f), true);
		RCC_AICarController ai = CarScene.AiCar(new Vector3(100f, 0f, 0f), 0f);
		WeaponsAndPowerUps w = scene.Weapons;
		scene.Gameplay.StartGame();
		TCS_PlayerHandler player = scene.Player;

		Run(2.8f);
		Assert.False(damage.gameObject.activeSelf);
		Assert.True(w.PowerUp_Damage.fillAmount < 1f);
		// With double damage on, a hit of 10 leaves the AI at 80.
		player.DoDamageToAiCar(ai, 10);
		Assert.Equal(80f, ai.GetComponent<TCS_AiCarHealth>().health);

		Run(2.2f);
		Assert.False(scene.Pickup.gameObject.activeSelf);
		Assert.True(w.Power_DoubleSpeed);
		Assert.Equal(2f, player.cc._boostInput);

		// At 8 s, more than five seconds after the damage pickup (taken before 2.8 s), the damage
		// boost has lapsed, so the same hit only takes 80 down to 70.
		Run(3f);
		Assert.True(player.cc.speed > 300f);
		Assert.False(w.Power_DoubleDamage);
		player.DoDamageToAiCar(ai, 10);
		Assert.Equal(70f, ai.GetComponent<TCS_AiCarHealth>().health);

		// At 10 s the speed boost, taken before 5 s, has lapsed too, and the boost input is back
		// to 1.
		Run(2f);
		Assert.False(w.Power_DoubleSpeed);
		Assert.Equal(1f, player.cc._boostInput);
		NoScriptErrors();
	}

	[Fact]
	public void QualityIconsFollowTheLevelAndLensFlaresOffDropFlaresInTheNextScene()
	{
		Sprite on = Sprite.Create(null, default, default), off = Sprite.Create(null, default, default);
		Image low = CarScene.Icon<TCS_GraphicsLow>(on, off), medium = CarScene.Icon<TCS_GraphicsMedium>(on, off);
		Image high = CarScene.Icon<TCS_GraphicsHigh>(on, off), flares = CarScene.Icon<TCS_GraphicsLensFlares>(on, off);
		var scene = new CarScene(Mode.freeRoamMode);
		// Quality level 1 lights only the medium icon. Lens flares start on, so the sun keeps its
		// flare.
		QualitySettings.SetQualityLevel(1);
		EngineLoop.RunFrame(Frame);
		Assert.Equal(new[] { off, on, off, on }, new[] { low.sprite, medium.sprite, high.sprite, flares.sprite });
		Assert.NotNull(scene.Sun.flare);

		QualitySettings.SetQualityLevel(0);
		// Check flips the stored lens-flare setting, here from on to off, which writes LensFlares
		// = 0; with level 0 set, only the low icon lights.
		flares.GetComponent<TCS_GraphicsLensFlares>().Check();
		EngineLoop.RunFrame(Frame);
		Assert.Equal(new[] { on, off, off, off }, new[] { low.sprite, medium.sprite, high.sprite, flares.sprite });
		Assert.Equal(0, PlayerPrefs.GetInt("LensFlares"));

		CarScene next = null;
		// The handler builds a fresh scene after the reload, so next holds the new scene's
		// objects. With flares off, that scene's sun has no flare and its camera's FlareLayer is
		// disabled.
		SceneManager.sceneLoaded += (s, m) => next = new CarScene(Mode.freeRoamMode);
		SceneManager.LoadScene("CarGame");
		EngineLoop.RunFrame(Frame);
		Assert.Null(next.Sun.flare);
		Assert.False(next.Cam.GetComponent<FlareLayer>().enabled);

		Image again = CarScene.Icon<TCS_GraphicsLensFlares>(on, off);
		// A new lens-flare icon's Check flips the setting back on, and the icon shows the on
		// sprite.
		again.GetComponent<TCS_GraphicsLensFlares>().Check();
		EngineLoop.RunFrame(Frame);
		Assert.Equal(1, PlayerPrefs.GetInt("LensFlares"));
		Assert.Same(on, again.sprite);
		NoScriptErrors();
	}

	[Fact]
	public void SirenFlashesItsGroupsInTurnAndShowroomDriftsToRandomColours()
	{
		TCS_LightsSiren siren = EffectScene.Woken<TCS_LightsSiren>("Police Car", s => { Fill(s); s.sirenOn = true; });
		Light one = siren.lightGroup1[0], two = siren.lightGroup2[0];
		float peakOne = 0f, peakTwo = 0f;
		// Runs frames until Time.time reaches to, keeping each group's highest intensity seen from
		// from onwards.
		void Peaks(float from, float to)
		{
			peakOne = peakTwo = 0f;
			while (Time.time < to)
			{
				EngineLoop.RunFrame(Frame);
				if (Time.time < from) continue;
				peakOne = Mathf.Max(peakOne, one.intensity);
				peakTwo = Mathf.Max(peakTwo, two.intensity);
			}
		}
		// Group one flashes in the second half of the first second while group two stays dark; in
		// the same slice of the next second the two groups swap.
		Peaks(0.5f, 1f);
		Assert.True(peakOne > 2f && peakTwo < 0.5f);
		Peaks(1.5f, 2f);
		Assert.True(peakTwo > 2f && peakOne < 0.5f);

		TCS_LightsShowroom showroom = EffectScene.Woken<TCS_LightsShowroom>("Showroom", s =>
		{
			Fill(s);
			s.lightsMain.AddComponent<MeshRenderer>();
			Obj("Spot", s.lightsMain.transform).AddComponent<Light>();
		});
		Material material = showroom.illuminMaterial;
		Light spot = showroom.lightsMain.GetComponentInChildren<Light>();
		// At 2.9 s the red is expected between 0.3 and 0.5. The renderer's emission must equal the
		// material colour, and the spot light's green must be at most 0.01 below the material's.
		Run(2.9f);
		Assert.InRange(material.color.r, 0.3f, 0.5f);
		Assert.Equal(material.color, DynamicGI.GetEmissive(showroom.lightsMain.GetComponent<MeshRenderer>()));
		Assert.InRange(spot.color.g - material.color.g, -0.01f, 0f);

		Run(0.5f);
		// The current target colour is read from the showroom's red, green and blue fields. Over
		// one more second, the summed distance of the channels to that target must shrink by more
		// than a fifth.
		var target = new Color(Get<float>(showroom, "red"), Get<float>(showroom, "green"), Get<float>(showroom, "blue"), 1f);
		float Gap() => Mathf.Abs(material.color.r - target.r) + Mathf.Abs(material.color.g - target.g) + Mathf.Abs(material.color.b - target.b);
		float gap = Gap();
		Run(1f);
		Assert.True(Gap() < gap * 0.8f);
		NoScriptErrors();
	}

	[Fact]
	public void ModesZeroAndOneAreOwnedAtFirstStartAndAPurchaseUnlocksAnother()
	{
		TCS_LevelHandler handler = EffectScene.Woken<TCS_LevelHandler>("Modes", h =>
		{
			h.levels = new GameObject[0];
			h.modes = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				h.modes[i] = Obj("Mode " + i, h.transform);
				h.modes[i].AddComponent<BoxCollider>();
				Obj("Price Label", h.modes[i].transform);
			}
		});
		EngineLoop.RunFrame(Frame);
		// A mode counts as open when its collider is enabled and its Price Label is hidden.
		bool Open(int i) => handler.modes[i].GetComponent<BoxCollider>().enabled && !handler.modes[i].transform.Find("Price Label").gameObject.activeSelf;
		Assert.True(Open(0) && Open(1));
		Assert.False(Open(2));
		Assert.True(handler.modes[2].transform.Find("Price Label").gameObject.activeSelf);

		// The purchase opens mode 2 and records its ownership under OwnedModeIndex2.
		handler.Purchase(2);
		Assert.True(Open(2));
		Assert.Equal(1, PlayerPrefs.GetInt("OwnedModeIndex2"));
		NoScriptErrors();
	}

	[Fact]
	public void ErrorMessageShowsAndHidesAfterThreeSeconds()
	{
		// The content starts hidden. ShowError, reached through the static Instance, shows it with
		// the message; it is still up at 2.9 s and gone by 3.1 s.
		TCS_Error error = EffectScene.Woken<TCS_Error>("Error", e => { Fill(e); e.content.SetActive(false); });
		TCS_Error.Instance.ShowError("Not enough coins", TCS_Error.ErrorType.NotEnoughCoins);
		Assert.True(error.content.activeSelf);
		Assert.Equal("Not enough coins", error.infoText.text);
		Run(2.9f);
		Assert.True(error.content.activeSelf);
		Run(0.2f);
		Assert.False(error.content.activeSelf);
		NoScriptErrors();
	}
}
