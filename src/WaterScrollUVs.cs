/*
 * Scrolls the assigned material's main texture vertically in each LateUpdate.
 */
using UnityEngine;

public class WaterScrollUVs : MonoBehaviour
{
    public float scrollRate = 4;
    public Material mat;
    private float currentScroll;
    /// <summary>
    /// Static, so a single value scales the scroll speed of every instance at once.
    /// </summary>
    public static float SpeedMultiplier = 1;

    private void LateUpdate()
    {
        currentScroll += scrollRate * Time.deltaTime * WaterScrollUVs.SpeedMultiplier;
        mat.SetTextureOffset("_MainTex", new Vector2(0, currentScroll));
    }
}
