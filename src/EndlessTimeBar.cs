/*
 * Draws the endless timer as a gradient-coloured fill bar with a seconds label. The fill eases
 * toward the latest fraction from EventManager, while the first update and the instant event jump
 * straight to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessTimeBar : MonoBehaviour
{
    [SerializeField] private Gradient TimeGradient;
    [SerializeField] private Image timeBarFill;
    [SerializeField] private Text secondsText;

    private float targetFill = 0f;
    private float currentFill = 0f;
    private bool init = false;

    public float moveSpeed = 1f;

    void Awake()
    {
        EventManager.OnUpdateEndlessTime += EventManager_OnUpdateEndlessTime;
        EventManager.OnUpdateEndlessTimeInstant += EventManager_OnUpdateEndlessTimeInstant;
        // Pulls the current values at once through a callback instead of waiting for the next
        // broadcast.
        EventManager.RequestEndlessTime(EventManager_OnUpdateEndlessTime);
    }

    private void EventManager_OnUpdateEndlessTimeInstant()
    {
        currentFill = targetFill;
        timeBarFill.color = TimeGradient.Evaluate(currentFill);
        timeBarFill.fillAmount = currentFill;
    }

    void OnDestroy()
    {
        EventManager.OnUpdateEndlessTime -= EventManager_OnUpdateEndlessTime;
        EventManager.OnUpdateEndlessTimeInstant -= EventManager_OnUpdateEndlessTimeInstant;
    }

    private void EventManager_OnUpdateEndlessTime(float fillAmount, int seconds)
    {
        targetFill = Mathf.Clamp01(fillAmount);
        seconds = Mathf.Clamp(seconds, 0, int.MaxValue);
        secondsText.text = seconds.ToString() + "s";
        if (!init)
        {
            timeBarFill.color = TimeGradient.Evaluate(targetFill);
            timeBarFill.fillAmount = targetFill;
            currentFill = targetFill;
            init = true;
        }
    }

    void Update()
    {
        // The fill moves moveSpeed units per second, so with 1 a drop from 0.5 to 0.3 takes 0.2 s.
        currentFill = Mathf.MoveTowards(currentFill, targetFill, moveSpeed * Time.deltaTime);
        timeBarFill.color = TimeGradient.Evaluate(currentFill);
        timeBarFill.fillAmount = currentFill;
    }
}
