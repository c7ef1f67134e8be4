/*
 * Handles water entry. A "Player" collider gets "water" set on and "Crouch" set off in its
 * Animator. A "SwimRing" collider moves the assigned Player to the ring's position and calls
 * PlayerManager.Return_Tube.
 */
using UnityEngine;

public class WaterHandler : MonoBehaviour {
	[SerializeField]
	private GameObject Player;


	void OnTriggerEnter(Collider col)
	{

		if (col.tag == "Player")
		{
			col.gameObject.GetComponent<Animator>().SetBool("water", true);
			col.gameObject.GetComponent<Animator>().SetBool("Crouch", false);
		}
        else if(col.tag == "SwimRing"){
            Player.transform.position = col.transform.position;
			Player.GetComponent<PlayerManager>().Return_Tube();
        }
	}

}
