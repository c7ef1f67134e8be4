/*
 * Passes UI press and release callbacks for the left and right controls to the matching
 * EventManager events. TutorialHandler listens to the LeftDown and RightDown ones.
 */
using UnityEngine;

public class UIInputEvents : MonoBehaviour {

    public void OnLeftDown() {
        EventManager.LeftDown();
    }

    public void OnLeftUp() {
        EventManager.LeftUp();
    }

    public void OnRightDown() {
        EventManager.RightDown();
    }

    public void OnRightUp() {
        EventManager.RightUp();
    }
}
