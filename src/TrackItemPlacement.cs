/*
 * Holds Inspector settings for placing coins and obstacles along a ZenFulcrum track: the two
 * prefabs, the obstacle count, the first track piece, and coin groups (10 groups of 10 by
 * default). It has no logic of its own; its fields are protected, so subclasses can read them.
 */
using ZenFulcrum.Track;
using UnityEngine;

public class TrackItemPlacement : MonoBehaviour {
    [SerializeField]
    protected GameObject _CoinPrefab;
    [SerializeField]
    protected GameObject _ObstaclePrefab;
    [SerializeField]
    protected int _NumberOfObstacles;

    [SerializeField]
    protected Track _TrackStart;
    [SerializeField]
    protected int _NumberOfCoinGroups = 10;
    [SerializeField]
    protected int _CoinGroupSize = 10;
}
