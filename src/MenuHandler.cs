using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Main menu: shows the saved cash, opens the stage selection when a race asked to return to it,
/// and leads into the park scene.
/// </summary>
public class MenuHandler : MonoBehaviour
{
	public Text Cash_Text;
	public GameObject StageSelectionPanel;

	void Awake()
	{
		// The race offers the way back to where it was started from.
		SlideGameplayManager.LoadedFromWaterPark = false;
	}

	void Start()
	{
		Set_Player_Cash(false);
		if (SlideGameplayManager.OpenSlideSelectionMenu)
			StageSelectionPanel.SetActive(true);
		SlideGameplayManager.OpenSlideSelectionMenu = false;
		LoadingScreen.Instance.HideLoadingScreen();
	}

	public void Set_Player_Cash(bool coinSound)
	{
		Cash_Text.text = PlayerManager.Player_Cash.ToString();
		if (coinSound)
			SoundManager.Instance.PlayCoinSound();
	}

	public void On_WaterPark_Button()
	{
		LoadingScreen.Instance.ShowLoadingScreen();
		SceneManager.LoadSceneAsync("GamePlayDupe");
	}
}
