// Stand-in for Unity's Social API and UnityEngine.SocialPlatforms. Until a platform is activated
// (Google Play Games sets itself active), the default one signs nobody in and keeps nothing.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		class Nobody : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser => this;
			public string userName => "";
			public string id => "";
			public bool authenticated => false;
			/// <summary>
			/// Reports false at once; Unity's default local platform on a desktop signs in a local
			/// user and reports true.
			/// </summary>
			public void Authenticate(Action<bool> callback) => callback(false);
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
			public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
			public void LoadAchievements(Action<IAchievement[]> callback) => callback(new IAchievement[0]);
			public void ShowAchievementsUI() { }
			public void ShowLeaderboardUI() { }
		}

		public static ISocialPlatform Active { get; set; } = new Nobody();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}

namespace UnityEngine.Analytics
{
	using System.Collections.Generic;
	using System.Linq;

	public enum AnalyticsResult { Ok }

	// An analytics service: not rebuilt. The event is printed.
	public static class Analytics
	{
		public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			// Prints the event as "analytics: name key=value, ..." and returns Ok; Unity Analytics
			// sends it to its service instead.
			Console.WriteLine("analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
			return AnalyticsResult.Ok;
		}
	}
}
