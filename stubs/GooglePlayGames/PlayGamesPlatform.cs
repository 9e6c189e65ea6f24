// Stand-in for Google Play Games: a sign-in service is not rebuilt. Signing in succeeds, a reported
// score is kept for its board in this run and answered true, and the board shows by printing its id
// and scores.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }

			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				callback(true);
			}
		}

		readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

		public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

		public ILocalUser localUser { get; } = new LocalUser();

		/// <summary>Makes this the platform that UnityEngine.Social reaches.</summary>
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!boards.TryGetValue(board, out List<long> scores)) boards[board] = scores = new List<long>();
			scores.Add(score);
			callback(true);
		}

		public void ShowLeaderboardUI(string board)
		{
			boards.TryGetValue(board, out List<long> scores);
			Engine.Print("leaderboard " + board + ": " + (scores == null ? "no scores" : string.Join(", ", scores)));
		}
	}
}
