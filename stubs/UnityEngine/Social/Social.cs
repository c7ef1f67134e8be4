// Stand-in for the engine's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): a local player who signs in on a later frame, and a local score store that the Play Games stand-in reads too.
using System;
using System.Collections.Generic;
using ServiceStandIns;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile { }

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IScore
	{
		string leaderboardID { get; }
		string userID { get; }
		long value { get; }
		int rank { get; }
	}

	internal class LocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(Action<bool> callback)
		{
			ServiceRunner.Later(() =>
			{
				if (!LocalScoreStore.SignInFails)
					authenticated = true;
				callback?.Invoke(authenticated);
			});
		}
	}

	internal class StoredScore : IScore
	{
		public string leaderboardID { get; set; }
		public string userID { get; set; }
		public long value { get; set; }
		public int rank { get; set; }
	}

	// The local score store: each board's best value per user.
	public static class LocalScoreStore
	{
		public const string LocalUserId = "local";
		// Switch a test may set: signing in fails.
		public static bool SignInFails;
		// Switch a test may set: the service can't be reached, so leaderboard loads fail.
		public static bool Offline;
		// How often the leaderboard UI was shown.
		public static int LeaderboardUIShown;
		// Boards where the lower value is the better one (times); on the others the higher wins.
		public static readonly HashSet<string> LowerIsBetter = new HashSet<string>();
		// Users who are the local player's friends, the social collection.
		public static readonly HashSet<string> Friends = new HashSet<string>();

		static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
		internal static LocalUser user = new LocalUser();

		static LocalScoreStore()
		{
			EngineLoop.Resetting += () =>
			{
				SignInFails = false;
				Offline = false;
				LeaderboardUIShown = 0;
				LowerIsBetter.Clear();
				Friends.Clear();
				boards.Clear();
				user = new LocalUser();
			};
		}

		static bool Better(string board, long a, long b)
		{
			return LowerIsBetter.Contains(board) ? a < b : a > b;
		}

		// Keeps the user's better value on the board; the host adds other players' scores through it.
		public static void AddScore(string board, string userId, long value, bool friend = false)
		{
			Dictionary<string, long> scores;
			if (!boards.TryGetValue(board, out scores))
				boards[board] = scores = new Dictionary<string, long>();
			long old;
			if (!scores.TryGetValue(userId, out old) || Better(board, value, old))
				scores[userId] = value;
			if (friend)
				Friends.Add(userId);
		}

		// The board's entries best first (only the local player and friends for the social one);
		// a rank counts the better entries, so ties share it.
		internal static List<IScore> Ranked(string board, bool socialOnly)
		{
			var list = new List<IScore>();
			Dictionary<string, long> scores;
			if (!boards.TryGetValue(board, out scores))
				return list;
			foreach (var e in scores)
				if (!socialOnly || e.Key == LocalUserId || Friends.Contains(e.Key))
					list.Add(new StoredScore { leaderboardID = board, userID = e.Key, value = e.Value });
			list.Sort((a, b) => Better(board, a.value, b.value) ? -1 : Better(board, b.value, a.value) ? 1 : 0);
			for (int i = 0; i < list.Count; i++)
				((StoredScore)list[i]).rank = i > 0 && list[i].value == list[i - 1].value ? list[i - 1].rank : i + 1;
			return list;
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser { get { return LocalScoreStore.user; } }

		// Succeeds only for a signed-in player; the board keeps the better of the old and new value.
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			ServiceRunner.Later(() =>
			{
				bool ok = localUser.authenticated && !string.IsNullOrEmpty(board);
				if (ok)
					LocalScoreStore.AddScore(board, LocalScoreStore.LocalUserId, score);
				callback?.Invoke(ok);
			});
		}

		public static void ShowLeaderboardUI()
		{
			LocalScoreStore.LeaderboardUIShown++;
		}
	}
}
