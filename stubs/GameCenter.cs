// Stand-in per il plugin Game Center usato da GamecenterGravityTris: l'accesso riesce sempre, i punteggi
// restano in memoria per classifica, e nulla viene inviato. Achievements e LeaderboardSets sono vuoti.
using System;
using System.Collections.Generic;
using SA.Common.Models;
using UnityEngine;

namespace SA.Common.Models {

	public class Result {
		public bool IsSucceeded { get; internal set; }
	}
}

public static class GameCenterManager {
	static readonly Dictionary<string, long> punteggi = new Dictionary<string, long>();

	public static Action<GK_AchievementProgressResult> OnAchievementsProgress;
	public static Action<Result> OnAchievementsReset, OnAchievementsLoaded, OnAuthFinished, OnLeaderboardSetsInfoLoaded;
	public static Action<GK_LeaderboardResult> OnScoreSubmitted, OnLeadrboardInfoLoaded;
	public static Action<GK_PlayerSignatureResult> OnPlayerSignatureRetrieveResult;

	public static List<GK_AchievementTemplate> Achievements { get; } = new List<GK_AchievementTemplate>();
	public static List<GK_LeaderboardSet> LeaderboardSets { get; } = new List<GK_LeaderboardSet>();

	public static void Init() {
		OnAuthFinished?.Invoke(new Result { IsSucceeded = true });
	}

	public static void ReportScore(long score, string leaderboardId, long context) {
		punteggi[leaderboardId] = score;
		OnScoreSubmitted?.Invoke(new GK_LeaderboardResult { IsSucceeded = true, Leaderboard = new GK_Leaderboard { punteggio = score } });
	}

	/// <summary>
	/// This stub prints the last score stored for the id to the console, or 0 if none was stored,
	/// instead of opening the Game Center leaderboard view.
	/// </summary>
	public static void ShowLeaderboard(string leaderboardId) {
		punteggi.TryGetValue(leaderboardId, out var punteggio);
		Console.WriteLine("Leaderboard " + leaderboardId + ": " + punteggio);
	}
}

public enum GK_TimeSpan { ALL_TIME }

public enum GK_CollectionType { FRIENDS }

public class GK_Leaderboard {
	internal long punteggio;

	/// <summary>
	/// This stub ignores timeSpan and collection and always returns the last score reported,
	/// whereas Game Center filters by period and player scope.
	/// </summary>
	public GK_Score GetCurrentPlayerScore(GK_TimeSpan timeSpan, GK_CollectionType collection) => new GK_Score { LongScore = punteggio };
}

public class GK_Score {
	public long LongScore { get; internal set; }
	// Il punteggio con due cifre decimali.
	public float DecimalFloat_2 => LongScore / 100f;
}

public class GK_LeaderboardResult : Result {
	public GK_Leaderboard Leaderboard { get; internal set; }
}

public class GK_AchievementTemplate {
	public string Id { get; internal set; }
	public float Progress { get; internal set; }
}

public class GK_AchievementProgressResult : Result {
	public GK_AchievementTemplate Achievement { get; internal set; }
}

public class GK_LeaderboardSet {
	public string Title { get; internal set; }
	public string Identifier { get; internal set; }
	public string GroupIdentifier { get; internal set; }
	public Action<ISN_LoadSetLeaderboardsInfoResult> OnLoaderboardsInfoLoaded;
	public List<GK_LeaderBoardInfo> BoardsInfo { get; } = new List<GK_LeaderBoardInfo>();

	public void LoadLeaderBoardsInfo() {
		OnLoaderboardsInfoLoaded?.Invoke(new ISN_LoadSetLeaderboardsInfoResult { IsSucceeded = true, LeaderBoardsSet = this });
	}
}

public class GK_LeaderBoardInfo {
	public string Title { get; internal set; }
	public string Description { get; internal set; }
	public string Identifier { get; internal set; }
}

public class ISN_LoadSetLeaderboardsInfoResult : Result {
	public GK_LeaderboardSet LeaderBoardsSet { get; internal set; }
}

public class GK_PlayerSignatureResult : Result {
}

public static class ISN_Logger {
	public static void Log(object message, LogType logType) => Debug.Log(message);
}
