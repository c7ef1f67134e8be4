using UnityEngine;

// Keeps the highway's road pieces ahead of the car along this object's forward axis.
public class TCS_RoadPooling : MonoBehaviour
{
	private static TCS_RoadPooling _Instance;
	public static TCS_RoadPooling Instance
	{
		get
		{
			if (_Instance == null)
			{
				_Instance = FindObjectOfType<TCS_RoadPooling>();
			}
			return _Instance;
		}
	}

	public Transform reference;
	public Transform[] roads = new Transform[0];
	public float roadLength = 100f;

	void Update()
	{
		KeepAhead(transform, reference, roads, roadLength, null);
	}

	// A piece more than spacing behind the reference moves to spacing past the farthest piece, on a random
	// lane (sideways offset from the pool) when lanes are given, and is shown again.
	internal static void KeepAhead(Transform pool, Transform reference, Transform[] pieces, float spacing, float[] lanes)
	{
		if (reference == null || pieces.Length == 0)
			return;

		Vector3 dir = pool.forward;
		foreach (Transform piece in pieces)
		{
			if (Vector3.Dot(piece.position - reference.position, dir) >= -spacing)
				continue;

			Transform farthest = pieces[0];
			foreach (Transform other in pieces)
			{
				if (Vector3.Dot(other.position, dir) > Vector3.Dot(farthest.position, dir))
					farthest = other;
			}

			Vector3 position = farthest.position + dir * spacing;
			if (lanes != null && lanes.Length > 0)
			{
				float side = Vector3.Dot(position - pool.position, pool.right);
				position += pool.right * (lanes[Random.Range(0, lanes.Length)] - side);
			}
			piece.position = position;
			piece.gameObject.SetActive(true);
		}
	}
}
