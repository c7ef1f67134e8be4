/*
 * Runs endless mode. It pools track segments, chains a few end to end and puts the player cart on
 * the first, then recycles segments as the cart finishes each one. Once the slide starts, a
 * countdown drains every frame, grows on coin pickups and shrinks on obstacle hits, and
 * EventManager broadcasts its fraction and whole seconds. Speed events add to a static distance,
 * which also raises the item difficulty of segments spawned later. OnLoadingComplete and
 * OnStartSlide reset this state for each new run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EndlessManager : MonoBehaviour
{
    [SerializeField] private GameObject[] trackPrefabs;
    [SerializeField] private GameObject playerPrefab;
    [SerializeField] private Transform startLocation;
    private const int ACTIVE_TRACK_SEGMENTS = 4;
    private const int ACTIVE_SPAWN_DISTANCE = 1;
    private int currentTrack = 0;
    private static float totalDistance = 0;
    public static float TotalDistance { get { return totalDistance; } }
    private List<EndlessSegment> segmentPool = new List<EndlessSegment>();
    private List<EndlessSegment> activeSegments = new List<EndlessSegment>();

    private const float INITIAL_TIME = 35f;
    private const float MAX_TIME = 35f;
    private bool started;
    private float remainingTime = INITIAL_TIME;

    private EndlessSegment.TrackItemDifficulty currentDifficulty;
    private float distanceMultiplier = 0.0125f;
    private const float NORMAL_DISTANCE = 1f;
    private const float HARD_DISTANCE = 1f;
    private const float COIN_TIME = 0.8f;
    private const float OBSTACLE_TIME = 10f;

    private const int MAX_TRACKS = 7;
    public static bool IsEndless = false;
    private bool gameOver;

    void Awake()
    {
        IsEndless = true;
        EventManager.OnEndlessTrackEnd += EventManager_OnEndlessTrackEnd;
        EventManager.OnUpdateSpeed += EventManager_OnUpdateSpeed;
        EventManager.OnStartSlide += EventManager_OnStartSlide;
        EventManager.OnRequestEndlessTime += EventManager_OnRequestEndlessTime;
        EventManager.OnCoinCollected += EventManager_OnCoinCollected;
        EventManager.OnObstacleCollision += EventManager_OnObstacleCollision;
        EventManager.OnEndlessContinue += EventManager_OnEndlessContinue;
        EventManager.OnLoadingComplete += EventManager_OnLoadingComplete;

        totalDistance = 0f;
        currentDifficulty = EndlessSegment.TrackItemDifficulty.Easy;

        // Only the first MAX_TRACKS entries are instantiated, so trackPrefabs must hold at least
        // seven prefabs or this loop indexes past the end.
        trackPrefabs.Shuffle();
        segmentPool.Clear();
        for (int i = 0; i < MAX_TRACKS; i++)
        {
            var track = Instantiate(trackPrefabs[i]).GetComponent<EndlessSegment>();
            segmentPool.Add(track);
        }

        for (int i = segmentPool.Count - 1; i >= 0; i--)
        {
            segmentPool[i].transform.position = new Vector3(0, -1000f, 0);
        }

        for (int i = 0; i < ACTIVE_TRACK_SEGMENTS; i++)
        {
            SpawnSegment();
        }

        // Starts at 1 so that, against the threshold of 3 in EventManager_OnEndlessTrackEnd, the
        // first track-end event only advances the count and the second begins recycling.
        currentTrack = 1;

        // The player is placed on the first segment's spawn point and given its start track, then
        // detached so it doesn't follow that segment when it is parked below the play area later.
        GameObject player = GameObject.Instantiate(playerPrefab, activeSegments[0].transform);
        player.transform.SetPositionAndRotation(activeSegments[0].PlayerSpawnPosition.position, activeSegments[0].PlayerSpawnPosition.rotation);
        player.GetComponent<ZenFulcrum.Track.TrackCartWaterSlide>().CurrentTrack = activeSegments[0].TrackStart;
        player.transform.SetParent(null);
    }

    void OnDestroy()
    {
        IsEndless = false;
        EventManager.OnEndlessTrackEnd -= EventManager_OnEndlessTrackEnd;
        EventManager.OnUpdateSpeed -= EventManager_OnUpdateSpeed;
        EventManager.OnStartSlide -= EventManager_OnStartSlide;
        EventManager.OnRequestEndlessTime -= EventManager_OnRequestEndlessTime;
        EventManager.OnCoinCollected -= EventManager_OnCoinCollected;
        EventManager.OnObstacleCollision -= EventManager_OnObstacleCollision;
        EventManager.OnEndlessContinue -= EventManager_OnEndlessContinue;
        EventManager.OnLoadingComplete -= EventManager_OnLoadingComplete;
    }

    void Update()
    {
        if (!started)
        {
            return;
        }

        remainingTime -= Time.deltaTime;
        UpdateTime();
    }

    void UpdateTime()
    {
        // With 12.3 s left this sends 12.3 / 35 ≈ 0.351 and 13, because seconds are rounded up.
        EventManager.UpdateEndlessTime(remainingTime / INITIAL_TIME, Mathf.CeilToInt(remainingTime));
        if (remainingTime <= 0)
        {
            gameOver = true;
            EventManager.EndlessTimeUp();
        }
    }

    private void EventManager_OnRequestEndlessTime(Action<float, int> callback)
    {
        callback.Invoke(remainingTime / INITIAL_TIME, Mathf.CeilToInt(remainingTime));
    }

    void SpawnSegment()
    {
        // A random pooled segment moves to the end of the active list, so a segment in use can't
        // be drawn again until DespawnSegment returns it.
        int random = UnityEngine.Random.Range(0, segmentPool.Count);
        EndlessSegment segment = segmentPool[random];
        segmentPool.RemoveAt(random);
        activeSegments.Add(segment);

        int segmentIndex = activeSegments.Count - 1;

        Transform spawnPos = segmentIndex == 0 ? startLocation : activeSegments[segmentIndex - 1].NextSpawnPosition;
        // Rotates the root so TrackStart's world rotation matches the spawn point. This must come
        // before the position step, which reads TrackStart's position after rotation and shifts
        // the root so TrackStart lands on the spawn point.
        segment.transform.rotation = spawnPos.rotation * Quaternion.Inverse(segment.TrackStart.transform.rotation * Quaternion.Inverse(segment.transform.rotation));
        segment.transform.position = spawnPos.position - (segment.TrackStart.transform.position - segment.transform.position);

        if (segmentIndex != 0)
        {
            activeSegments[segmentIndex - 1].TrackEnd.NextTrack = activeSegments[segmentIndex].TrackStart;
        }

        for (int i = 0; i < segment.TrackItemsGroups.Length; i++)
        {
            segment.TrackItemsGroups[i].GameObject.SetActive(false);
        }
        // The integer Random.Range excludes its upper bound, so any difficulty up to the current
        // one can be drawn; with Normal (1) the result is Easy or Normal.
        EndlessSegment.TrackItemDifficulty spawnDifficulty = (EndlessSegment.TrackItemDifficulty)UnityEngine.Random.Range(0, (int)currentDifficulty + 1);
        SpawnTrackItems(segment, spawnDifficulty);
    }

    void SpawnTrackItems(EndlessSegment segment, EndlessSegment.TrackItemDifficulty difficulty)
    {
        EndlessSegment.TrackItems spawnItems = null;
        for (int i = 0; i < segment.TrackItemsGroups.Length; i++)
        {
            if (segment.TrackItemsGroups[i].Difficulty == difficulty)
            {
                spawnItems = segment.TrackItemsGroups[i];
            }
        }

        // A missing difficulty falls back one level at a time, Hard to Normal to Easy; with no
        // Easy group the segment stays empty.
        if (spawnItems == null)
        {
            // Try to spawn next lower difficulty
            if (difficulty == EndlessSegment.TrackItemDifficulty.Easy)
            {
                return;
            }
            SpawnTrackItems(segment, difficulty - 1);
            return;
        }

        // Spawn coins
        for (int i = 0; i < spawnItems.Coins.Length; i++)
        {
            spawnItems.Coins[i].gameObject.SetActive(true);
        }

        spawnItems.GameObject.SetActive(true);
    }

    void DespawnSegment()
    {
        EndlessSegment segment = activeSegments[0];
        activeSegments.RemoveAt(0);
        segmentPool.Add(segment);
        segment.transform.position = new Vector3(0, -1000f, 0);
    }

    void EventManager_OnEndlessTrackEnd()
    {
        currentTrack++;

        // The threshold is 4 − 1 = 3, so from the second track-end event on, each event adds a
        // segment ahead and drops the oldest, keeping four active. Spawning first links to the
        // current last segment and picks from the three pooled ones, so the segment dropped in the
        // same step can't be picked.
        if (currentTrack >= ACTIVE_TRACK_SEGMENTS - ACTIVE_SPAWN_DISTANCE)
        {
            SpawnSegment();
            DespawnSegment();
        }
    }

    private void EventManager_OnUpdateSpeed(float speed)
    {
        if (gameOver)
        {
            return;
        }
        if (!started)
        {
            return;
        }
        // A speed of 20 adds 20 × 0.0125 = 0.25 m, and the text shows the distance truncated to
        // whole metres.
        totalDistance += speed * distanceMultiplier;
        EventManager.UpdateDistanceText(((int)totalDistance).ToString() + "m");
        // Difficulty rises at most one level per event, and both thresholds are 1 m: the first
        // event at or past 1 m gives Normal and the next one gives Hard.
        switch (currentDifficulty)
        {
            case EndlessSegment.TrackItemDifficulty.Easy:
                if (totalDistance >= NORMAL_DISTANCE)
                {
                    currentDifficulty = EndlessSegment.TrackItemDifficulty.Normal;
                }
                break;
            case EndlessSegment.TrackItemDifficulty.Normal:
                if (totalDistance >= HARD_DISTANCE)
                {
                    currentDifficulty = EndlessSegment.TrackItemDifficulty.Hard;
                }
                break;
            default:
                break;
        }
    }

    private void EventManager_OnStartSlide()
    {
        remainingTime = INITIAL_TIME;
        started = true;
        gameOver = false;
        if (PlayerPrefs.GetInt("EndlessTutorialComplete", 0) == 0)
        {
            EventManager.ShowEndlessTutorial();
        }
    }

    private void EventManager_OnObstacleCollision()
    {
        if (gameOver)
        {
            return;
        }
        if (!started)
        {
            return;
        }
        // A hit removes 10 s with no lower clamp, so with less than 10 s left the time drops below
        // zero and UpdateTime ends the run at once.
        remainingTime -= OBSTACLE_TIME;
        UpdateTime();
    }

    private void EventManager_OnCoinCollected()
    {
        if (gameOver)
        {
            return;
        }
        if (!started)
        {
            return;
        }
        // A coin adds 0.8 s, capped at MAX_TIME, so 34.5 s becomes 35 s, not 35.3 s.
        remainingTime += COIN_TIME;
        remainingTime = Mathf.Clamp(remainingTime, 0, MAX_TIME);
        UpdateTime();
    }

    private void EventManager_OnEndlessContinue()
    {
        remainingTime = INITIAL_TIME;
        gameOver = false;
    }

    private void EventManager_OnLoadingComplete()
    {
        // Resets the run but leaves started false, so time and distance stay frozen until
        // EventManager_OnStartSlide.
        started = false;
        gameOver = false;

        IsEndless = true;
        totalDistance = 0f;
        EventManager.UpdateDistanceText(0 + "m");
        currentDifficulty = EndlessSegment.TrackItemDifficulty.Easy;
        remainingTime = INITIAL_TIME;
        EventManager.TurnOffEnvironment();
        EventManager.UpdateEndlessTime(remainingTime / INITIAL_TIME, Mathf.CeilToInt(remainingTime));

        EventManager.UpdateEndlessTimeInstant();
    }
}
