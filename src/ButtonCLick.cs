/*
 * Survives scene changes and, after each level load, gives every Button found a new AudioSource
 * plus a click listener that plays the click clip at full volume through it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCLick : MonoBehaviour {

    public AudioClip click;

	void Start () {
        DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
	
	}

    void OnLevelWasLoaded(int level)
    {
        Button[] buttons = FindObjectsOfType<Button>(); 
        foreach(Button button in buttons)
        {
            button.gameObject.AddComponent<AudioSource>();
            AudioSource audioSource = button.GetComponent<AudioSource>();

            button.onClick.AddListener(delegate () { audioSource.PlayOneShot(click, 1);});
        }
      
    }
}
