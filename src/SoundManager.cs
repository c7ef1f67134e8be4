using UnityEngine;


/// <summary>
/// Scene-wide sound player. Awake publishes the last-woken instance through Instance and needs an
/// AudioSource on the same object.
/// </summary>
public class SoundManager : MonoBehaviour {
	public static SoundManager Instance;

	private AudioSource audio;

	public AudioClip ButtonClick;
	public AudioClip SlideSound;
	public AudioClip SwimingSound;
	public AudioClip ElevatorSound;
	public AudioClip SplashSound;
	public AudioClip TrainSound;
	public AudioClip CoinSound;
	public AudioClip ObstacleSound;
	public AudioClip people;

	void Awake() {
		Instance = this;
		audio = GetComponent<AudioSource>();
	}				

	public void ButtonClickSound() {
		audio.PlayOneShot(ButtonClick);
	}

	/// <summary>
	/// Sets loop to false after Play, so whatever loop state an earlier call left is cleared for
	/// the slide clip.
	/// </summary>
	public void PlaySlideSound () {
		audio.clip = SlideSound;
		audio.Play();
		audio.loop = false;
	}

	/// <summary>
	/// The splash plays as a one-shot over the swim clip, which then loops until Turn_Off or
	/// another call changes the clip.
	/// </summary>
	public void Play_Swim_Sound () {
		audio.Stop();
		audio.loop = false;
		audio.PlayOneShot(SplashSound);
		audio.clip = SwimingSound;
		audio.Play();
		audio.loop = true;
	}

	public void Turn_Off () {
		audio.Stop();
		audio.loop = false;
	}

	public void Play_Elevator_Sound () {
		
		audio.PlayOneShot(ElevatorSound);
	}

	/// <summary>
	/// Does nothing when no coin clip is assigned. The pitch change stays on the source, so later
	/// Play calls keep the random pitch of 0.9 to 1.1. A looping swim or train sound goes on.
	/// </summary>
	public void PlayCoinSound() {
		if (CoinSound == null) {
			return;
		}
		if (!audio.loop)
			audio.Stop();
		audio.pitch = Random.Range(0.9f, 1.1f);
		audio.PlayOneShot(CoinSound, 0.85f);
	}
		
	public void PlayObstacleSound() {
		if (!audio.loop)
			audio.Stop();
		audio.pitch = Random.Range(0.9f, 1.1f);
		audio.PlayOneShot(ObstacleSound);
	}

	/// <summary>
	/// Toggles the first child object, which carries the wind audio, rather than using the shared
	/// source.
	/// </summary>
	public void Play_Wind_Sound (bool isOn) {
		transform.GetChild(0).gameObject.SetActive(isOn);
	}

	public void Play_Train_Sound() {
		audio.Stop();
		audio.clip = TrainSound;
		audio.Play();
		audio.loop = true;
	}
}
