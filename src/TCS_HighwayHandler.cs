/*
 * Holds highway settings for the scene: a layer mask for traffic cars and a set of near-miss audio
 * clips. Instance finds the component on first use and caches it.
 */
using UnityEngine;

public class TCS_HighwayHandler : MonoBehaviour
{
    private static TCS_HighwayHandler _Instance;
    public static TCS_HighwayHandler Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<TCS_HighwayHandler>();
            }
            return _Instance;
        }
    }

    public LayerMask trafficCarsLayer;
    AudioSource nearMissAudio;
    public AudioClip[] nearMissClips;

}
