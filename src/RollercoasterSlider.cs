/*
 * Drives a rollercoaster Animation from UI sliders. Speed is the slider value times two, set to
 * half again on every enable. A second slider yaws the camera holder. Once the animation stops
 * playing, Update shows a restart panel. A successful rewarded video hides the panel and replays
 * from the start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using WelbeVel;
using WelbeVel.Ads;

public class RollercoasterSlider : MonoBehaviour
{
    public Animation _animation;
    public Slider _speedSlider;
    public Slider _camSlider;
    public GameObject camHolder;
    public GameObject RestartPanel;
    void OnEnable()
    {
        _speedSlider.value = 0.5f;
        ChangeRollercoasterSpeed();
    }

    private void Start()
    {
        SetAnimationToStart();
    }

    public void ChangeRollercoasterSpeed()
    {
        foreach (AnimationState state in _animation)
        {
            // A slider value of 0.5 gives normal speed 1, and 1 gives double speed.
            state.speed = _speedSlider.value * 2;
        }
    }

    private bool playing = false;
    void Update()
    {
        // The flag stops the panel from showing before playback starts or after it has already
        // been shown.
        if (!playing)
            return;

        if (!_animation.isPlaying)
        {
            playing = false;
            RestartPanel.SetActive(true);
        }
    }

    public void camSlider()
    {
        Transform cam = camHolder.transform;
        // A slider value of 1 gives no yaw and 0 gives 50 degrees.
        cam.localRotation = Quaternion.Euler(0, 50 * (1 - _camSlider.value), 0);
    }


    public void RestartOnVideoReward()
    {
        VideoAdHandler.ShowRewardVideo(() => RewardSuccess());
    }

    private void RewardSuccess()
    {
        RestartPanel.SetActive(false);
        SetAnimationToStart();
    }

    public void SetAnimationToStart()
    {
        foreach (AnimationState state in _animation)
        {
            state.normalizedTime = 0;
            // The time is set after normalizedTime, so each state starts two seconds in.
            state.time = 2;
        }
        _animation.Play();
        playing = true;
    }
}
