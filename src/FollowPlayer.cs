using UnityEngine;

/// <summary>
/// Keeps the race camera behind the rider set by SetPlayer, looking at it.
/// </summary>
public class FollowPlayer : MonoBehaviour
{
	static Transform player;
	public Vector3 offset = new Vector3(0f, 3f, -6f);

	public static void SetPlayer(Transform rider)
	{
		player = rider;
	}

	void LateUpdate()
	{
		if (player == null)
			return;
		transform.position = player.TransformPoint(offset);
		transform.LookAt(player);
	}
}
