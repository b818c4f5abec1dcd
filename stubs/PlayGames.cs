// Stand-in for Google Play Games (GooglePlayGames) and the UnityEngine.Social calls it serves: no
// Play Games service here. Sign-in succeeds only after Activate; reported progress and scores are
// kept for the run and loaded back; the UIs log what they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		internal static bool activated;

		public static void Activate() { activated = true; }
	}
}

namespace GooglePlayGames.BasicApi
{
	public class Achievement : IAchievement
	{
		public string id { get; set; }
		public double percentCompleted { get; set; }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated;

			public void Authenticate(Action<bool> callback)
			{
				authenticated = GooglePlayGames.PlayGamesPlatform.activated;
				callback(authenticated);
			}
		}

		public static LocalUser localUser = new LocalUser();
		static Dictionary<string, double> progress = new Dictionary<string, double>();
		static Dictionary<string, long> scores = new Dictionary<string, long>();

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(progress.Select(p => (IAchievement)new Achievement { id = p.Key, percentCompleted = p.Value }).ToArray());
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (localUser.authenticated)
				Social.progress[achievementID] = progress;
			callback(localUser.authenticated);
		}

		//NOTE: a board keeps its best score
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (localUser.authenticated && (!scores.ContainsKey(board) || scores[board] < score))
				scores[board] = score;
			callback(localUser.authenticated);
		}

		public static void ShowAchievementsUI()
		{
			Debug.Log("[Play Games] achievements: " + string.Join(", ", progress.Select(p => p.Key + " " + p.Value + "%")));
		}

		public static void ShowLeaderboardUI(string board)
		{
			Debug.Log("[Play Games] leaderboard " + board + ": " + (scores.ContainsKey(board) ? "best " + scores[board] : "no score"));
		}

		internal static void reset()
		{
			GooglePlayGames.PlayGamesPlatform.activated = false;
			localUser = new LocalUser();
			progress.Clear();
			scores.Clear();
		}
	}
}
