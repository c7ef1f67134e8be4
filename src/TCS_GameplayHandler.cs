/*
 * Runs one gameplay session. Awake applies the configured time scale and, when the lens-flare
 * preference is off, removes flares from lights and cameras. StartGame spawns the selected vehicle
 * at spawnPoint, hands it to the systems for the current mode and counts the play in PlayerPrefs.
 * GameOver clears gameStarted and raises OnPlayerDied. One frame later it fills the game-over
 * panel, logs analytics, unlocks the next level on a win, and freezes time and audio.
 * ContinueToGame undoes that freeze and restores energy, controller and engine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class TCS_GameplayHandler : MonoBehaviour
{   
    private static TCS_GameplayHandler _Instance;
    public static TCS_GameplayHandler Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_GameplayHandler>();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// SpawnPlayer raises this with the new vehicle's handler before it assigns playerHandler, so
    /// subscribers should read the argument rather than this class's field.
    /// </summary>
    public static event onPlayerSpawned OnPlayerSpawned;
    public delegate void onPlayerSpawned(TCS_PlayerHandler player);
    /// <summary>
    /// Raised at the start of DelayedGameOver, one frame before the panel is filled and time is
    /// frozen.
    /// </summary>
    public static event onPlayerDied OnPlayerDied;
    public delegate void onPlayerDied();

    /// <summary>
    /// Level index used in analytics labels and for unlocking. A win on level 4 stores 5 as the
    /// scene's unlocked count, provided 5 is at least the stored value.
    /// </summary>
    public int CurrentLevel;

    public enum GameType
    {
        freeRoamMode,
        highwayMode,
        arenaMode
    }
    public GameType _gameType;
    public enum DayType
    {
        day,
        night
    }
    public DayType _dayType;

    public Transform spawnPoint;
    internal TCS_PlayerHandler playerHandler;
    internal GameObject[] playerCars;
    internal TCS_VehicleCamera vehicleCamera;

    /// <summary>
    /// Set true when SpawnPlayer handles one of the three modes. GameOver clears it and
    /// ContinueToGame sets it again.
    /// </summary>
    internal bool gameStarted;

    public enum GameOverState
    {
        OutOfBattery,
        GameOver,
        Win
    }
    private GameOverState gameOverState;

    /// <summary>
    /// Seconds since the last continue. It starts at 60, Update adds frame time to it and
    /// ContinueToGame resets it to zero.
    /// </summary>
    float cooldownTimeForVideoAd = 60f;


    void Awake()
    {
        // Time.timeScale is global and GameOver leaves it at 0, so the scene restores the
        // configured scale when it starts.
        Time.timeScale = TCS_Properties.Instance.timeScale;

        vehicleCamera = FindObjectOfType<TCS_VehicleCamera>();

        //Check for lenseflare
        Light[] lights = FindObjectsOfType<Light>();
        // With a default of 1, flares stay on unless the preference was stored as 0.
        if (PlayerPrefs.GetInt("LensFlares", 1) == 0)
        {
            foreach (Light light in lights)
            {
                light.flare = null;
            }

            Camera[] cameras = FindObjectsOfType<Camera>();
            foreach (Camera cam in cameras)
            {
                // Only cameras that carry a FlareLayer are changed; the others are left alone.
                if (cam.GetComponent<FlareLayer>())
                {
                    cam.GetComponent<FlareLayer>().enabled = false;
                }
            }

        }
    }


    public void StartGame()
    {
        // Uses the stored vehicle index, which reads as 0 when nothing was saved. An index outside
        // the vehicles collection throws in SpawnPlayer.
        SpawnPlayer(PlayerPrefs.GetInt("SelectedVehicleIndex"));

        // In a networked arena the arena handler is not started from here.
        if (!TCS_ArenaHandler.Instance.IsNetwork)
        {
            TCS_ArenaHandler.Instance.StartGame();
        }
    }

    void Update()
    {
        cooldownTimeForVideoAd += Time.deltaTime;
    }

    void SpawnPlayer(int carIndex)
    {
        GameObject vehicle = Instantiate(TCS_PlayerVehicles.Instance.vehicles[carIndex].vehicle.gameObject, spawnPoint.position, spawnPoint.rotation);

        // Enable controller.
        vehicle.SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);

        // Lights.
        if (_dayType == DayType.night)
        {
            vehicle.SendMessage("EnableLights", SendMessageOptions.DontRequireReceiver);
        }

        // Subscribers are notified before the mode-specific setup below runs.
        if (OnPlayerSpawned != null)
        {
            OnPlayerSpawned(vehicle.GetComponent<TCS_PlayerHandler>());
        }

        playerHandler = vehicle.GetComponent<TCS_PlayerHandler>();

        // Each mode sets gameStarted and increments its own PlayerPrefs play counter. TotalPlays
        // is incremented after the switch whatever the mode.
        switch (_gameType)
        {
            case GameType.freeRoamMode:
                vehicleCamera.SetPlayerCar(vehicle);

                int freeRoamPlays = PlayerPrefs.GetInt("FreeRoamPlays");
                freeRoamPlays++;
                PlayerPrefs.SetInt("FreeRoamPlays", freeRoamPlays);
                gameStarted = true;
                break;
            case GameType.highwayMode:
                TCS_RoadPooling.Instance.reference = vehicle.transform;
                TCS_TrafficPooling.Instance.playerVehicle = vehicle.transform;
                TCS_CoinsPooling.Instance.playerVehicle = vehicle.transform;

                // VelocityChange ignores mass, so the car instantly gains 100 units per second
                // along its own forward axis.
                vehicle.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 100f, ForceMode.VelocityChange);
                vehicle.GetComponent<RCC_CarControllerV3>().highspeedsteerAngle = 15f;

                vehicleCamera.SetPlayerCar(vehicle);
                vehicleCamera.distance = 6.5f;
                vehicleCamera.height = 7.5f;
                vehicleCamera.reverseCam = false;

                int highwayPlays = PlayerPrefs.GetInt("TotalHighwayPlays");
                highwayPlays++;
                PlayerPrefs.SetInt("TotalHighwayPlays", highwayPlays);

                gameStarted = true;
                break;

            case GameType.arenaMode:

                // Arena mode gives the vehicle to the arena handler and does not attach the
                // vehicle camera here.
                TCS_ArenaHandler arena = FindObjectOfType<TCS_ArenaHandler>();
                arena.playerVehicle = vehicle;

                int arenaPlays = PlayerPrefs.GetInt("TotalArenaPlays");
                arenaPlays++;
                PlayerPrefs.SetInt("TotalArenaPlays", arenaPlays);

                gameStarted = true;
                break;

        }

        int totalPlays = PlayerPrefs.GetInt("TotalPlays");
        totalPlays++;
        PlayerPrefs.SetInt("TotalPlays", totalPlays);
    }

    public void NetworkUpdateHealthbar(object[] ob)
    {
        // Passes the network payload array straight to the player's health bar, so a player must
        // already have been spawned.
        playerHandler.SetHealthbarLength(ob);
    }

    public void NetworkGameOver(object ob = null)
    {
        Debug.Log("NetworkGameOver");
        // A network game over is always handled as a loss.
        GameOver(GameOverState.GameOver, true);
    }

    public void GameOver(GameOverState state,bool showAd)
    {
        gameStarted = false;

        Instance.StartCoroutine(DelayedGameOver(state, showAd));
    }

    IEnumerator DelayedGameOver(GameOverState state, bool showAd)
    {

        if (OnPlayerDied != null)
        {
            OnPlayerDied();
        }

        // Yields one frame between raising OnPlayerDied and filling the panel.
        yield return null;

        // ratenow counts game overs in a cycle of three. It increments, and a value of 3 is stored
        // back as 0, so from 0 it runs 1, 2, 0.
        PlayerPrefs.SetInt("ratenow", PlayerPrefs.GetInt("ratenow") + 1);

        if (PlayerPrefs.GetInt("ratenow") >= 3)
            PlayerPrefs.SetInt("ratenow", 0);

        switch (state)
        {
            case GameOverState.OutOfBattery:

                TCS_GameOverPanel.Instance.Show("Out Of Battery", playerHandler.totalCoins);
                // Running out of battery also shuts the engine off; ContinueToGame sends
                // EnableEngine later.
                playerHandler.gameObject.SendMessage("DisableEngine", SendMessageOptions.DontRequireReceiver);

                break;

            case GameOverState.GameOver:

                TCS_GameOverPanel.Instance.Show("Game Over", playerHandler.totalCoins);

                // Analytics are skipped when no GoogleAnalyticsV4 instance exists. Otherwise the
                // event category depends on whether the arena is networked.
                if (GoogleAnalyticsV4.instance != null && TCS_ArenaHandler.Instance.IsNetwork)
                    GoogleAnalyticsV4.instance.LogEvent("Multiplayer", "Game", "Lost", 1);
                else if (GoogleAnalyticsV4.instance != null)
                    GoogleAnalyticsV4.instance.LogEvent("Gameplay", "Player", "FAILED level: " + Instance.CurrentLevel, 1);
                break;

            case GameOverState.Win:

                TCS_GameOverPanel.Instance.Show("You Win", playerHandler.totalCoins);


                // The unlock key is built from the active scene's name. The stored count is only
                // raised or rewritten with the same value, never lowered.
                if (Instance.CurrentLevel + 1 >= PlayerPrefs.GetInt("Game_" + SceneManager.GetActiveScene().name + "_LevelsUnlocked"))
                {
                    PlayerPrefs.SetInt("Game_" + SceneManager.GetActiveScene().name + "_LevelsUnlocked", Instance.CurrentLevel + 1);
                }

                if (GoogleAnalyticsV4.instance != null && TCS_ArenaHandler.Instance.IsNetwork)
                    GoogleAnalyticsV4.instance.LogEvent("Multiplayer", "Game", "Won", 1);
                else if (GoogleAnalyticsV4.instance != null)
                    GoogleAnalyticsV4.instance.LogEvent("Gameplay", "Player", "WIN level: " + Instance.CurrentLevel, 1);
                break;
        }

       

        // Freezes time and pauses all audio after the panel is filled; ContinueToGame restores
        // both.
        Time.timeScale = 0f;
        AudioListener.pause = true;
    }

    public void ContinueToGame()
    {
        StopCoroutine("DelayedGameOver");

        // Refills energy to 100 and re-enables the controller on the first TCS_PlayerHandler found
        // in the scene, then restarts the engine on the stored playerHandler.
        FindObjectOfType<TCS_PlayerHandler>().totalEnergy = 100f;
        FindObjectOfType<TCS_PlayerHandler>().SendMessage("EnableController", SendMessageOptions.DontRequireReceiver);
        playerHandler.gameObject.SendMessage("EnableEngine", SendMessageOptions.DontRequireReceiver);

        cooldownTimeForVideoAd = 0f;

        Time.timeScale = TCS_Properties.Instance.timeScale;
        AudioListener.pause = false;
        gameStarted = true;
    }

    void OnApplicationPause(bool gamePaused)
    {


    }

    public void OnAllPlayersLeft()
    {
  
    }

}
