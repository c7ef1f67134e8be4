/*
 * Spawns the player prefab at a spawn point under a parent and, if an AI prefab is set, an AI
 * beside it; each gets the same starting track on its TrackCartWaterSlide.
 */
using UnityEngine;
using ZenFulcrum.Track;

public class PlayerSpawner : MonoBehaviour
{
    [SerializeField]
    private GameObject PlayerPrefab;
    [SerializeField]
    private GameObject AIPrefab;
    [SerializeField]
    private Transform SpawnPosition;
    [SerializeField]
    private Transform SpawnParent;

    [SerializeField]
    private Track TrackStart;

    private const float AI_OFFSET = 4f;

    private void Awake()
    {
        GameObject spawnedPlayer = Instantiate(PlayerPrefab, SpawnParent);
        spawnedPlayer.transform.SetPositionAndRotation(SpawnPosition.position, SpawnPosition.rotation);
        spawnedPlayer.GetComponent<TrackCartWaterSlide>().CurrentTrack = TrackStart;

        if (AIPrefab != null)
        {
            GameObject spawnedAI = Instantiate(AIPrefab, SpawnParent);
            // The AI is placed 4 units along TrackStart's local forward axis from the spawn point,
            // so a track facing world +X puts it at spawn + (4,0,0).
            spawnedAI.transform.SetPositionAndRotation(SpawnPosition.position + TrackStart.transform.TransformDirection(new Vector3(0f, 0f, AI_OFFSET)), SpawnPosition.rotation);
            spawnedAI.GetComponent<TrackCartWaterSlide>().CurrentTrack = TrackStart;
        }
    }
}
