/*
 * Shows the player's world and social leaderboard ranks when a results screen is enabled, and
 * posts the run's score. When the user is signed in, FetchScore loads the player's entries and
 * posts the new or locally stored score if it beats the server value. When not signed in,
 * StoreScore keeps the best local score so it can be posted after LogIn. publishType decides
 * whether the score is endless distance, where higher wins, or level time in milliseconds, where
 * lower wins.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class LeaderboardHighscore : MonoBehaviour {

    public AudioClip win;
    AudioSource audioSource;
    [System.Serializable]
    public class LeaderboardData
    {
        public LeaderboardType LeaderBoardType;
        public string LeaderBoardID;
    }
    public LeaderboardData[] LeaderboardIDs;
    public PublishType publishType;
    public GameObject NotLoggedInState;
    public GameObject LoggedInState;

    public Text WorldRank;
    public Text SocialRank;

    public enum LeaderboardType
    {
        Endless = 0,
        Level1 = 1,
        Level2 = 2,
        Level3 = 3,
        Level4 = 4,
        Level5 = 5,
        Level6 = 6,
        Level7 = 7,
        Level8 = 8,
        Level9 = 9,
        Level10 = 10,
    }

    public enum PublishType
    {
        Endless = 0,
        LevelTime = 1,
    }

    void OnEnable()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(win);
        print("sssss");
        bool authenticated = Social.localUser.authenticated;
        NotLoggedInState.SetActive(!authenticated);
        LoggedInState.SetActive(authenticated);

        WorldRank.text = "-";
        SocialRank.text = "-";

        if (authenticated)
        {
            FetchScore();
        }
        else
        {
            StoreScore();
        }
    }
    private void OnDisable()
    {
        WorldRank.text = "-";
        SocialRank.text = "-";
    }
    public void LogIn()
    {
        // Only a successful sign-in swaps the panels and loads scores; after a failure the
        // signed-out panel stays.
        Social.localUser.Authenticate(LoggedIn);
    }

    void LoggedIn(bool state)
    {
        if (state)
        {
            NotLoggedInState.SetActive(false);
            LoggedInState.SetActive(true);
            FetchScore();
        }
    }

    public void ShowLeaderboard()
    {
        Debug.Log("SHOW");
        Social.ShowLeaderboardUI();
    }

    void PostScore(long _score)
    {
        string id = GetLeaderboardID();
        // StoreScore writes only while the user is signed out, so a signed-in user's call here
        // changes nothing.
        StoreScore();
        if (string.IsNullOrEmpty(id))
        {
            Debug.LogError("Leaderboard ID is empty!");
        }
        Social.ReportScore(_score, id, success => Debug.Log("Post score success: " + success));
    }

    string GetLeaderboardID()
    {
        LeaderboardType leaderboardType = LeaderboardType.Endless;

        switch (publishType)
        {
            case PublishType.Endless:
                leaderboardType = LeaderboardType.Endless;
                break;
            case PublishType.LevelTime:
                // The enum name comes from the zero-based level index: currentLevel 0 gives
                // Level1. Enum.Parse throws for a name with no member, so only indexes 0 to 9 map.
                leaderboardType = (LeaderboardType)Enum.Parse(typeof(LeaderboardType), "Level" + (StageSelection.currentLevel + 1));
                break;
            default:
                break;
        }

        // The first entry with a matching type wins, and null comes back when none matches.
        for (int i = 0; i < LeaderboardIDs.Length; i++)
        {
            if (leaderboardType == LeaderboardIDs[i].LeaderBoardType)
            {
                return LeaderboardIDs[i].LeaderBoardID;
            }
        }
        Debug.LogError("Leaderboard ID not found");
        return null;
    }

    void StoreScore()
    {
        if (!Social.localUser.authenticated)
        {
            switch (publishType)
            {
                case PublishType.Endless:
                    // The distance is truncated to whole metres and kept only if it beats the
                    // stored best, so 123.7 m against a stored 100 stores 123.
                    PlayerPrefs.SetInt("EndlessDistance", Mathf.Max((int)EndlessManager.TotalDistance, PlayerPrefs.GetInt("EndlessDistance", 0)));
                    break;
                case PublishType.LevelTime:
                    // Times are stored in milliseconds, and only a lower time replaces the stored
                    // one. The float.MaxValue default lets the first finished time be kept, so
                    // 42.5 s is stored as 42500.
                    PlayerPrefs.SetFloat("LevelTime" + StageSelection.currentLevel, Mathf.Min(EventManager.RequestFinalTime() * 1000f, PlayerPrefs.GetFloat("LevelTime" + StageSelection.currentLevel, float.MaxValue)));
                    break;
                default:
                    break;
            }
        }
    }

    void FetchScore()
    {
        string id = GetLeaderboardID();
        float newScore = -1f;
        float storedScore = -1f;
        bool postNewScore = false;
        bool postsStoredScore = false;
        if (string.IsNullOrEmpty(id))
        {
            return;
        }
        // Load global scores

        PlayGamesPlatform.Instance.LoadScores(
            id,
            LeaderboardStart.PlayerCentered,
            100,
            LeaderboardCollection.Public,
            LeaderboardTimeSpan.AllTime,
            (data) =>
            {
                // A failed load carries no player score, so there is nothing to compare or post.
                if (!data.Valid)
                    return;
                // A rank of 0 shows a dash, as before any data arrives.
                WorldRank.text = data.PlayerScore.rank == 0 ? "-" : data.PlayerScore.rank.ToString();
                Debug.Log("Load global rank success");
                switch (publishType)
                {
                    case PublishType.Endless:
                        newScore = EndlessManager.TotalDistance;
                        storedScore = PlayerPrefs.GetInt("EndlessDistance", 0);
                        // For distance, higher wins. The stored best and the new distance are each
                        // posted if they beat the server value, so both can go up in one load.
                        postsStoredScore = storedScore > data.PlayerScore.value;
                        postNewScore = newScore > data.PlayerScore.value;
                        break;
                    case PublishType.LevelTime:
                        newScore = EventManager.RequestFinalTime() * 1000f;
                        storedScore = PlayerPrefs.GetFloat("LevelTime" + StageSelection.currentLevel, float.MaxValue);
                        // A stored time counts only if one exists, meaning it isn't
                        // float.MaxValue, and either the server has none or it beats the server
                        // time.
                        postsStoredScore = storedScore < float.MaxValue && (data.PlayerScore.value <= 0 || storedScore < data.PlayerScore.value);
                        // A server value of 0 or below is taken to mean no time posted yet, so any
                        // stored or new time goes up.
                        postNewScore = data.PlayerScore.value <= 0 || newScore < data.PlayerScore.value;
                        break;
                    default:
                        break;
                }
                Debug.Log("postsStoredScore: " + postsStoredScore + ", postNewScore: " + postNewScore + ", storedScore: " + storedScore + ", newScore: " + newScore + ", data.PlayerScore.value: " + data.PlayerScore.value);

                if (postsStoredScore)
                {
                    // The cast to long truncates, so a distance of 123.7 m is posted as 123.
                    PostScore((long)storedScore);
                }
                if (postNewScore)
                {
                    PostScore((long)newScore);
                }
            }
        );

        // Load social scores

        PlayGamesPlatform.Instance.LoadScores(
            id,
            LeaderboardStart.PlayerCentered,
            100,
            LeaderboardCollection.Social,
            LeaderboardTimeSpan.AllTime,
            (data) =>
            {
                if (!data.Valid)
                    return;
                // This request runs separately from the global one and only fills the social rank;
                // it never posts a score.
                SocialRank.text = data.PlayerScore.rank == 0 ? "-" : data.PlayerScore.rank.ToString();
                Debug.Log("Load social rank success");
            }
        );
    }
}
