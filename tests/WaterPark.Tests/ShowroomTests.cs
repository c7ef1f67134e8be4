/*
 * Builds the boat showroom in code and drives it through its public calls. Showroom.Build puts
 * three boats under a container and wires them, the panel and the container into an AreaManager.
 * It then runs one frame so the panel is filled. Showroom.Shown reads back which boat is active.
 * The tests press the arrows and select a boat, then check the saved choice and the player's boat
 * in a race. They also check how the container and a boat turn under a mouse drag.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SceneBuilder;

// The boat showroom as a scene file holds it: a camera, three boats in a turning container (only the
// first shown), the statistics panel and the arrows.
public static class Showroom
{
	public static AreaManager Build()
	{
		Camera cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0f, 0f, -10f);
		GameObject container = Obj("Boats");
		container.SetActive(false);
		var boats = new GameObject[3];
		string[] ids = { "YellowTube", "SlimeBoat", "JetSki" };
		for (int i = 0; i < boats.Length; i++)
		{
			Boat boat = Make<Boat>(ids[i], container.transform);
			Set(boat, "boatID", ids[i]);
			// Stats rise with the index. YellowTube has 4/3/2, SlimeBoat 6/4/5 and JetSki 8/5/8
			// for speed, durability and handling.
			Set(boat, "speed", 4 + i * 2);
			Set(boat, "durability", 3 + i);
			Set(boat, "handling", 2 + i * 3);
			boats[i] = boat.gameObject;
			boats[i].SetActive(i == 0);
		}
		container.AddComponent<Testor>().boatsContainer = container;
		container.SetActive(true);

		GameObject root = Obj("Showroom");
		// AreaManager is added while this object is inactive, so its Awake waits until its boats,
		// panel and container are assigned.
		root.SetActive(false);
		BoatPanel panel = Make<BoatPanel>("Boat Panel", root.transform);
		Fill(panel);
		AreaManager area = root.AddComponent<AreaManager>();
		area.boats = boats;
		area.boatPanel = panel;
		area.boatsContainer = container;
		Fill(area);
		root.SetActive(true);
		// One frame lets Start run, so the panel already shows the first boat when Build returns.
		EngineLoop.RunFrame(1f / 60f);
		return area;
	}

	public static int Shown(AreaManager area)
	{
		// Gives the index of the first active boat, or -1 when none is active.
		return System.Array.FindIndex(area.boats, b => b.activeSelf);
	}
}

public class ShowroomTests : EngineTest
{
	[Fact]
	public void TheArrowShowsTheNextBoatAndTheOwnedChoiceRidesTheRace()
	{
		// Marks SlimeBoat as owned, so SelectBoat is expected to save it.
		PlayerPrefs.SetInt("SlimeBoat", 1);
		RaceScenes.Install();
		AreaManager area = Showroom.Build();
		BoatPanel panel = area.boatPanel;
		Assert.Equal("YellowTube", panel.BoatNameText.text);

		area.RightBoatArrowPressed();
		Assert.Equal(1, Showroom.Shown(area));
		Assert.Equal("SlimeBoat", panel.BoatNameText.text);
		// SlimeBoat's 6, 4 and 5 are expected as fills of 0.6, 0.4 and 0.5, each stat read out of
		// ten.
		Assert.Equal(0.6f, panel.SpeedBar.fillAmount, 3);
		Assert.Equal(0.4f, panel.DurabilityBar.fillAmount, 3);
		Assert.Equal(0.5f, panel.HandlingBar.fillAmount, 3);
		panel.SelectBoat();
		Assert.Equal("SlimeBoat", PlayerPrefs.GetString("CurrentBoatSelection"));

		RaceRun.Start(0);
		SlideControls player = null;
		foreach (SlideControls controls in Object.FindObjectsOfType<SlideControls>())
			if (!(controls is SlideControlsAI)) player = controls;
		SetBoat mesh = player.GetComponentInChildren<SetBoat>();
		Assert.True(Get<GameObject>(mesh, "SlimeBoat").activeSelf);
		Assert.False(Get<GameObject>(mesh, "SwimRing").activeSelf);
		Assert.Equal(3f, player.lerpSpeed);
		NoScriptErrors();
	}

	[Fact]
	public void ArrowsWrapAroundAndABoatNotOwnedIsNotChosen()
	{
		PlayerPrefs.SetInt("SlimeBoat", 1);
		PlayerPrefs.SetString("CurrentBoatSelection", "SlimeBoat");
		AreaManager area = Showroom.Build();

		// Pressing left on the first boat wraps round to the last one, index 2.
		area.LeftBoatArrowPressed();
		Assert.Equal(2, Showroom.Shown(area));
		Assert.Equal("JetSki", area.boatPanel.BoatNameText.text);
		// JetSki is not owned, so the choice saved earlier stays.
		area.boatPanel.SelectBoat();
		Assert.Equal("SlimeBoat", PlayerPrefs.GetString("CurrentBoatSelection"));

		area.RightBoatArrowPressed();
		Assert.Equal(0, Showroom.Shown(area));
		Assert.Single(area.boats, b => b.activeSelf);
		Assert.Equal("YellowTube", area.boatPanel.BoatNameText.text);
		NoScriptErrors();
	}

	[Fact]
	public void DraggingTurnsTheBoats()
	{
		AreaManager area = Showroom.Build();
		Transform container = area.boatsContainer.transform;
		Transform boat = area.boats[0].transform;
		boat.gameObject.AddComponent<RotateController01>();
		Vector3 centre = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

		// Pressed right of the boats, then dragged round to above them: a quarter turn.
		Input.mousePosition = centre + new Vector3(200f, 0f, 0f);
		Input.SetMouseButton(0, true);
		EngineLoop.RunFrame(Frame);
		Input.mousePosition = centre + new Vector3(0f, 200f, 0f);
		EngineLoop.RunFrame(Frame);
		// The container's yaw is expected to follow the angle swept round the screen centre. Going
		// from +x to +y sweeps 90 degrees.
		Assert.Equal(90f, container.eulerAngles.y, 2);

		// The boat itself turns by the pixels dragged sideways.
		float yaw = boat.localEulerAngles.y;
		Input.mousePosition += new Vector3(12f, 0f, 0f);
		EngineLoop.RunFrame(Frame);
		Assert.Equal(yaw + 12f, boat.localEulerAngles.y, 2);
		Input.SetMouseButton(0, false);
		EngineLoop.RunFrame(Frame);
		// After release the boat keeps its last angle.
		Assert.Equal(yaw + 12f, boat.localEulerAngles.y, 2);
		NoScriptErrors();
	}
}
