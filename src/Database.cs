/*
 * Fixed tables of race stages and boats, reached through one shared Database instance: GetStage
 * returns a stage by index, GetBoat looks up a boat by name with the yellow tube as fallback.
 */
using UnityEngine;

public class BoatDataObject
{
	public string BoatName;
	public float Handling;
	public float MinSpeed;
	public float MaxSpeed;
	// Kept share of the speed after an obstacle hit.
	public float Durability;

	public BoatDataObject(string boatName, float handling, float minSpeed, float maxSpeed, float durability)
	{
		BoatName = boatName;
		Handling = handling;
		MinSpeed = minSpeed;
		MaxSpeed = maxSpeed;
		Durability = durability;
	}
}

public class StageDataObject
{
	public int totalCoins;
	public int cashReward;
	// A win faster than this, in seconds, earns a star.
	public float starTime;
	public float AISpeed;
	public string AIBoat;

	public StageDataObject(int totalCoins, int cashReward, float starTime, float AISpeed, string AIBoat)
	{
		this.totalCoins = totalCoins;
		this.cashReward = cashReward;
		this.starTime = starTime;
		this.AISpeed = AISpeed;
		this.AIBoat = AIBoat;
	}
}

/// <summary>
/// The race stages and the boats' ride data.
/// </summary>
public class Database
{
	/// <summary>
	/// Created once at class load; the tables are never changed after that.
	/// </summary>
	public static readonly Database Instance = new Database();

	/// <summary>
	/// Ten stages, index 0 to 9; each one names the boat its AI rides, looked up through GetBoat.
	/// </summary>
	readonly StageDataObject[] stages =
	{
		new StageDataObject(20, 50, 40f, 14f, "YellowTube"),
		new StageDataObject(25, 60, 42f, 15f, "RedTube"),
		new StageDataObject(25, 70, 44f, 16f, "BlueTube2"),
		new StageDataObject(30, 80, 46f, 17f, "RedTube2"),
		new StageDataObject(30, 90, 48f, 18f, "YellowTube2"),
		new StageDataObject(35, 100, 50f, 19f, "SlimeBoat"),
		new StageDataObject(35, 110, 52f, 20f, "Kayak"),
		new StageDataObject(40, 120, 54f, 21f, "SurfBoard"),
		new StageDataObject(40, 130, 56f, 22f, "JetSki"),
		new StageDataObject(45, 150, 58f, 23f, "JetSki"),
	};

	/// <summary>
	/// Nine boats; handling, speeds and durability all rise from the first to the last.
	/// </summary>
	readonly BoatDataObject[] boats =
	{
		new BoatDataObject("YellowTube", 2f, 8.5f, 24f, 0.6f),
		new BoatDataObject("RedTube", 2.2f, 8.5f, 25f, 0.6f),
		new BoatDataObject("RedTube2", 2.4f, 9f, 26f, 0.65f),
		new BoatDataObject("BlueTube2", 2.6f, 9f, 26f, 0.7f),
		new BoatDataObject("YellowTube2", 2.8f, 9.5f, 27f, 0.7f),
		new BoatDataObject("SlimeBoat", 3f, 10f, 28f, 0.75f),
		new BoatDataObject("Kayak", 3.4f, 10f, 28f, 0.75f),
		new BoatDataObject("SurfBoard", 3.6f, 10.5f, 29f, 0.8f),
		new BoatDataObject("JetSki", 4f, 11f, 30f, 0.8f),
	};

	/// <summary>
	/// No range check: an index outside 0 to 9 throws IndexOutOfRangeException.
	/// </summary>
	public StageDataObject GetStage(int index)
	{
		return stages[index];
	}

	/// <summary>
	/// An empty or unknown id rides the yellow tube.
	/// </summary>
	public BoatDataObject GetBoat(string id)
	{
		// Names are compared exactly and case-sensitively, and the first match wins.
		foreach (BoatDataObject boat in boats)
		{
			if (boat.BoatName == id)
				return boat;
		}
		// The fallback is the first entry, so the yellow tube must stay first.
		return boats[0];
	}
}
