/*
 * Spins its transform every frame by rotationSpeed degrees per second on each axis, in either
 * local or world Euler angles as chosen in the inspector.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 rotationSpeed;

    private Transform _transform;

    [SerializeField]
    private RotationType rotationType;

	private Vector3 rot;

    private void Awake()
    {
        _transform = transform;
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        switch (rotationType)
        {
            case RotationType.Local:
				rot = _transform.localEulerAngles;
				// Speed is scaled by frame time, so a rotationSpeed.y of 90 at 0.02 s per frame
				// adds 1.8 degrees each frame.
				_transform.localEulerAngles = new Vector3(rot.x + rotationSpeed.x * deltaTime, rot.y + rotationSpeed.y * deltaTime, rot.z + rotationSpeed.z * deltaTime);
				break;
            case RotationType.World:
				rot = _transform.eulerAngles;
				_transform.eulerAngles = new Vector3(rot.x + rotationSpeed.x * deltaTime, rot.y + rotationSpeed.y * deltaTime, rot.z + rotationSpeed.z * deltaTime);
				break;
        }
    }

    [System.Serializable]
    private enum RotationType
    {
        Local,
        World
    }
}
