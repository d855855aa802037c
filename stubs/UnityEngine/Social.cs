// Stand-in for Unity's Social API (the platform's sign-in, achievements and leaderboards): a local
// user that signs in when asked, achievements and scores kept in memory, Show...UI printing them.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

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
		sealed class LocalUser : ILocalUser
		{
			/// <summary>
			/// Gives the operating system's user name, not a platform account's.
			/// </summary>
			public string userName { get { return Environment.UserName; } }
			public bool authenticated { get; private set; }

			/// <summary>
			/// Signs in at once and calls back with true, while Unity's platform sign-in can finish
			/// later or fail.
			/// </summary>
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				if (callback != null)
					callback(true);
			}
		}

		sealed class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
		}

		static LocalUser s_localUser = new LocalUser();
		static readonly SortedDictionary<string, double> s_dicAchievement = new SortedDictionary<string, double>();
		static readonly SortedDictionary<string, long> s_dicScore = new SortedDictionary<string, long>();

		public static ILocalUser localUser { get { return s_localUser; } }

		internal static void Reset()
		{
			s_localUser = new LocalUser();
			s_dicAchievement.Clear();
			s_dicScore.Clear();
		}

		// Reports fail while nobody is signed in; an achievement keeps its best progress and a
		// leaderboard the user's best score.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool bOk = s_localUser.authenticated;
			if (bOk)
			{
				double old;
				if (!s_dicAchievement.TryGetValue(achievementID, out old) || old < progress)
					s_dicAchievement[achievementID] = progress;
			}
			if (callback != null)
				callback(bOk);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			bool bOk = s_localUser.authenticated;
			if (bOk)
			{
				long old;
				if (!s_dicScore.TryGetValue(board, out old) || old < score)
					s_dicScore[board] = score;
			}
			if (callback != null)
				callback(bOk);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			List<IAchievement> list = new List<IAchievement>();
			foreach (KeyValuePair<string, double> pair in s_dicAchievement)
				list.Add(new Achievement { id = pair.Key, percentCompleted = pair.Value });
			callback(list.ToArray());
		}

		public static void ShowAchievementsUI()
		{
			Console.WriteLine("Achievements of " + s_localUser.userName + ":" + (s_dicAchievement.Count == 0 ? " none" : ""));
			foreach (KeyValuePair<string, double> pair in s_dicAchievement)
				Console.WriteLine("  " + pair.Key + " " + pair.Value.ToString(CultureInfo.InvariantCulture) + "%");
		}

		public static void ShowLeaderboardUI()
		{
			Console.WriteLine("Leaderboards of " + s_localUser.userName + ":" + (s_dicScore.Count == 0 ? " none" : ""));
			foreach (KeyValuePair<string, long> pair in s_dicScore)
				Console.WriteLine("  " + pair.Key + " " + pair.Value.ToString(CultureInfo.InvariantCulture));
		}
	}
}
