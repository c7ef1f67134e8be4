/*
 * Holds a boat's ID and ratings; GetStatistics returns them as floats in the order speed,
 * durability, handling.
 */
using UnityEngine;

public class Boat : MonoBehaviour {

	[SerializeField]
	private int speed;
	[SerializeField]
	private int durability;
	[SerializeField]
	private int handling;

	[SerializeField]
	private string boatID;
	public string BoatID{
		get{ return boatID;}
	}

	public float[] GetStatistics(){
		return new float[] {speed, durability, handling};
	}
}
