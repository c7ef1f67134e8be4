using UnityEngine;

/// <summary>
/// Background music of a race scene.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MusicPlayer : MonoBehaviour
{
	public void PlayMusic()
	{
		AudioSource source = GetComponent<AudioSource>();
		source.loop = true;
		source.Play();
	}
}
