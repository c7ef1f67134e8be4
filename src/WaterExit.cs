/*
 * When a collider tagged "Player" enters, sets its Animator's "water" bool to false; a player with
 * no Animator is skipped.
 */
using UnityEngine;

public class WaterExit : MonoBehaviour {
    void OnTriggerEnter(Collider col) {

        if (col.tag == "Player"){
            Animator animator = col.gameObject.GetComponent<Animator>();
            if (animator != null)
                animator.SetBool("water", false);
        }
    }

}
