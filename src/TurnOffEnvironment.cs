/*
 * Turns off the assigned Environment object when EventManager raises OnTurnOffEnvironment. It
 * subscribes in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;

public class TurnOffEnvironment : MonoBehaviour {

	public GameObject Environment;

    private void Awake() {
        EventManager.OnTurnOffEnvironment += EventManager_OnTurnOffEnvironment;
    }

    private void OnDestroy() {
        EventManager.OnTurnOffEnvironment -= EventManager_OnTurnOffEnvironment;
    }

    private void EventManager_OnTurnOffEnvironment() {
        Environment.SetActive(false);
    }
}
