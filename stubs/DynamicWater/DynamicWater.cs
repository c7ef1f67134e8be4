// Stand-in for the Dynamic Water System asset (IxdaRen.DynamicWaterSystem): a water body whose surface is at its transform's height.
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem
{
	public interface IDynamicWaterFluidVolume
	{
		Collider Collider { get; }
		float GetWaterLevel(Vector3 position);
		float GetWaterLevel(float x, float y, float z);
		float GetWaterLevel(float x, float z);
	}

	public interface IDynamicWaterFieldState
	{
		IDynamicWaterFluidVolume Water { get; }
		float GetWaterLevel(Vector3 position);
		float GetWaterLevel(float x, float y, float z);
		float GetWaterLevel(float x, float z);
	}

	public class DynamicWater : MonoBehaviour, IDynamicWaterFluidVolume
	{
		public Collider Collider { get { return GetComponent<Collider>(); } }

		public float GetWaterLevel(Vector3 position) { return transform.position.y; }
		public float GetWaterLevel(float x, float y, float z) { return transform.position.y; }
		public float GetWaterLevel(float x, float z) { return transform.position.y; }
	}
}
