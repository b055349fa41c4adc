/*
 * Gives the game one entry point for sign-in, score reports, leaderboard loads and achievement
 * unlocks on the active social platform. Every call goes through SocialPlatformFactory.Instance,
 * which builds the platform on first use. Internal leaderboard and achievement IDs pass through
 * the factory's mappers before they reach the platform. Score and achievement reports are dropped
 * silently when the local user is not authenticated, while the show and load calls first try
 * Login.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;
using Debug = UnityEngine.Debug;

namespace ZENRIVAN.Social
{
  /// <summary>
  /// light wrapper around the UnityEngine.SocialPlatforms.Social class.
  /// </summary>
  public class SocialAccess
  {
    private static SocialAccess _instance;
    
    /// <summary>
    /// get the current SocialAccess instance. Create a new one if it does not exist yet.
    /// the instance sends a auto login to the current platformer after being created
    /// </summary>
    public static SocialAccess Instance => _instance ?? (_instance = new SocialAccess());

    public static bool SignedIn => SocialPlatformFactory.Instance.localUser != null &&
                                   SocialPlatformFactory.Instance.localUser.authenticated;

    public static bool isAuthed => SocialPlatformFactory.Instance.localUser != null &&
                                   SocialPlatformFactory.Instance.localUser.authenticated;
    
    private SocialAccess()
    {
      Login();
    }

    public void Login()
    {
      if (UnityEngine.Social.localUser != null)
          Debug.Log("isAUthed: " + UnityEngine.Social.localUser.authenticated);
      // Once the platform's local user is authenticated, Login does not call Authenticate again.
      // The Steam user is marked authenticated as soon as its client is valid, so Login normally
      // returns here.
      if (isAuthed)
        return;
      Debug.Log("Start auth...");
      // The null-conditional call does nothing when the platform has no local user, as happens
      // when the Steam client failed to start.
      SocialPlatformFactory.Instance.localUser?.Authenticate(r => {Debug.Log("AUth res: " + r);});
    }

    public void ReportScore(long score, string board, Action<bool> callback)
    {
      // When the user is not authenticated, nothing is sent and callback is never invoked.
      if (isAuthed)
        SocialPlatformFactory.Instance.ReportScore(score, MapLeaderboard(board), callback);
    }

    public void ShowLeaderboards()
    {
      Login();
      SocialPlatformFactory.Instance.ShowLeaderboardUI();
    }

    public void ShowLeaderboard(string board)
    {
      Login();
      SocialPlatformFactory.Instance.LoadScores(MapLeaderboard(board), null);
    }

    public void LoadScores(string boardId, UserScope userScope, TimeScope timeScope, Range range,
      Action<bool, ILeaderboard> callback)
    {
      // Unlike ReportScore, loading goes ahead even without authentication, because Login only
      // starts authentication.
      if(!isAuthed)
        Login();

      var leaderboard = SocialPlatformFactory.Instance.CreateLeaderboard();
      leaderboard.id = MapLeaderboard(boardId);
      leaderboard.range = range;
      leaderboard.userScope = userScope;
      leaderboard.timeScope = timeScope;
      // The callback receives the same board object, so the caller reads scores and localUserScore
      // from it after loading ends.
      leaderboard.LoadScores(b => callback?.Invoke(b, leaderboard));
    }

    public void ShowAchievements()
    {
      Login();
      SocialPlatformFactory.Instance.ShowAchievementsUI();
    }

    public void UnlockAchievement(string identifier)
    {
      // Progress 100 unlocks on Steam, because any value of at least 1 triggers the achievement
      // there.
      if (isAuthed)
        SocialPlatformFactory.Instance.ReportProgress(MapAchievement(identifier), 100, null);
    }

    public string MapAchievement(string id)
    {
      return SocialPlatformFactory.AchievementMapperInstance != null
        ? SocialPlatformFactory.AchievementMapperInstance.MapId(id)
        : id;
    }
    
    public string MapLeaderboard(string id)
    {
      return SocialPlatformFactory.LeaderboardMapperInstance != null
        ? SocialPlatformFactory.LeaderboardMapperInstance.MapId(id)
        : id;
    }
  }
}
