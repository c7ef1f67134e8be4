using UnityEngine;

// Follows the player's car from behind, distance back and height up, facing it; with reverseCam it looks from the front while the car backs up.
public class TCS_VehicleCamera : MonoBehaviour
{
	public Transform playerCar;
	public float distance = 6f;
	public float height = 2f;
	public bool reverseCam = true;

	Rigidbody playerRigid;

	public void SetPlayerCar(GameObject player)
	{
		playerCar = player.transform;
		playerRigid = player.GetComponent<Rigidbody>();
	}

	void LateUpdate()
	{
		if (playerCar == null)
			return;

		float yaw = playerCar.eulerAngles.y;
		if (reverseCam && playerRigid != null && playerCar.InverseTransformDirection(playerRigid.velocity).z < -1f)
			yaw += 180f;

		transform.position = playerCar.position - Quaternion.Euler(0f, yaw, 0f) * Vector3.forward * distance + Vector3.up * height;
		transform.LookAt(playerCar);
	}
}
