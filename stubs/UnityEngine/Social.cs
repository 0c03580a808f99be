// Stand-in for the game engine (UnityEngine): Social, a sign-in service answering from memory: sign-in succeeds, scores are kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		public class LocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback) { authenticated = true; callback?.Invoke(true); }
		}

		public static readonly LocalUser localUser = new LocalUser();
		// Stand-in only: the last score reported to each board by a signed-in user.
		public static readonly Dictionary<string, long> Scores = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (localUser.authenticated) Scores[board] = score;
			callback?.Invoke(localUser.authenticated);
		}

		public static void ShowLeaderboardUI() { Debug.Log("Social: leaderboard screen"); }
		public static void ShowAchievementsUI() { Debug.Log("Social: achievements screen"); }
	}
}
