using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the fly button again once the cool-down after a flight has run out.
/// </summary>
public class FlightHandler : MonoBehaviour
{
	public GameObject flyButton;
	public float coolDown = 60f;

	public void StartTimer()
	{
		StartCoroutine(CoolDown());
	}

	IEnumerator CoolDown()
	{
		yield return new WaitForSeconds(coolDown);
		flyButton.SetActive(true);
	}
}
