/*
 * Holds the inspector-set anchors of one endless segment: its start and end tracks, next-segment
 * and player spawn points, and its item groups, each tagged Easy, Normal or Hard.
 */
using UnityEngine;
using ZenFulcrum.Track;

public class EndlessSegment : MonoBehaviour
{
    public Track TrackStart;
    public Track TrackEnd;
    public TrackItems[] TrackItemsGroups;
    public Transform NextSpawnPosition;
    public Transform PlayerSpawnPosition;

    [System.Serializable]
    public class TrackItems
    {
        public TrackItemDifficulty Difficulty;
        public GameObject GameObject;
        public Coin[] Coins;
    }

    public enum TrackItemDifficulty
    {
        Easy,
        Normal,
        Hard
    }
}
