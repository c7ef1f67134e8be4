/*
 * Scrolls this renderer's main texture vertically, adding scrollRate times frame time to the
 * offset each frame.
 */
using UnityEngine;

public class BlobScrollUVs : MonoBehaviour
{
    public float scrollRate = 5;
    private Material mat;
    private float currentScroll;

    private void Awake()
    {
        // Reading material, not sharedMaterial, gives this renderer its own copy to scroll.
        mat = this.GetComponent<MeshRenderer>().material;
    }

    private void Update()
    {
        currentScroll += scrollRate * Time.deltaTime;
        mat.SetTextureOffset("_MainTex", new Vector2(0, currentScroll));
    }
}
