/*
 * Invokes the UnityEvent set in the Inspector whenever any collider enters this trigger; there is
 * no check on tag or layer.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEnterEvent : MonoBehaviour {
    public UnityEvent OnTriggerEnterEvent;

    public void OnTriggerEnter(Collider other)
    {
        if (OnTriggerEnterEvent != null)
            OnTriggerEnterEvent.Invoke();
    }
}
