using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TestScript : MonoBehaviour {

    public GameObject b1;
    public GameObject b2;
    public GameObject b3;
    public GameObject b4;
    public GameObject b5;

    // Use this for initialization
    void Start () {
        StartCoroutine(Appear());
	}
	
	/// <summary>
	/// Brightens b1 from 0 by 0.1 every 0.1 s of scaled time, until it is opaque white.
	/// </summary>
	IEnumerator Appear () {

        float brightness = 0;

        while(brightness < 1)
        {
            yield return new WaitForSeconds(0.1f);
            brightness += 0.1f;
            b1.GetComponent<Image>().color = new Color(brightness, brightness, brightness, brightness);
        }

        yield break;
	}

	void Update () {
	}
}
