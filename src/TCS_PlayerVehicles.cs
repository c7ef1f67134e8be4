using UnityEngine;

// The cars the player can pick; TCS_GameplayHandler spawns vehicles[PlayerPrefs "SelectedVehicleIndex"].
public class TCS_PlayerVehicles : MonoBehaviour
{
	private static TCS_PlayerVehicles _Instance;
	public static TCS_PlayerVehicles Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<TCS_PlayerVehicles>();
			}
			return _Instance;
		}
	}

	[System.Serializable]
	public class Vehicle
	{
		public RCC_CarControllerV3 vehicle;
	}

	public Vehicle[] vehicles = new Vehicle[0];
}
