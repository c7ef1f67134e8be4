/*
 * Drifts a showroom's light colour toward random targets. Every three seconds ChangeColors picks
 * new RGB targets. Each frame Update moves the material colour a step toward them, feeds the
 * result to global illumination as emission, and tints the child lights.
 */
using UnityEngine;

public class TCS_LightsShowroom : MonoBehaviour {

    public Material illuminMaterial;
    public GameObject lightsMain;
    Light[] parentLights;

    float red, green, blue;

    void Start()
    {
        parentLights = lightsMain.GetComponentsInChildren<Light>();

        InvokeRepeating("ChangeColors", 3.0f, 3.0f);
    }

    void ChangeColors()
    {
        // Each channel is drawn on its own in the range 0 to 1; alpha is always set to 1.
        red = Random.Range(0.0f, 1.0f);
        green = Random.Range(0.0f, 1.0f);
        blue = Random.Range(0.0f, 1.0f);
    }

    void Update()
    {
        Color color = illuminMaterial.color;

        // Each frame closes deltaTime/3 of the remaining gap, which is about 1/180 at 60 fps.
        // After three seconds the colour has covered roughly 63% of the way.
        color = new Color(Mathf.Lerp(color.r, red, Time.deltaTime / 3f),
                                          Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime / 3f),
                                          Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime / 3f), 1.0f);

        illuminMaterial.color = color;

        // lightsMain must have a MeshRenderer for the emission update.
        DynamicGI.SetEmissive(lightsMain.GetComponent<MeshRenderer>(), color);

        if (parentLights.Length > 0)
        {
            foreach (Light light in parentLights)
            {
                // The lights lerp from the material colour just written, so each frame they sit
                // one step further toward the target than the material.
                light.color = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime / 3f), 1.0f);
            }
        }
    }



}
