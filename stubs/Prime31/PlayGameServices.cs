// Stand-in for Prime31's Google Play Game Services plugin (PlayGameServices, GPGManager): signs in a local player, keeps the best score per board and prints the board.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GPGManager
	{
		public static event Action<string> authenticationSucceededEvent;
		public static event Action<string> authenticationFailedEvent;
		public static event Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
		public static event Action<string, string> submitScoreFailedEvent;

		internal static void AuthenticationSucceeded(string userId) { if (authenticationSucceededEvent != null) authenticationSucceededEvent(userId); }
		internal static void SubmitScoreSucceeded(string board, Dictionary<string, object> data) { if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(board, data); }
		internal static void SubmitScoreFailed(string board, string error) { if (submitScoreFailedEvent != null) submitScoreFailedEvent(board, error); }
	}

	public static class PlayGameServices
	{
		private static bool debugLog;
		private static string signedInUser;
		private static readonly Dictionary<string, long> bestScores = new Dictionary<string, long>();

		public static void enableDebugLog(bool shouldEnable)
		{
			debugLog = shouldEnable;
		}

		public static void authenticate()
		{
			// Always succeeds at once as Social.localUser; the Prime31 plugin signs in to Google
			// Play asynchronously and can raise authenticationFailedEvent, which nothing here
			// raises.
			signedInUser = Social.localUser.id;
			Debug.Log("[play games] signed in as " + Social.localUser.userName);
			GPGManager.AuthenticationSucceeded(signedInUser);
		}

		public static void submitScore(string leaderboardId, long score, string metadata)
		{
			if (signedInUser == null)
			{
				if (debugLog) Debug.Log("[play games] submit to " + leaderboardId + " failed: not signed in");
				GPGManager.SubmitScoreFailed(leaderboardId, "not signed in");
				return;
			}
			long best;
			bool newBest = !bestScores.TryGetValue(leaderboardId, out best) || score > best;
			if (newBest) bestScores[leaderboardId] = best = score;
			if (debugLog) Debug.Log("[play games] submitted " + score + " to " + leaderboardId + (newBest ? " (new best)" : " (best " + best + ")"));
			GPGManager.SubmitScoreSucceeded(leaderboardId, new Dictionary<string, object> {
				{ "leaderboardId", leaderboardId }, { "score", score }, { "bestScore", best }, { "newBest", newBest } });
		}

		public static void showLeaderboard(string leaderboardId)
		{
			long best;
			// Only prints this session's best; the plugin opens Google Play's leaderboard screen
			// instead.
			if (bestScores.TryGetValue(leaderboardId, out best))
				Debug.Log("[play games] leaderboard " + leaderboardId + ": 1. " + Social.localUser.userName + " " + best);
			else
				Debug.Log("[play games] leaderboard " + leaderboardId + ": no scores");
		}
	}
}
