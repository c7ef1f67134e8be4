/*
 * While active, shows the time since StartTimer in the label every frame as mm:ss.mmm. StopTimer
 * fixes the elapsed time. GetTime answers EventManager.OnRequestFinalTime with that stopped time,
 * which stays 0 until the first stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
    public Text timerLabel;
    private float time;
    private float startTime;
    private float finalTime;
    private bool active;

    void Awake() {
        EventManager.OnRequestFinalTime += GetTime;
    }

    void OnDestroy() {
        EventManager.OnRequestFinalTime -= GetTime;
    }

    public void StartTimer() {
        startTime = Time.time;
        active = true;
    }

    public void StopTimer() {
        finalTime = Time.time - startTime;
        active = false;
    }

    void Update() {
        if (!active) {
            return;
        }

        time = Time.time - startTime;

        // For example, 75.25 s gives min 1, sec 15 and mil 250, shown as "01:15.250".
        int min = (int)(time / 60f);
        int sec = (int)(time % 60);
        int mil = (int)(time * 1000 % 1000);
        timerLabel.text = string.Format("{0:00}:{1:00}.{2:000}", min, sec, mil);
    }

    public float GetTime() {
        return finalTime;
    }

    public string GetTimeFormatted() {
        // Writes to the same field that Update uses; once stopped, Update no longer changes it.
        time = finalTime;

        int min = (int)(time / 60f);
        int sec = (int)(time % 60);
        int mil = (int)(time * 1000 % 1000);
        return string.Format("{0:00}:{1:00}.{2:000}", min, sec, mil);
    }
}
