/*
 * Moves the player to a ride's spawn point when a ride is chosen by name and fires that ride's
 * OnSpawn event. It then points the manager's arrow at a slide number for slides, or at a random
 * slide otherwise, and hides this selection object.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RideSelection : MonoBehaviour
{
	[System.Serializable]
	public class Ride
	{
		public RideType RideType;
		public Transform SpawnLocation;
		public bool IsSlide;
		public int SlideNumber;
		public UnityEvent OnSpawn;
	}

	//The order of these enums matter
	public enum RideType
	{
		RedSlide = 0,
		BlueSlide = 1,
		YellowSlide = 2,
		GreenSlide = 3,
		IndigoSlide = 4,
		OrangeSlide = 5,
		PinkSlide = 6,
		FerrisWheel = 7,
		Wipeout = 8,
		BumperCar = 9,
		SpecialSlides = 10,
		SwingRide = 11,
		Teacups = 12,
		Train = 13,
		RollerCoaster = 14
	}

	public Ride[] Rides;

	public Transform PlayerTransform;

	public PlayerManager PlayerManager;

	public void OnSelectRide(string rideName)
	{
		Ride ride = null;
		for (int i = 0; i < Rides.Length; i++)
		{
			// The string must match the enum member name exactly, such as "BlueSlide"; the first
			// matching entry wins.
			if (Rides[i].RideType.ToString() == rideName)
			{
				ride = Rides[i];
				break;
			}
		}

		if (ride == null)
		{
			Debug.LogError("Ride: " + rideName + " not found!");
			return;
		}

		PlayerTransform.SetPositionAndRotation(ride.SpawnLocation.position, ride.SpawnLocation.rotation);

		if(ride.OnSpawn != null)
			ride.OnSpawn.Invoke();

		var arrow = PlayerManager.Arrow.GetComponent<Arrow>();
		if (ride.IsSlide)
		{
			arrow.At_Top = true;
			arrow.SetArrow(ride.SlideNumber);
			PlayerManager.Show_Info_Anim("Select your favorite swim ring or boat.");
		}
		else
		{
			arrow.At_Top = false;
			arrow.GetRandomSlide();
		}

		// The object is hidden only after a ride was found; an unknown name leaves the menu open.
		gameObject.SetActive(false);
	}

    public void TrainGame()
    {
        SceneManager.LoadScene("TrainMiniGame");
    }
}
