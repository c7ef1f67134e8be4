/*
 * Animates lights from the game clock. While sirenOn is set, lightGroup1 flashes only in even
 * seconds and lightGroup2 only in odd seconds, both on a tick that runs 20 times per second. In
 * the same mode, headLights blink briefly every four seconds. flashLightsOn adds a separate strobe
 * on lightGroup1. Only intensities change: they lerp quickly toward 3 and slowly toward 0.
 */
using UnityEngine;

public class TCS_LightsSiren : MonoBehaviour {

    public bool sirenOn;
    public bool flashLightsOn;

    public Light[] lightGroup1;
    public Light[] lightGroup2;
    public Light[] headLights;

    void Start()
    {

    }

    void Update()
    {
        if (sirenOn)
        {
            // Mathf.Approximately on integers works as an equality test. At Time.time 2.15 the
            // second is 2, which is even, but the tick is 43 and 43 % 3 = 1, so group 1 dims.
            if (Mathf.Approximately((int)Time.time % 2, 0) && Mathf.Approximately((int)(Time.time * 20f) % 3, 0))
            {
                foreach (Light light in lightGroup1)
                {
                    // Rising uses a rate of 50 and falling a rate of 10, so lights snap on and
                    // fade out. At 60 fps the rise covers over 80% of the gap per frame.
                    light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime * 50f);
                }
            }
            else
            {
                foreach (Light light in lightGroup1)
                {
                    light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 10f);
                }
                // Group 2 reaches this test in odd seconds or on off-ticks of even seconds, so it
                // can brighten only in odd seconds.
                if (Mathf.Approximately((int)(Time.time * 20f) % 3, 0))
                {
                    foreach (Light light in lightGroup2)
                    {
                        light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime * 50f);
                    }
                }
                else
                {
                    foreach (Light light in lightGroup2)
                    {
                        light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 10f);
                    }
                }
            }

            // Tenths of a second modulo 40 is zero for one tenth of a second in every four, for
            // example from 8.0 to 8.1.
            if (Mathf.Approximately((int)(Time.time * 10f) % 40, 0))
            {
                foreach (Light light in headLights)
                {
                    light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime * 50f);
                }
            }
            else
            {
                foreach (Light light in headLights)
                {
                    light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 10f);
                }
            }

        }

        if (flashLightsOn)
        {
            // Flash mode brightens group 1 only on ticks that are multiples of 20, which is once
            // per second, and dims it on odd ticks. On other even ticks the intensity is left as
            // it is.
            if (Mathf.Approximately((int)(Time.time * 20f) % 2, 0))
            {
                if (Mathf.Approximately((int)(Time.time * 20f) % 20, 0))
                {
                    foreach (Light light in lightGroup1)
                    {
                        light.intensity = Mathf.Lerp(light.intensity, 3, Time.deltaTime * 50f);
                    }
                }
            }
            else
            {
                foreach (Light light in lightGroup1)
                {
                    light.intensity = Mathf.Lerp(light.intensity, 0, Time.deltaTime * 10f);
                }
            }
        }
    }

}
