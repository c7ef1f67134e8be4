using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the statistics of the boat in the showroom and saves an owned boat as the one to race.
/// </summary>
public class BoatPanel : MonoBehaviour
{
	public Text BoatNameText;
	public Image SpeedBar;
	public Image DurabilityBar;
	public Image HandlingBar;
	public float MaxStatistic = 10f;
	private Boat currentBoat;

	public void SetInfoPanel(GameObject boat)
	{
		currentBoat = boat.GetComponent<Boat>();
		float[] statistics = currentBoat.GetStatistics();
		BoatNameText.text = currentBoat.BoatID;
		SpeedBar.fillAmount = statistics[0] / MaxStatistic;
		DurabilityBar.fillAmount = statistics[1] / MaxStatistic;
		HandlingBar.fillAmount = statistics[2] / MaxStatistic;
	}

	/// <summary>
	/// A boat is owned when its id's key is 1, as the shops store it.
	/// </summary>
	public void SelectBoat()
	{
		if (PlayerPrefs.GetInt(currentBoat.BoatID, 0) == 1)
			PlayerPrefs.SetString("CurrentBoatSelection", currentBoat.BoatID);
	}
}
