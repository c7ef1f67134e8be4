using UnityEngine;
using UnityEngine.UI;

public class ButtonCLick : MonoBehaviour {

    public AudioClip click;

	void Start () {
        DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
	
	}

    /// <summary>
    /// The object survives scene loads, so each new scene's buttons get an AudioSource and a click
    /// listener.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        Button[] buttons = FindObjectsOfType<Button>(); 
        foreach(Button b in buttons)
        {
            b.gameObject.AddComponent<AudioSource>();
            AudioSource auz = b.GetComponent<AudioSource>();

            b.onClick.AddListener(delegate () { auz.PlayOneShot(click, 1);});
        }
      
    }
}
