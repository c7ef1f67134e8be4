using UnityEngine;

// Keeps the highway's traffic cars ahead of the player's car, each recycled one on a random lane.
public class TCS_TrafficPooling : MonoBehaviour
{
	private static TCS_TrafficPooling _Instance;
	public static TCS_TrafficPooling Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<TCS_TrafficPooling>();
			}
			return _Instance;
		}
	}

	public Transform playerVehicle;
	public Transform[] trafficCars = new Transform[0];
	public float spacing = 40f;
	public float[] lanes = { -4f, 0f, 4f };

	void Update()
	{
		TCS_RoadPooling.KeepAhead(transform, playerVehicle, trafficCars, spacing, lanes);
	}
}
