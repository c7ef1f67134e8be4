/*
 * Empty marker component with no behaviour of its own.
 */
using UnityEngine;

namespace IxdaRen.DynamicWaterSystem {
    public class MarkObstructionAsTerrain : MonoBehaviour {
    }
}
