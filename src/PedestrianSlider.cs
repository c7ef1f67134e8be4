/*
 * Drives a slide rider that follows a track cart, goes back to a spawn point and screams at random
 * intervals. Awake caches the Rigidbody, TrackCart and AudioSource, then calls Respawn and starts
 * the scream loop. Respawn, also run whenever any trigger is entered, moves the object to
 * SpawnPos, puts the cart back on TrackStart, stops its motion and picks a random vessel, rider
 * and material. The chosen rider's gender is stored in currentGender, and the scream loop reads it
 * to pick the clip set and volume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenFulcrum.Track;

public class PedestrianSlider : MonoBehaviour
{
    public enum Gender
    {
        Male,
        Female
    }

    #region Gender-related

    /// <summary>
    /// RandomBoatAndPedestrian sets this on every respawn, so each scream matches the rider who is
    /// active when it plays.
    /// </summary>
    [SerializeField] private Gender currentGender;
    [SerializeField] private float screamDelayMin = 10.0f;
    [SerializeField] private float screamDelayMax = 20.0f;
    [SerializeField] private float maleVolume = 1.0f;
    [SerializeField] private float femaleVolume = 0.8f;

    public SlidePedestrian[] RingPedestrians;
    public SlidePedestrian[] RaftPedestrians;

    [Serializable]
    public class SlidePedestrian
    {
        public GameObject PedestrianObject;
        public Gender Gender;
    }

    #endregion

    public GameObject RingObject;
    public GameObject RaftObject;

    public MeshRenderer RingRenderer;
    public MeshRenderer RaftRenderer;

    public Material[] RingMaterials;
    public Material[] RaftMaterials;

    [SerializeField] public AudioClip[] MaleScreams;
    [SerializeField] public AudioClip[] FemaleScreams;

    private AudioSource audioSource;

    public Track TrackStart;
    private TrackCart TrackCart;
    public Transform SpawnPos;

    private Rigidbody rb;

    private void Awake()
    {
        // These must be fetched before Respawn runs, because it uses rb and TrackCart.
        rb = GetComponent<Rigidbody>();
        TrackCart = GetComponent<TrackCart>();
        audioSource = GetComponent<AudioSource>();

        Respawn();
        StartCoroutine(PlayScreamSound());
    }

    IEnumerator PlayScreamSound()
    {
        // The float overload of Range includes both ends, so with the defaults the wait is 10 to
        // 20 seconds.
        yield return new WaitForSeconds(UnityEngine.Random.Range(screamDelayMin, screamDelayMax));

        var scream = currentGender == Gender.Female ? FemaleScreams[UnityEngine.Random.Range(0, FemaleScreams.Length)] : MaleScreams[UnityEngine.Random.Range(0, MaleScreams.Length)];

        audioSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
        audioSource.PlayOneShot(scream, currentGender == Gender.Female ? femaleVolume : maleVolume);

        // Starting a fresh coroutine before this one ends keeps the loop going without an outer
        // loop.
        StartCoroutine(PlayScreamSound());
    }

    public void Respawn()
    {
        transform.SetPositionAndRotation(SpawnPos.position, SpawnPos.rotation);
        TrackCart.CurrentTrack = TrackStart;
        RandomBoatAndPedestrian();
        // Velocities are cleared after the move so that motion left from the previous run does not
        // carry into the new one.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    public void OnTriggerEnter(Collider other)
    {
        Respawn();
    }

    private void RandomBoatAndPedestrian()
    {
        // The integer overload of Range excludes the upper bound, so this gives 0 (ring) or 1
        // (raft) with equal odds.
        int random = UnityEngine.Random.Range(0, 2);

        switch (random)
        {
            case 0:
                RingObject.SetActive(true);
                RaftObject.SetActive(false);

                // Each pedestrian and material array needs at least one entry, because indexing an
                // empty array at 0 throws.
                int ringPedInt = UnityEngine.Random.Range(0, RingPedestrians.Length);

                for (int p = 0; p < RingPedestrians.Length; p++)
                {
                    RingPedestrians[p].PedestrianObject.SetActive(p == ringPedInt);
                }

                currentGender = RingPedestrians[ringPedInt].Gender;
                RingRenderer.material = RingMaterials[UnityEngine.Random.Range(0, RingMaterials.Length)];
                break;

            case 1:
                RingObject.SetActive(false);
                RaftObject.SetActive(true);

                int raftPedInt = UnityEngine.Random.Range(0, RaftPedestrians.Length);

                for (int p = 0; p < RaftPedestrians.Length; p++)
                {
                    RaftPedestrians[p].PedestrianObject.SetActive(p == raftPedInt);
                }

                currentGender = RaftPedestrians[raftPedInt].Gender;
                RaftRenderer.material = RaftMaterials[UnityEngine.Random.Range(0, RaftMaterials.Length)];
                break;

        }
    }
}
