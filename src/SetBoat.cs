/*
 * Shows exactly one boat model on this object. Awake picks an ID: the current stage's AI boat from
 * the database when IsAI is set, otherwise the player's saved selection. SetBoatMesh then hides
 * all seven models and enables the one the ID names, swapping the material for the two models that
 * come in colours.
 */
using UnityEngine;

public class SetBoat : MonoBehaviour
{
	[SerializeField] GameObject SwimRing;
	[SerializeField] GameObject Raft;
	[SerializeField] GameObject BananaBoat;
	[SerializeField] GameObject SlimeBoat;
	[SerializeField] GameObject SurfBoard;
	[SerializeField] GameObject JetSki;
	[SerializeField] GameObject Kayak;

	//BoatID Material
	[SerializeField] Material SwimRingYellow;
	[SerializeField] Material SwimRingRed;
	[SerializeField] Material RaftBlue;
	[SerializeField] Material RaftRed;

	[SerializeField] Renderer RendererSwimRing;
	[SerializeField] Renderer RendererRaft;

	public bool IsAI = false;

	private void Awake()
	{
		// IsAI is read here in Awake, so it must already be set on the prefab or in the inspector;
		// setting it after Instantiate comes too late.
		if(IsAI)
			SetBoatMesh(Database.Instance.GetStage(StageSelection.currentLevel).AIBoat);
		else
			SetBoatMesh(PlayerPrefs.GetString("CurrentBoatSelection"));
	}

	public void SetBoatMesh(string boatID)
	{
		SwimRing.SetActive(false);
		Raft.SetActive(false);
		BananaBoat.SetActive(false);
		SlimeBoat.SetActive(false);
		SurfBoard.SetActive(false);
		JetSki.SetActive(false);
		Kayak.SetActive(false);

		// An ID that matches no case leaves every model hidden.
		switch (boatID)
		{
			case "YellowTube2":
				BananaBoat.SetActive(true);
				break;
			case "YellowTube":
				SwimRing.SetActive(true);
				RendererSwimRing.material = SwimRingYellow;
				break;
			case "RedTube":
				SwimRing.SetActive(true);
				RendererSwimRing.material = SwimRingRed;
				break;
			case "RedTube2":
				Raft.SetActive(true);
				RendererRaft.material = RaftRed;
				break;
			case "BlueTube2":
				Raft.SetActive(true);
				RendererRaft.material = RaftBlue;
				break;
			case "SlimeBoat":
				SlimeBoat.SetActive(true);
				break;
			case "SurfBoard":
				SurfBoard.SetActive(true);
				break;
			case "JetSki":
				JetSki.SetActive(true);
				break;
			case "Kayak":
				Kayak.SetActive(true);
				break;
		}
	}
}
