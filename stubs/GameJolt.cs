// Stand-in for the Game Jolt score and trophy service (not the service): it keeps the scores and
// trophies it is sent, answers each score with success and prints its table as the leaderboard.
using System;
using System.Collections.Generic;
using System.Linq;

public static class GJAPI
{
	public static readonly GJScores Scores = new GJScores();
	public static readonly GJTrophies Trophies = new GJTrophies();
}

public class GJScores
{
	public class Entry
	{
		public string score, guest;
		public uint sort;
	}

	public readonly List<Entry> table = new List<Entry>();
	public event Action<bool> AddCallback;

	public void Add(string score, uint sort) { AddForGuest(score, sort, null); }

	public void AddForGuest(string score, uint sort, string guest)
	{
		table.Add(new Entry { score = score, sort = sort, guest = guest });
		AddCallback?.Invoke(true);
	}
}

public class GJTrophies
{
	public readonly HashSet<uint> unlocked = new HashSet<uint>();
	public void Add(uint id) { unlocked.Add(id); }
}

public static class GJAPIHelper
{
	public static readonly GJLeaderboards Scores = new GJLeaderboards();
}

public class GJLeaderboards
{
	public bool shown;

	public void ShowLeaderboards()
	{
		shown = true;
		Console.WriteLine("Leaderboard:");
		foreach (GJScores.Entry e in GJAPI.Scores.table.OrderByDescending(e => e.sort))
			Console.WriteLine("  " + e.score + " (" + (e.guest ?? "signed-in user") + ")");
	}

	public void DismissLeaderboards() { shown = false; }
}
