// Stand-in for the CloudOnce library (Google Play Games sign-in, leaderboards, achievements):
// Initialize completes on a later frame, sign-in succeeds, and scores, achievements and overlays
// print [cloud] lines and are kept for tests.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using CloudOnce.Internal;
using CloudOnce.Internal.Providers;

namespace CloudOnce
{
	public static class Cloud
	{
		/// <summary>What the service was asked for, as the printed lines, for tests.</summary>
		public static readonly List<string> Calls = new List<string>();
		public static event UnityAction OnInitializeComplete;
		public static bool IsSignedIn { get; private set; }
		public static GenericLeaderboardsWrapper Leaderboards { get; } = new GenericLeaderboardsWrapper();
		public static GenericAchievementsWrapper Achievements { get; } = new GenericAchievementsWrapper();

		internal static void Say(string line)
		{
			Calls.Add(line);
			Console.WriteLine("[cloud] " + line);
		}

		public static void Initialize(bool activateCloudSave, bool autoSignIn, bool autoCloudLoad)
		{
			Engine.Later(() =>
			{
				if (autoSignIn && !IsSignedIn) { IsSignedIn = true; Say("signed in"); }
				OnInitializeComplete?.Invoke();
			});
		}

		public static void SignIn(bool autoCloudLoad, UnityAction<bool> callback)
		{
			Engine.Later(() =>
			{
				// Sign-in here always succeeds, and the callback always gets true on a later
				// frame. The real Google Play Games sign-in can fail or be cancelled, and then the
				// callback gets false.
				IsSignedIn = true;
				Say("signed in");
				callback?.Invoke(true);
			});
		}

		public static void SignOut()
		{
			IsSignedIn = false;
			Say("signed out");
		}

		internal static void Reset() { Calls.Clear(); IsSignedIn = false; OnInitializeComplete = null; }
	}
}

namespace CloudOnce.Internal
{
	public class UnifiedLeaderboard
	{
		readonly string id;
		public UnifiedLeaderboard(string internalID, string platformID) { id = platformID; }
		public void ShowOverlay() { Cloud.Say("leaderboard overlay " + id); }
		public void SubmitScore(long score) { Cloud.Say("score " + score + " to " + id); }
	}

	public class UnifiedAchievement
	{
		public UnifiedAchievement(string internalID, string platformID) { ID = platformID; }
		public string ID { get; }
	}
}

namespace CloudOnce.Internal.Providers
{
	public class GenericLeaderboardsWrapper
	{
		public void ShowOverlay(string id) { Cloud.Say("leaderboards overlay" + (string.IsNullOrEmpty(id) ? "" : " " + id)); }
	}

	public class GenericAchievementsWrapper
	{
		public void ShowOverlay() { Cloud.Say("achievements overlay"); }
		public void UnlockAchievement(string achievementId) { Cloud.Say("achievement " + achievementId); }
	}
}

namespace CloudOnce.CloudPrefs
{
	public class CloudFloat { }
}
