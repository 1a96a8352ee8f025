/*
 * Hooks the Game Center events and calls GameCenterManager.Init once per app run; the static flag
 * makes later instances skip this. Most handlers only log their results. ShowLeaderBoards and
 * ScoreSubmit both use the single id in GavityTris, and ScoreSubmit reports the saved highScore.
 */
using SA.Common.Models;
using UnityEngine;

public class GamecenterGravityTris : MonoBehaviour
{
	/// <summary>
	/// The leaderboard id used when showing boards and when reporting the score.
	/// </summary>
	private string GavityTris = "GravityTrisLeaderboard";

	/// <summary>
	/// Static, so new instances and scene reloads don't subscribe again. The handlers stay tied to
	/// the instance that subscribed first.
	/// </summary>
	private static bool IsInitialized;
	private static long LB2BestScores;

	void Awake ()
	{
		if ( !IsInitialized ) {
		
			GameCenterManager.OnAchievementsProgress += HandleOnAchievementsProgress;
			GameCenterManager.OnAchievementsReset += HandleOnAchievementsReset;
			GameCenterManager.OnAchievementsLoaded += OnAchievementsLoaded;
			// Of the two OnScoreSubmitted overloads, the compiler picks the one that matches the
			// event's delegate type.
			GameCenterManager.OnScoreSubmitted += OnScoreSubmitted;
			GameCenterManager.OnLeadrboardInfoLoaded += OnLeadrboardInfoLoaded;
			GameCenterManager.OnAuthFinished += OnAuthFinished;

			GameCenterManager.Init ();
			IsInitialized = true;
		}
	}

	void OnGUI() {
	}

	private void OnAchievementsLoaded(Result result) {
		ISN_Logger.Log ("OnAchievementsLoaded", LogType.Log);
		ISN_Logger.Log (result.IsSucceeded, LogType.Log);

		if (result.IsSucceeded) {
			ISN_Logger.Log ("Achievements were loaded from iOS Game Center", LogType.Log);

			foreach(GK_AchievementTemplate a in GameCenterManager.Achievements) {
				ISN_Logger.Log (a.Id + ":  " + a.Progress, LogType.Log);
			}
		}
	}

	/// <summary>
	/// Unsubscribes itself on its first call. After logging, it returns if there are no sets;
	/// otherwise it loads board info for the first set only.
	/// </summary>
	private void OnLeaderboardSetsInfoLoaded(Result res) {
		ISN_Logger.Log ("OnLeaderboardSetsInfoLoaded", LogType.Log);
		GameCenterManager.OnLeaderboardSetsInfoLoaded -= OnLeaderboardSetsInfoLoaded;


		if(res.IsSucceeded) {
			foreach(GK_LeaderboardSet s in GameCenterManager.LeaderboardSets) {
				ISN_Logger.Log (s.Title, LogType.Log);
				ISN_Logger.Log (s.Identifier, LogType.Log);
				ISN_Logger.Log (s.GroupIdentifier, LogType.Log);
			}
		}

		if(GameCenterManager.LeaderboardSets.Count == 0) {
			return;
		}

		GK_LeaderboardSet k = GameCenterManager.LeaderboardSets[0];
		k.OnLoaderboardsInfoLoaded += OnLoaderboardsInfoLoaded;
		k.LoadLeaderBoardsInfo();
	}

	public void AggiungiScore(){

	}

	/// <summary>
	/// Unsubscribes from the set that raised the event, so each load is logged once.
	/// </summary>
	private void OnLoaderboardsInfoLoaded(ISN_LoadSetLeaderboardsInfoResult res) {
		res.LeaderBoardsSet.OnLoaderboardsInfoLoaded -= OnLoaderboardsInfoLoaded;
		
		if(res.IsSucceeded) {
			foreach(GK_LeaderBoardInfo s in res.LeaderBoardsSet.BoardsInfo) {
				ISN_Logger.Log (s.Title, LogType.Log);
				ISN_Logger.Log (s.Description, LogType.Log);
				ISN_Logger.Log (s.Identifier, LogType.Log);
			}
		}
	}
	
	private void HandleOnAchievementsReset (Result obj) {
		ISN_Logger.Log ("All Achievements were reset", LogType.Log);
	}

	private void HandleOnAchievementsProgress(GK_AchievementProgressResult result) {
		if (result.IsSucceeded) {
			GK_AchievementTemplate achievement = result.Achievement;
			ISN_Logger.Log (achievement.Id + ":  " + achievement.Progress.ToString(), LogType.Log);

		}
	}

	private void OnScoreSubmitted(GK_LeaderboardResult result) {
		if (result.IsSucceeded) {
			GK_Score score = result.Leaderboard.GetCurrentPlayerScore (GK_TimeSpan.ALL_TIME, GK_CollectionType.FRIENDS);

		}
	}
	
	private void OnLeadrboardInfoLoaded(GK_LeaderboardResult result) {
		if (result.IsSucceeded) {
			// Reads the player's all-time score in the friends scope and logs it as both a decimal
			// and a long.
			GK_Score score = result.Leaderboard.GetCurrentPlayerScore (GK_TimeSpan.ALL_TIME, GK_CollectionType.FRIENDS);
			ISN_Logger.Log ("double score representation: " + score.DecimalFloat_2, LogType.Log);
			ISN_Logger.Log ("long score representation: " + score.LongScore, LogType.Log);
		}
	} 

	/// <summary>
	/// Unsubscribes itself, so it reports at most one submission unless it is added again.
	/// </summary>
	private void OnScoreSubmitted(Result result) {
		GameCenterManager.OnScoreSubmitted -= OnScoreSubmitted;
		
		if(result.IsSucceeded) {
			ISN_Logger.Log ("Score Submitted", LogType.Log);
		} else {
			ISN_Logger.Log ("Score Submit Failed", LogType.Log);
			
		}
	}

	private void OnAuthFinished(Result res) {

	}

	private void OnPlayerSignatureRetrieveResult(GK_PlayerSignatureResult result) {
		GameCenterManager.OnPlayerSignatureRetrieveResult -= OnPlayerSignatureRetrieveResult;
	}

	public void ShowLeaderBoards() {
		GameCenterManager.ShowLeaderboard (GavityTris);
	}
	public void ScoreSubmit() {
		// Submits the saved high score to the leaderboard.
		GameCenterManager.ReportScore(Salvataggio.control.highScore, GavityTris, 0);

	}

}
