using UnityEngine;

// On the player's car: coins, a battery that drains while the game runs, health, and damage dealt to AI cars.
public class TCS_PlayerHandler : MonoBehaviour
{
	public int totalCoins;
	public float totalEnergy = 100f;
	public float energyDrainPerSecond = 1f;

	public float health = 100f;
	public float maxHealth = 100f;
	public Transform healthBar;
	public float crashDamage = 10f;

	public Transform RocketSpawn;
	public RCC_CarControllerV3 cc;

	WeaponsAndPowerUps weapons;

	void Awake()
	{
		cc = GetComponent<RCC_CarControllerV3>();
		if (RocketSpawn == null)
			RocketSpawn = transform;
	}

	void Update()
	{
		TCS_GameplayHandler gameplay = TCS_GameplayHandler.Instance;
		if (gameplay == null || !gameplay.gameStarted)
			return;

		totalEnergy -= energyDrainPerSecond * Time.deltaTime;
		if (totalEnergy <= 0f)
		{
			totalEnergy = 0f;
			// GameOver clears gameStarted at once, so this fires a single time.
			gameplay.GameOver(TCS_GameplayHandler.GameOverState.OutOfBattery, true);
		}
	}

	// Coins of the road are picked up on contact and come back when their pool moves them ahead.
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Coin"))
		{
			totalCoins++;
			other.gameObject.SetActive(false);
		}
	}

	// A ram by an AI car costs health; at 0 the game is lost (the "FAILED level" path of TCS_GameplayHandler).
	void OnCollisionEnter(Collision collision)
	{
		TCS_GameplayHandler gameplay = TCS_GameplayHandler.Instance;
		if (gameplay == null || !gameplay.gameStarted || !collision.gameObject.CompareTag("AiCar"))
			return;

		SetHealthbarLength(new object[] { health - crashDamage });
		if (health <= 0f)
			gameplay.GameOver(TCS_GameplayHandler.GameOverState.GameOver, true);
	}

	// ob[0] is the car's new health; the bar's x scale follows it.
	public void SetHealthbarLength(object[] ob)
	{
		health = Mathf.Clamp(System.Convert.ToSingle(ob[0]), 0f, maxHealth);
		if (healthBar != null)
		{
			Vector3 scale = healthBar.localScale;
			scale.x = health / maxHealth;
			healthBar.localScale = scale;
		}
	}

	// Damage is doubled under the double-damage power-up; a car at 0 health stops for good.
	public void DoDamageToAiCar(RCC_AICarController aiCar, int damage)
	{
		if (aiCar == null || !aiCar.enabled)
			return;

		if (weapons == null)
			weapons = FindObjectOfType<WeaponsAndPowerUps>();
		float amount = damage;
		if (weapons != null && weapons.Power_DoubleDamage)
			amount *= 2f;

		TCS_AiCarHealth carHealth = aiCar.GetComponent<TCS_AiCarHealth>();
		if (carHealth == null)
			carHealth = aiCar.gameObject.AddComponent<TCS_AiCarHealth>();

		carHealth.health = Mathf.Max(0f, carHealth.health - amount);
		if (carHealth.health <= 0f)
		{
			aiCar.enabled = false;
			aiCar.carController.canControl = false;
			aiCar.carController.engineRunning = false;
		}
	}
}
