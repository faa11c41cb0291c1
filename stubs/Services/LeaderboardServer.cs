// Stand-in for the leaderboard server: each user's best score per game, kept in <persistentDataPath>/leaderboards.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Services
{
	public record LeaderboardRow(string Uid, string Name, long Score);

	public static class LeaderboardServer
	{
		// When set (or env var LEADERBOARD_OFFLINE=1) the server never answers and drops posts.
		public static bool Offline { get; set; } = Environment.GetEnvironmentVariable("LEADERBOARD_OFFLINE") == "1";

		static string FilePath => Path.Combine(Application.persistentDataPath, "leaderboards.json");

		static Dictionary<string, Dictionary<string, LeaderboardRow>> Read() => File.Exists(FilePath)
			? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, LeaderboardRow>>>(File.ReadAllText(FilePath))
			: new Dictionary<string, Dictionary<string, LeaderboardRow>>();

		// Keeps the higher of the stored and the posted score.
		public static void Post(string game, string uid, string name, long score)
		{
			if (Offline) return;
			var all = Read();
			if (!all.TryGetValue(game, out var board)) all[game] = board = new Dictionary<string, LeaderboardRow>();
			if (board.TryGetValue(uid, out var row) && row.Score >= score) return;
			board[uid] = new LeaderboardRow(uid, name, score);
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
		}

		// Answers with the rows best first.
		public static void Top(string game, Action<List<LeaderboardRow>> answer)
		{
			if (Offline) return;
			answer(Read().TryGetValue(game, out var board)
				? board.Values.OrderByDescending(r => r.Score).ToList() : new List<LeaderboardRow>());
		}

		// Answers with the user's row or null.
		public static void Get(string game, string uid, Action<LeaderboardRow> answer)
		{
			if (Offline) return;
			answer(Read().TryGetValue(game, out var board) && board.TryGetValue(uid, out var row) ? row : null);
		}
	}
}
