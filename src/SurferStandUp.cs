/*
 * Sets the Animator's "Stand" bool when EventManager raises OnStartSlide. It subscribes in Awake
 * and unsubscribes in OnDestroy, so a destroyed surfer receives no more calls.
 */
using UnityEngine;

public class SurferStandUp : MonoBehaviour {

    Animator animator;

	// Use this for initialization
	void Awake () {
        animator = GetComponent<Animator>();
        EventManager.OnStartSlide += EventManager_OnStartSlide;
	}

    private void OnDestroy() {
        EventManager.OnStartSlide -= EventManager_OnStartSlide;
    }

    private void EventManager_OnStartSlide() {
        animator.SetBool("Stand", true);
    }
}
