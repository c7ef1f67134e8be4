/*
 * Scrolls back to the top each time this is enabled, since a vertical normalized position of 1 is
 * the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class WhatsNew : MonoBehaviour {
    public ScrollRect scrollRect;

    void OnEnable() {
        scrollRect.verticalNormalizedPosition = 1;
    }
}
