using UnityEngine;

// A pickup that WeaponsAndPowerUps shows now and then; the player's car driving into it starts its power-up and hides it.
public class PowerUp : MonoBehaviour
{
	public enum PowerUpType
	{
		DoubleSpeed,
		DoubleDamage
	}
	public PowerUpType type;

	void OnTriggerEnter(Collider other)
	{
		TCS_PlayerHandler player = other.GetComponentInParent<TCS_PlayerHandler>();
		if (player == null)
			return;

		WeaponsAndPowerUps weapons = FindObjectOfType<WeaponsAndPowerUps>();
		if (type == PowerUpType.DoubleSpeed)
		{
			weapons.ActivatePowerUp_DoubleSpeed();
			// WeaponsAndPowerUps puts it back to 1 when the 5 seconds are up.
			player.cc._boostInput = 2f;
		}
		else
		{
			weapons.ActivatePowerUp_DoubleDamage();
		}

		gameObject.SetActive(false);
	}
}
