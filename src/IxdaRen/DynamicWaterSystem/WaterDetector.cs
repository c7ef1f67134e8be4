/*
 * Tracks which DynamicWater trigger volume this object is inside and answers water-level queries
 * through it, returning negative infinity when no volume is tracked. Entering a collider tagged
 * DynamicWater records its DynamicWater component, and leaving clears it only if the exited
 * collider is the recorded volume's own collider. When this object is tagged SwimRing, entering
 * water also moves the player to the ring, resets its rotation, and parents the main camera to the
 * player at the pose of the player's first child.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
    [RequireComponent(typeof(Collider))]
    public class WaterDetector : MonoBehaviour, IDynamicWaterFieldState {
        private IDynamicWaterFluidVolume _water;
        private void OnTriggerEnter(Collider otherCollider) {
            if (otherCollider.CompareTag("DynamicWater")) {
                this._water = otherCollider.gameObject.GetComponent<DynamicWater>();

                if (this.tag == "SwimRing") {
                    GameObject player = GameObject.FindGameObjectWithTag("Player");

                    player.transform.position = this.transform.position;
                    player.transform.rotation = Quaternion.identity;

                    Camera.main.transform.SetParent(player.transform);

                    Camera.main.transform.position = player.transform.GetChild(0).position;
                    Camera.main.transform.rotation = player.transform.GetChild(0).rotation;
                }
            }
        }

        private void OnTriggerExit(Collider otherCollider) {
            // Checking against the recorded collider stops the exit of an overlapping second
            // volume from clearing the current one.
            if (this._water != null && otherCollider.CompareTag("DynamicWater") &&
                otherCollider == this._water.Collider) {
                this._water = null;
            }
        }

        public IDynamicWaterFluidVolume Water {
            get {
                return this._water;
            }
        }

        public float GetWaterLevel(Vector3 position) {
            return this._water == null ? float.NegativeInfinity : this._water.GetWaterLevel(position);
        }

        public float GetWaterLevel(float x, float y, float z) {
            return this._water == null ? float.NegativeInfinity : this._water.GetWaterLevel(x, y, z);
        }

        public float GetWaterLevel(float x, float z) {
            return this._water == null ? float.NegativeInfinity : this._water.GetWaterLevel(x, z);
        }
    }
}
