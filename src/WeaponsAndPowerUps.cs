/*
 * Runs the weapon and power-up layer for the player. Each frame it enables a random power-up every
 * 10 seconds and counts down the 5-second double speed and double damage effects. It also refills
 * the cooldown of the selected weapon only, and while the laser is armed it draws a 3-second beam
 * that damages AI cars. The fire methods require the weapon to be ready and selected before they
 * clear its ready flag. Rockets and bullets come from fixed object pools used in turn, and the
 * selected weapon is persisted in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponsAndPowerUps : MonoBehaviour {

	public TCS_PlayerHandler PlayerHandler;

    public enum Weapons
    {
        Rocket = 0,
        Laser = 1,
        MachineGun = 2
    }

    public Weapons SelectedWeapon;

    public Image PowerUp_Speed;
    public Image PowerUp_Damage;

    public Image RocketButton;
    public Image LaserButton;
    public Image MachineGunButton;

    public PowerUp[] PU;

    public GameObject[] Rockets;
    public GameObject[] Bullets;

    /// <summary>
    /// Starts at 7 rather than 0, so the first power-up appears after about 3 seconds and later
    /// ones every 10.
    /// </summary>
    float powerUpTimer = 7;
    public float Timer_Power_DoubleDamage;
    public float Timer_Power_DoubleSpeed;

    public float Timer_Weapon_Rocket;
    public float Timer_Weapon_Laser;
    public float Timer_Weapon_MachineGun;

    public bool Power_DoubleDamage;
    public bool Power_DoubleSpeed;

    public bool WeaponReady_Rocket;
    public bool WeaponReady_Laser;
    public bool WeaponReady_MachineGun;

    public bool LaserActive;
    public bool MachineGunActive;
    int CurrentRocket;
    int CurrentBullet;

    float LaserTimer;
    float MachineGunTimer;

    LineRenderer LaserRenderer;

    // Use this for initialization
    void Start () {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run selects Rocket;
        // SelectWeapon then writes the value back.
        SelectWeapon((Weapons)PlayerPrefs.GetInt("SelectedWeapon"));
    }
	
	// Update is called once per frame
	void Update () {

        // The player is resolved lazily, and nothing below runs until it is found, so power-ups,
        // cooldowns and the laser stay frozen until then.
        if (PlayerHandler == null)
        {
            PlayerHandler = FindObjectOfType<TCS_PlayerHandler>();
        }
        if (PlayerHandler == null)
        {
            return;
        }

        powerUpTimer += Time.deltaTime;
        if (powerUpTimer > 10)
        {
            powerUpTimer = 0;
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // PU.Length - 1 can be picked.
            PU[Random.Range(0, PU.Length)].gameObject.SetActive(true);
        }
        //
        if (Power_DoubleSpeed)
        {
            Timer_Power_DoubleSpeed -= Time.deltaTime;
            // Fill runs from 1 down to 0 over the 5-second duration; with 2.5 seconds left it is
            // 0.5.
            PowerUp_Speed.fillAmount = Timer_Power_DoubleSpeed / 5;

            //turn off
            if (Timer_Power_DoubleSpeed <= 0)
            {
                // Expiry puts the boost input back to 1 and re-arms the timer at 5 for the next
                // activation.
                PlayerHandler.cc._boostInput = 1;
                Timer_Power_DoubleSpeed = 5;
                Power_DoubleSpeed = false;
            }
        }

        //only if active
        if (Power_DoubleDamage)
        {
            Timer_Power_DoubleDamage -= Time.deltaTime;
            PowerUp_Damage.fillAmount = Timer_Power_DoubleDamage / 5;

            //turn off
            if (Timer_Power_DoubleDamage <= 0)
            {
                Timer_Power_DoubleDamage = 5;
                Power_DoubleDamage = false;
            }
        }

        //cooldowns for weapons

        //rocket
        if (!WeaponReady_Rocket && SelectedWeapon == Weapons.Rocket)
        {
            // The cooldown advances only while this weapon is selected, so switching away pauses
            // it. The button fills from 0 to 1 over 10 seconds before the weapon is ready again.
            Timer_Weapon_Rocket += Time.deltaTime;
            RocketButton.fillAmount = Timer_Weapon_Rocket / 10;

            if (Timer_Weapon_Rocket > 10)
            {
                Timer_Weapon_Rocket = 0;
                WeaponReady_Rocket = true;
            }
        }

        if (!WeaponReady_Laser && SelectedWeapon == Weapons.Laser)
        {
            Timer_Weapon_Laser += Time.deltaTime;
            LaserButton.fillAmount = Timer_Weapon_Laser / 15;

            if (Timer_Weapon_Laser > 15)
            {
                Timer_Weapon_Laser = 0;
                WeaponReady_Laser = true;
            }
        }

        if (!WeaponReady_MachineGun && SelectedWeapon == Weapons.MachineGun)
        {
            Timer_Weapon_MachineGun += Time.deltaTime;
            // Fill is elapsed time over 0.3 seconds, so at 0.15 seconds the button is half full.
            MachineGunButton.fillAmount = Timer_Weapon_MachineGun / 0.3f;

            if (Timer_Weapon_MachineGun > 0.3f)
            {
                Timer_Weapon_MachineGun = 0;
                WeaponReady_MachineGun = true;
            }
        }

        if (LaserActive)
        {
            // The beam is cast up to 100 units from the rocket spawn point along its forward axis,
            // every frame while the laser is active.
            Ray ray = new Ray(PlayerHandler.RocketSpawn.position, PlayerHandler.RocketSpawn.forward);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 100))
            {

                ShowLaser(PlayerHandler.RocketSpawn.position, hit.point);

                if (hit.transform.CompareTag("AiCar"))
                {
                    RCC_AICarController aiCar = hit.transform.GetComponent<RCC_AICarController>();
                    // One point of damage is dealt on every frame the ray hits an AiCar, so the
                    // total depends on frame rate. A hit held for the full 3 seconds at 60 frames
                    // per second makes about 180 calls.
                    PlayerHandler.DoDamageToAiCar(aiCar, 1);
                }

            }

            // The 3-second window counts down whether or not the ray hits anything.
            LaserTimer += Time.deltaTime;

            if (LaserTimer > 3)
            {
                LaserTimer = 0;
                LaserActive = false;
                // Looked up only once the beam first hit something.
                if (LaserRenderer != null)
                {
                    LaserRenderer.enabled = false;
                    LaserRenderer.GetComponent<AudioSource>().Stop();
                }
            }
        }
    }

    /// <summary>
    /// Persists the choice immediately, then enables only the selected weapon's button image.
    /// </summary>
    public void SelectWeapon(Weapons Wep)
    {
        SelectedWeapon = Wep;
        PlayerPrefs.SetInt("SelectedWeapon", (int)Wep);

        //return if it's model scene
        if (RocketButton == null)
        {
            return;
        }

        //disable buttons
        RocketButton.enabled = false;
        LaserButton.enabled = false;
        MachineGunButton.enabled = false;

        if (SelectedWeapon == Weapons.Rocket)
        {
            RocketButton.enabled = true;
        }

        if (SelectedWeapon == Weapons.Laser)
        {
            LaserButton.enabled = true;
        }

        if (SelectedWeapon == Weapons.MachineGun)
        {
            MachineGunButton.enabled = true;
        }
    }

    public void ActivatePowerUp_DoubleDamage()
    {
        Power_DoubleDamage = true;
        Timer_Power_DoubleDamage = 5;
    }

    public void ActivatePowerUp_DoubleSpeed()
    {
        Power_DoubleSpeed = true;
        Timer_Power_DoubleSpeed = 5;
    }

	/// <summary>
	/// All three fire methods share one gate: resolve the player, require the weapon to be both
	/// ready and selected, then clear the ready flag, which restarts its cooldown in Update.
	/// </summary>
	public void PlayerFireWeapon_Rocket ()
	{
		if (PlayerHandler == null)
		{
			PlayerHandler = FindObjectOfType<TCS_PlayerHandler>();
		}
		if (PlayerHandler == null)
		{
			return;
		}

		if (!WeaponReady_Rocket)
		    return;

        if (SelectedWeapon != Weapons.Rocket)
            return;

        WeaponReady_Rocket = false;

        Spawn_Rocket(PlayerHandler.RocketSpawn);
	}

	public void PlayerFireWeapon_Laser ()
	{
		if (PlayerHandler == null)
		{
			PlayerHandler = FindObjectOfType<TCS_PlayerHandler>();
		}
		if (PlayerHandler == null)
		{
			return;
		}

	    if (!WeaponReady_Laser)
	        return;

        if (SelectedWeapon != Weapons.Laser)
            return;

        // Firing only arms the laser; Update performs the raycast and damage while LaserActive
        // holds.
        WeaponReady_Laser = false;
        LaserActive = true;
    }

    public void PlayerFireWeapon_MachineGun()
    {
		if (PlayerHandler == null)
		{
			PlayerHandler = FindObjectOfType<TCS_PlayerHandler>();
		}
		if (PlayerHandler == null)
		{
			return;
		}
		  
        if (!WeaponReady_MachineGun)
            return;

        if (SelectedWeapon != Weapons.MachineGun)
            return;

        WeaponReady_MachineGun = false;

        Spawn_Bullet(PlayerHandler.RocketSpawn);
    }

    /// <summary>
    /// Rockets is a fixed pool used in turn. With three entries, shots use indices 0, 1, 2, 0 and
    /// so on, and a rocket still in flight is moved back to the spawn when its turn comes again.
    /// </summary>
    public void Spawn_Rocket(Transform Tran)
    {
        //sapwn the rocket
        Rockets[CurrentRocket].transform.position = Tran.position;
        Rockets[CurrentRocket].transform.eulerAngles = Tran.eulerAngles;
        Rockets[CurrentRocket].SetActive(true);

        CurrentRocket++;
        if (CurrentRocket >= Rockets.Length)
        {
            CurrentRocket = 0;
        }
    }

    /// <summary>
    /// Bullets cycle through their pool in the same way as rockets.
    /// </summary>
    public void Spawn_Bullet(Transform Tran)
    {
        //spawn the bullet
        Bullets[CurrentBullet].transform.position = Tran.position;
        Bullets[CurrentBullet].transform.eulerAngles = Tran.eulerAngles;
        Bullets[CurrentBullet].SetActive(true);

        CurrentBullet++;
        if (CurrentBullet >= Bullets.Length)
        {
            CurrentBullet = 0;
        }
    }

    public void ShowLaser(Vector3 Start, Vector3 End)
    {
        if (LaserRenderer == null)
        {
            // Takes the first LineRenderer found in the scene and caches it for later frames.
            LaserRenderer = FindObjectOfType<LineRenderer>();
        }

        LaserRenderer.enabled = true;
        //AudioSource
        if (!LaserRenderer.GetComponent<AudioSource>().isPlaying)
        {
            LaserRenderer.GetComponent<AudioSource>().Play();
        }

        LaserRenderer.SetPosition(0, Start);
        LaserRenderer.SetPosition(1, End);
    }

    [HideInInspector]
    public Weapons TempUnlockingWeapon;

    /// <summary>
    /// Laser and MachineGun also write 3 to the RewardVideoReward preference. Every weapon is
    /// stored in TempUnlockingWeapon and logged to analytics when that instance exists.
    /// </summary>
    public void UnlockWeapon(Weapons Wep)
    {
        if (Wep == Weapons.Laser || Wep == Weapons.MachineGun)
            PlayerPrefs.SetInt("RewardVideoReward", 3);

        TempUnlockingWeapon = Wep;
        Debug.Log("" + Wep);

        //log analaytics
        if (GoogleAnalyticsV4.instance != null)
        {
            GoogleAnalyticsV4.instance.LogEvent("Ads", "Reward video", "Unlock weapon: " + Wep, 1);
        }

    }
}
