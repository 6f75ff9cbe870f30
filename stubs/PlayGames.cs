// Stand-in for the Google Play Games sign-in service (GooglePlayGames.PlayGamesPlatform) behind
// UnityEngine.Social: sign-in succeeds once the platform is activated, SignOut signs out; unlocked
// achievements and the best score per leaderboard are kept and printed when the UI calls are made.
// The configuration and stats types at the end are declarations only, named by interfaces in src/.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>The platform before any is activated: nobody signs in, nothing is sent.</summary>
		sealed class Offline : ISocialPlatform, ILocalUser
		{
			public ILocalUser localUser { get { return this; } }
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
			public void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
			public void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
			public void ShowAchievementsUI() { }
			public void ShowLeaderboardUI() { }
		}

		static Social() { Host.Launched += () => Active = new Offline(); }

		public static ISocialPlatform Active { get; set; } = new Offline();
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}

namespace GooglePlayGames
{
	public sealed class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform() { Host.Launched += () => Instance = new PlayGamesPlatform(); }

		public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

		public readonly HashSet<string> achievements = new HashSet<string>();
		public readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();
		bool signedIn;

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			Host.Print("[play games] signed in");
			callback(true);
		}

		public void SignOut() { signedIn = false; }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (signedIn && progress >= 100 && achievements.Add(achievementID)) Host.Print("[play games] achievement unlocked: " + achievementID);
			callback(signedIn);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn)
			{
				Host.Print("[play games] score " + score + " posted to " + board);
				if (!bestScores.TryGetValue(board, out long best) || score > best) bestScores[board] = score;
			}
			callback(signedIn);
		}

		public void ShowAchievementsUI()
		{
			Host.Print("[play games] achievements: " + string.Join(", ", achievements.OrderBy(a => a)));
		}

		public void ShowLeaderboardUI()
		{
			Host.Print("[play games] leaderboards: " + string.Join(", ", bestScores.Select(p => p.Key + " " + p.Value)));
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration { }
	public class PlatformConfiguration { }
	public enum Gravity { TOP, BOTTOM, LEFT, RIGHT, CENTER_HORIZONTAL }
	public enum CommonStatusCodes { Success, Error }
	public class PlayerStats { }
}

namespace GooglePlayGames.Native.PInvoke
{
	public class NativeClient { }
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class Status { }
	public class PendingResult<R> { }
	public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject { }
}
