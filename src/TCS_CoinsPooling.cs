using UnityEngine;

// Keeps the highway's coins (picked-up ones come back when moved) ahead of the player's car, each recycled one on a random lane.
public class TCS_CoinsPooling : MonoBehaviour
{
	private static TCS_CoinsPooling _Instance;
	public static TCS_CoinsPooling Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<TCS_CoinsPooling>();
			}
			return _Instance;
		}
	}

	public Transform playerVehicle;
	public Transform[] coins = new Transform[0];
	public float spacing = 20f;
	public float[] lanes = { -4f, 0f, 4f };

	void Update()
	{
		TCS_RoadPooling.KeepAhead(transform, playerVehicle, coins, spacing, lanes);
	}
}
