using UnityEngine;

/// <summary>
/// The park elevator: its Animation holds the "Move_Up" and "Move_Down" clips.
/// </summary>
[RequireComponent(typeof(Animation))]
public class ElevatorSystem : MonoBehaviour
{
	public void Move_Up()
	{
		GetComponent<Animation>().Play("Move_Up");
	}

	public void Move_Down()
	{
		GetComponent<Animation>().Play("Move_Down");
	}
}
