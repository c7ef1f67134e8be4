/*
 * Alternates a directional light between day and night by waiting waitTime seconds, then fading
 * its intensity a fixed step per frame to a limit, swapping the background texture and restarting
 * the wait.
 */
using UnityEngine;

public class DayNightHandler : MonoBehaviour {

    public Light directionalLight;
    private bool dayTime = true;

    private bool changetime = false;
    public float waitTime = 1f;
    private float timer;
    private bool timerActive = true;
    private bool cycleActive = true;

    public Material background;
    public Texture dayBG;
    public Texture nightBG;

	// Use this for initialization
	void Start () {
        timer = waitTime;	
	}
	
	// Update is called once per frame
	void Update () {
        // Counting pauses during a fade, since timerActive stays false until the fade ends.
        if(timerActive && cycleActive)
        {
            timer -= Time.deltaTime;
            if(timer <= 0)
            {
                changetime = true;
                timerActive = false;
                timer =waitTime;
		}
        }

        if(changetime)
        {
            if(dayTime)
            {
                // The step is per frame, so going from 0.25 to 1.3 takes 1.05 / 0.0005 = 2100
                // frames at any frame rate.
                directionalLight.intensity += .0005f;
                if(directionalLight.intensity  >=  1.3f)
                {
                    changetime = false;
                    timerActive = true;
                    dayTime = !dayTime;
                    background.mainTexture = dayBG; 
                }
            }
            else
            {
                directionalLight.intensity -= .0005f;
                if (directionalLight.intensity <= .25f)
                {
                    changetime = false;
                    timerActive = true;
                    dayTime = !dayTime;
                    background.mainTexture = nightBG;
                }
            }
        }
	}

    /// <summary>
    /// Stops only the countdown; a fade already under way still runs to its limit.
    /// </summary>
    public void TurnOffCycle()
    {
        cycleActive = false;
    }

    /// <summary>
    /// Sets light and texture at once but leaves dayTime and the timer unchanged, so the next fade
    /// keeps the direction dayTime already holds.
    /// </summary>
    public void SetDayTime()
    {
        directionalLight.intensity = 1.3f;
        background.mainTexture = dayBG;
    }

    public void SetNightTime()
    {
        directionalLight.intensity = .25f;
        background.mainTexture = nightBG;
    }
}
