using UnityEngine;

// Runs an arena round: the AI cars chase the player's car, and the player wins once none of them is left driving.
public class TCS_ArenaHandler : MonoBehaviour
{
	private static TCS_ArenaHandler _Instance;
	public static TCS_ArenaHandler Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<TCS_ArenaHandler>();
			}
			return _Instance;
		}
	}

	// Offline play only; a networked round would set this.
	public bool IsNetwork;
	public GameObject playerVehicle;
	public RCC_AICarController[] aiCars = new RCC_AICarController[0];

	bool roundStarted;

	// Called by TCS_GameplayHandler.StartGame in every mode; only the arena mode has a round.
	public void StartGame()
	{
		TCS_GameplayHandler gameplay = TCS_GameplayHandler.Instance;
		if (gameplay._gameType != TCS_GameplayHandler.GameType.arenaMode)
			return;

		// The spawn does not point the camera at the car in this mode.
		if (gameplay.vehicleCamera != null)
			gameplay.vehicleCamera.SetPlayerCar(playerVehicle);

		aiCars = FindObjectsOfType<RCC_AICarController>();
		foreach (RCC_AICarController aiCar in aiCars)
		{
			aiCar.targetChase = playerVehicle.transform;
			aiCar.carController.canControl = true;
		}
		roundStarted = true;
	}

	void Update()
	{
		if (!roundStarted || !TCS_GameplayHandler.Instance.gameStarted)
			return;

		foreach (RCC_AICarController aiCar in aiCars)
		{
			if (aiCar != null && aiCar.enabled && aiCar.gameObject.activeInHierarchy)
				return;
		}

		roundStarted = false;
		TCS_GameplayHandler.Instance.GameOver(TCS_GameplayHandler.GameOverState.Win, true);
	}
}
