/*
 * Maps one slider to an AutoMoveAndRotate Z spin of value times 100 degrees per second, reset to
 * half on enable. A second slider rolls the camera holder.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class SwingRideSlider : MonoBehaviour
{
    public AutoMoveAndRotate rotateScript;
    public Slider _speedSlider;
    public Slider _camSlider;
    public GameObject camHolder;
    void OnEnable()
    {
        _speedSlider.value = 0.5f;
        ChangeSpeed();
    }
    public void ChangeSpeed()
    {
        rotateScript.rotateDegreesPerSecond.value = new Vector3(0, 0, _speedSlider.value *  100f);
        }

    public void camSlider()
    {
        Transform cam = camHolder.transform;
        // A value of 1 gives no roll and 0 gives 50 degrees.
        cam.localRotation = Quaternion.Euler(0, 0, 50 * (1 -_camSlider.value));
     }
}
