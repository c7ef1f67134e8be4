/*
 * Plays a hit sound and particle effect when a collider tagged HitObject enters this trigger, then
 * deactivates the object that entered.
 */
using UnityEngine;

public class HitEffect : MonoBehaviour
{
    public AudioClip hitsound;
    AudioSource audioSource;
    public ParticleSystem particle;
    GameObject hitobject;
    // Use this for initialization
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        hitobject = GameObject.FindGameObjectWithTag("HitObject");
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "HitObject")
        {
            audioSource.PlayOneShot(hitsound);
            particle.Play();
            other.gameObject.SetActive(false);
        }
    }
}
