/*
 * A single kept instance reuses a fixed array of particle systems in turn, moving the next one to
 * a given position and playing it.
 */
using UnityEngine;

public class QuickFXPool : MonoBehaviour
{
    public static QuickFXPool Instance;

    [SerializeField]
    private ParticleSystem[] FXPool;
    private int currentIndex;

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
            Destroy(gameObject);
    }

    public void PlayFX(Transform playPos)
    {
        ParticleSystem fx = FXPool[currentIndex];
        // With three entries the index cycles 0, 1, 2, 0.
        currentIndex = (currentIndex + 1) % FXPool.Length;
        fx.transform.position = playPos.position;
        fx.Play();
    }
}
