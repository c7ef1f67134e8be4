// Stand-in for the Google Play Games plugin (GooglePlayGames): leaderboard pages read on a later frame from the Social stand-in's local score store.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using ServiceStandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart { TopScores = 1, PlayerCentered = 2 }
	public enum LeaderboardCollection { Public = 1, Social = 2 }
	public enum LeaderboardTimeSpan { Daily = 1, Weekly = 2, AllTime = 3 }

	public class LeaderboardScoreData
	{
		public string Id { get; internal set; }
		public bool Valid { get; internal set; }
		public IScore PlayerScore { get; internal set; }
		public IScore[] Scores { get; internal set; }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance
		{
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		// The local store keeps all-time bests only, so every time span reads them. A player with no
		// score gets rank 0 and value 0; signed out or offline, the page is not valid and has no player score.
		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
			LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			ServiceRunner.Later(() =>
			{
				bool valid = Social.localUser.authenticated && !LocalScoreStore.Offline;
				var ranked = valid ? LocalScoreStore.Ranked(leaderboardId, collection == LeaderboardCollection.Social) : new List<IScore>();
				int at = ranked.FindIndex(s => s.userID == LocalScoreStore.LocalUserId);
				int first = start == LeaderboardStart.PlayerCentered && at >= 0 ? Math.Max(0, at - rowCount / 2) : 0;
				callback(new LeaderboardScoreData
				{
					Id = leaderboardId,
					Valid = valid,
					PlayerScore = !valid ? null : at >= 0 ? ranked[at] : new StoredScore { leaderboardID = leaderboardId, userID = LocalScoreStore.LocalUserId },
					Scores = ranked.GetRange(first, Math.Min(rowCount, ranked.Count - first)).ToArray()
				});
			});
		}
	}
}
