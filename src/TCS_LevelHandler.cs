/*
 * Marks modes as owned or locked. A mode whose OwnedModeIndex key exists gets an enabled
 * BoxCollider and a hidden Price Label; the other modes get the reverse.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TCS_LevelHandler : MonoBehaviour {

	public GameObject[] modes;
	public GameObject[] levels;

	void Awake()
	{
		// Modes 0 and 1 count as owned from the first launch.
		if (!PlayerPrefs.HasKey("OwnedModeIndex0"))
		{
			PlayerPrefs.SetInt("OwnedModeIndex0", 1);
		}

		if (!PlayerPrefs.HasKey("OwnedModeIndex1"))
		{
			PlayerPrefs.SetInt("OwnedModeIndex1", 1);
		}
	}

	void Start()
	{
		Check();
	}

	void Update()
	{
		

	}

	void Check()
	{
		for (int i = 0; i < modes.Length; i++)
		{
			// Ownership depends on the key being present, not on its value. Every mode object
			// needs a BoxCollider and a child named Price Label.
			if (PlayerPrefs.HasKey("OwnedModeIndex" + i.ToString()))
			{
				modes[i].GetComponent<BoxCollider>().enabled = true;
				GameObject priceLabel = modes[i].transform.Find("Price Label").gameObject;
				priceLabel.SetActive(false);
			}
			else
			{
				modes[i].GetComponent<BoxCollider>().enabled = false;
				GameObject priceLabel = modes[i].transform.Find("Price Label").gameObject;
				priceLabel.SetActive(true);
			}
		}
	}



	public void Purchase(int index)
	{
		PlayerPrefs.SetInt("OwnedModeIndex" + index.ToString(), 1);

		// Turning the object off and on again runs its OnDisable and OnEnable before Check
		// refreshes its collider and label.
		modes[index].SetActive(false);
		modes[index].SetActive(true);

		Check();
	}

}
