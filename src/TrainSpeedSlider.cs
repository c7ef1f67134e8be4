/*
 * Controls a train view from the UI. The speed slider sets every AnimationState speed to twice its
 * value (0.5 on enable gives 1), the horn plays an AudioSource, and the camera slider tilts both
 * holders by 50*(1-v) degrees. changeCam switches between the two cameras.
 */
using UnityEngine;

public class TrainSpeedSlider : MonoBehaviour {
	public Animation _animation;
	public UnityEngine.UI.Slider _speedSlider;
	public UnityEngine.UI.Slider _camSlider;
	public AudioSource _horn;
	public GameObject camHolder;
	public GameObject camHolder2;
	public GameObject cam;
	public GameObject cam2;
	public GameObject glasses;

	private bool inTrain;

	void OnEnable() {
		_speedSlider.value = .5f;
		ChangeTrainSpeed ();
	}

	public void ChangeTrainSpeed () {
		foreach(AnimationState state in _animation) {
			state.speed = _speedSlider.value*2;
		}
	}

	public void SoundHorn() {
		_horn.Play ();
	}

	public void camSlider () {
		camHolder.transform.localRotation = Quaternion.Euler (0, 0, 50*(1 - _camSlider.value));
		camHolder2.transform.localRotation = Quaternion.Euler (0, 0, 50*(1 - _camSlider.value));
	}

	/// <summary>
	/// inTrain starts false, so the first call turns on cam2 and hides the glasses; each later call
	/// flips back and forth.
	/// </summary>
	public void changeCam() {
		if(inTrain) {
			cam.SetActive (true);
			cam2.SetActive (false);
			inTrain = false;
			glasses.SetActive (true);
		} else {
			cam.SetActive (false);
			cam2.SetActive (true);
			inTrain = true;
			glasses.SetActive (false);
		}
	}
}
