/*
 * Links two UI sliders to a rotating object and a camera holder. A speed value v sets a spin of
 * v*40 degrees per second about z, and a camera value v tilts the holder by 50*(1-v) degrees.
 * OnEnable resets the speed to 0.5, which is 20 degrees per second.
 */
using UnityEngine;

public class TeacupSlider : MonoBehaviour {
	public UnityStandardAssets.Utility.AutoMoveAndRotate rotateScript;
	public UnityEngine.UI.Slider _speedSlider;
	public UnityEngine.UI.Slider _camSlider;
	public GameObject camHolder;

	void OnEnable() {
		_speedSlider.value = .5f;
		ChangeTeacupSpeed ();
	}

	public void ChangeTeacupSpeed () {
		rotateScript.rotateDegreesPerSecond.value = new Vector3 (0, 0, _speedSlider.value*40);
	}

	public void camSlider () {
		camHolder.transform.localRotation = Quaternion.Euler (0, 0, 50*(1 - _camSlider.value));
	}
}
