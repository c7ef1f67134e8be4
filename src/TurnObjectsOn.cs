/*
 * Five seconds after Start, turns on every object in Objects. It then starts itself again, so
 * objects switched off in the meantime come back on every five seconds.
 */
using UnityEngine;
using System.Collections;

public class TurnObjectsOn : MonoBehaviour {

    public GameObject[] Objects;

    // Use this for initialization
    void Start () {
	StartCoroutine(TurnOn());
	}
	
	IEnumerator TurnOn () {
        yield return new WaitForSeconds(5);

		for(int i = 0; i < Objects.Length; i++){
			Objects[i].SetActive(true);
		}

		StartCoroutine(TurnOn());

        yield break;
	}
}
