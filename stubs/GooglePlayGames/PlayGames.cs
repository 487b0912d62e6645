// Stand-in for Google Play Games (a sign-in service: not rebuilt). Sign-in succeeds for the one
// local player that the setting GAME_PLAYER names and fails when it is not set. Reported
// achievements, progress and scores are kept for the run, a player's own; the UI calls print what
// they would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
		Success = 1,
		Failure = -1
	}
}

namespace GooglePlayGames
{
	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}

	public class PlayGamesPlatform : ISocialPlatform
	{
		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
			public bool completed => percentCompleted >= 100;
		}

		class LocalUser : ILocalUser
		{
			public string userName { get; private set; } = "";
			public string id { get; private set; } = "";
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				string player = Environment.GetEnvironmentVariable("GAME_PLAYER");
				authenticated = !string.IsNullOrEmpty(player);
				userName = authenticated ? player : "";
				id = authenticated ? "g-" + player : "";
				callback(authenticated);
			}
		}

		static readonly Dictionary<string, Dictionary<string, Achievement>> allAchievements = new Dictionary<string, Dictionary<string, Achievement>>();
		static readonly Dictionary<string, Dictionary<string, long>> allScores = new Dictionary<string, Dictionary<string, long>>();
		readonly LocalUser user = new LocalUser();

		Dictionary<string, Achievement> achievements => Mine(allAchievements);
		Dictionary<string, long> scores => Mine(allScores);
		Dictionary<string, T> Mine<T>(Dictionary<string, Dictionary<string, T>> all) =>
			all.TryGetValue(user.id, out var mine) ? mine : all[user.id] = new Dictionary<string, T>();

		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		/// <summary>
		/// The configuration is ignored; the real platform builds its client from it.
		/// </summary>
		public static void InitializeInstance(PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Activate()
		{
			Instance ??= new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => user;

		/// <summary>
		/// Gives a relative path made from the id, not a web address for the player's picture as
		/// the real platform does.
		/// </summary>
		public string GetUserImageUrl() => user.authenticated ? "avatar/" + user.id + ".png" : null;

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				if (!achievements.TryGetValue(achievementID, out Achievement a)) achievements[achievementID] = a = new Achievement { id = achievementID };
				a.percentCompleted = Math.Max(a.percentCompleted, progress);
				Console.WriteLine("achievement: " + achievementID + " " + a.percentCompleted + "%");
			}
			callback(user.authenticated);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			// Steps are added straight to the percentage, as if each step were one percent; the
			// real call counts steps toward the achievement's own step total, from which its
			// percentage follows.
			double now = achievements.TryGetValue(achievementID, out Achievement a) ? a.percentCompleted : 0;
			ReportProgress(achievementID, now + steps, callback);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated) scores[board] = Math.Max(score, scores.TryGetValue(board, out long s) ? s : long.MinValue);
			callback(user.authenticated);
		}

		public void LoadAchievements(Action<IAchievement[]> callback) =>
			callback(user.authenticated ? achievements.Values.ToArray<IAchievement>() : new IAchievement[0]);

		public void ShowAchievementsUI() =>
			Console.WriteLine("achievements: " + string.Join(", ", achievements.Values.Select(a => a.id + " " + a.percentCompleted + "%")));

		public void ShowLeaderboardUI() =>
			Console.WriteLine("leaderboards: " + string.Join(", ", scores.Select(s => s.Key + " " + s.Value)));

		public void ShowLeaderboardUI(string leaderboardId) =>
			Console.WriteLine("leaderboard: " + leaderboardId + " " + (scores.TryGetValue(leaderboardId, out long s) ? s.ToString() : "no score"));
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	// The status that Result hands back: named by the game's Result interface only.
	public class Status { }
}

namespace Java.Lang
{
	// Named by a using line in the game's ResultCallback; nothing in it is called.
	internal static class Unused { }
}
