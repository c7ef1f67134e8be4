/*
 * Drives an opponent rider with the base class's easing and spline mapping, but replaces button
 * input with a random steering target in -1..1, chosen again after a random 1 to 5 second wait.
 * IsPlayer is false, so it is never set as the followed player.
 */
using UnityEngine;

public class SlideControlsAI : SlideControls
{
    float lastInputUpdate;
    float nextUpdateTime;
    float updateRateMin = 1f;
    float updateRateMax = 5f;

    protected override bool IsPlayer
    {
        get { return false; }
    }

    #region Unity Events
    protected override void Awake()
    {
        base.Awake();
        lastInputUpdate = Time.time;
        // The first change comes 1 to 5 seconds after Awake; until then the target stays 0.
        nextUpdateTime = UnityEngine.Random.Range(updateRateMin, updateRateMax);
    }

    protected override void Update()
    {
        float deltaTime = Time.deltaTime;
        if (readInputs)
        {
            if (Time.time > lastInputUpdate + nextUpdateTime)
            {
                targetHorizontal = UnityEngine.Random.Range(-1f, 1f);
                lastInputUpdate = Time.time;
                nextUpdateTime = UnityEngine.Random.Range(updateRateMin, updateRateMax);
            }
        }
        else
        {
            targetHorizontal = 0f;
        }

        targetAngle = targetHorizontal * maxRotation;

        oldHorizontal = currentHorizontal;
        currentHorizontal = Mathf.Lerp(currentHorizontal, targetHorizontal, deltaTime * lerpSpeed);

        SplineController.Position = (currentHorizontal + 1f) * 0.5f;
    }
    #endregion


}
