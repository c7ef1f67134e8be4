// Stand-in for the Unity engine's audio (UnityEngine): AudioClip, AudioSource and AudioListener as readable state, no sound output.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip() { }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float pitch = 1f, time;
		// Host-facing: the last clip given to PlayOneShot.
		public AudioClip lastOneShot;
		bool playing;

		public bool isPlaying => playing;

		public void Play()
		{
			if (clip == null) return;
			time = 0f;
			playing = true;
		}

		public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
		public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;

		public void Stop() { playing = false; time = 0f; }

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { Stop(); }

		// Sound runs in real time at |pitch| speed; a non-looping clip ends after its length.
		void Update()
		{
			if (!isPlaying || AudioListener.pause) return;
			if (clip == null) { Stop(); return; }
			time += Time.unscaledDeltaTime * Mathf.Abs(pitch);
			if (time < clip.length - 1e-5f) return;
			if (loop) time = clip.length > 0f ? time % clip.length : 0f;
			else Stop();
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
		static AudioListener() { EngineLoop.Resetting += () => { volume = 1f; pause = false; }; }
	}
}
