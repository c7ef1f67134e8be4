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
	/// Brightens b1 by 10 every 0.1 s of scaled time. Color components are normally 0 to 1, and the
	/// loop ends only when alpha equals exactly 255.
	/// </summary>
	IEnumerator Appear () {

        float temp = 0;

        while(b1.GetComponent<Image>().color.a != 255)
        {
            yield return new WaitForSeconds(0.1f);
            temp += 10;
            b1.GetComponent<Image>().color = new Color(temp, temp, temp, temp);
        }

        yield break;
	}

	void Update () {
	}
}
