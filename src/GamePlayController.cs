using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Park scene controller: the panels that PlayerManager opens and closes, and the camera slider of
/// the pool and slide rides.
/// </summary>
public class GamePlayController : MonoBehaviour
{
	public GameObject fade_in_panel;
	public GameObject player_controls;
	public Slider slider;
	public GameObject Loading_Panel;
	public bool double_level_reward;
	public GameObject Video_Panel;
	public GameObject Game_Over_Panel;
	public Text Game_Over_Text;
	public GameObject Ride_Complete_Panel;
	public GameObject camHolder;

	public void Show_Vdeo_Panel()
	{
		Video_Panel.SetActive(true);
	}

	public void Hide_Vdeo_Panel()
	{
		Video_Panel.SetActive(false);
	}

	/// <summary>
	/// Rolls the camera holder as the ride sliders do: 50 degrees at slider 0, none at slider 1.
	/// </summary>
	public void camSlider()
	{
		camHolder.transform.localRotation = Quaternion.Euler(0, 0, 50 * (1 - slider.value));
	}

	public void Game_Over(string cause)
	{
		Game_Over_Panel.SetActive(true);
		Game_Over_Text.text = "Game Over: " + cause;
	}

	public void Complete_Ride()
	{
		Ride_Complete_Panel.SetActive(true);
	}

	public void video_watched()
	{
		FindObjectOfType<PlayerManager>().Set_Cash_Text();
		Loading_Panel.SetActive(false);
	}

	public void IAP_Complete()
	{
		FindObjectOfType<PlayerManager>().Set_Cash_Text();
		Loading_Panel.SetActive(false);
	}
}
