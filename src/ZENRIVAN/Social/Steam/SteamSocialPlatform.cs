/*
 * Implements Unity's social platform interfaces on top of the Facepunch Steamworks client.
 * SteamSocialPlatform is a scene singleton: it creates the Steam client when enabled, pumps it
 * every frame and caches leaderboard handles by ID. Score reports and score loads both go through
 * waitForLeaderboard, which holds a coroutine until Steam has resolved the board. SteamBoard loads
 * scores in two chained requests and records every listed player in the platform's profile cache,
 * which LoadUsers reads later. SteamScore, SteamAchivement and SteamUser hold the results.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facepunch.Steamworks;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Range = UnityEngine.SocialPlatforms.Range;

namespace ZENRIVAN.Social.Steam
{
  /// <summary>
  /// A view of one board for one query. The caller sets id, userScope and range before calling
  /// LoadScores, and the results land in scores and localUserScore.
  /// </summary>
  public class SteamBoard : ILeaderboard
  {
    /// <summary>
    /// The display method for scores. Defaults to <see cref="StandardScoreFormat"/>.
    /// </summary>
    private readonly Func<int, string> scoreFormat = StandardScoreFormat;
    /// <summary>
    /// The owning platform resolves the Steam board handle and stores the profiles of listed
    /// players.
    /// </summary>
    private readonly SteamSocialPlatform platform;

    public SteamBoard(SteamSocialPlatform platform)
    {
      this.platform = platform;
    }

    public Leaderboard SteamLeaderboard { get; private set; }

    public void SetUserFilter(string[] userIDs)
    {
      throw new NotImplementedException();
    }

    /// <summary>Asynchronosly load scores and the score of the local user</summary>
    public void LoadScores(Action<bool> callback)
    {
      // With no Steam client, the load fails at once and reports false.
      if (Client.Instance == null)
      {
        callback?.Invoke(false);
        return;
      }
      // query for the local score and the clicked score window.
      loading = true;

      // Only FriendsOnly narrows the main query; every other scope, including the default Global,
      // reads the global board.
      var userRequestType = userScope == UserScope.FriendsOnly
        ? Leaderboard.RequestType.Friends
        : Leaderboard.RequestType.Global;
      
      platform.waitForLeaderboard(id, leaderboard =>
        {
          // The first request only locates the local user: it fetches entries 0 to 10 around the
          // user and searches them for the user's SteamId.
          var request = Leaderboard.RequestType.GlobalAroundUser;
          leaderboard.FetchScores(request, 0, 10, results =>
          {
            var userId = Client.Instance.SteamId;
            var userEntry = results.FirstOrDefault(e => e.SteamId == userId);
            // The ID comparison, not a null check, detects a missing user, because the default
            // entry's SteamId does not match. In that case localUserScore keeps its earlier value.
            if (userEntry.SteamId == userId)
            {
              localUserScore = convertScore(userEntry);
            }
            
            // get the scores
            leaderboard.FetchScores(userRequestType, range.from, range.from + range.count, a =>
              {
                convertAndStoreScores(a);
                loading = false;
                callback?.Invoke(true);
              },
              result =>
              {
                loading = false;
                Debug.LogError(result);
                callback?.Invoke(false);
              });
          }, result =>
          {
            loading = false;
            Debug.LogError(result);
            callback?.Invoke(false);
          });
        }
      );
    }

    public bool loading { get; private set; }
    public string id { get; set; }
    public UserScope userScope { get; set; }
    public Range range { get; set; }
    public TimeScope timeScope { get; set; }
    public IScore localUserScore { get; private set; }
    /// <summary>
    /// Derived from the loaded scores, so it only means something after a successful load.
    /// </summary>
    public uint maxRange => (uint) scores.Length;
    public IScore[] scores { get; private set; }
    public string title { get; private set; }

    private static string StandardScoreFormat(int i)
    {
      return i.ToString();
    }

    /// <summary>
    /// Each listed player is registered with the platform before conversion, so LoadUsers can
    /// answer for them later. The scores array is replaced, not appended to.
    /// </summary>
    private void convertAndStoreScores(Leaderboard.Entry[] entries)
    {
      // convert the data to score objects and store them.
      // also store the user profiles of the scores
      foreach (var entry in entries)
        platform.AddProfile(entry.SteamId, entry.Name);
      
      scores = entries.Select(convertScore).ToArray();
    }

    private IScore convertScore(Leaderboard.Entry e)
    {
      // The rank is GlobalRank whatever the request type, and the user ID is the Steam ID as a
      // decimal string.
      return new SteamScore(id, e.Score, scoreFormat(e.Score), e.SteamId.ToString(), e.GlobalRank);
    }
  }
  
  public class SteamScore : IScore
  {
    public SteamScore(string leaderboardId, long value, string formattedValue, string userId, int rank)
    {
      leaderboardID = leaderboardId;
      this.value = value;
      this.formattedValue = formattedValue;
      userID = userId;
      this.rank = rank;
    }

    public string leaderboardID { get; set; }
    public long value { get; set; }
    /// <summary>
    /// Always reports DateTime.MinValue.
    /// </summary>
    public DateTime date => DateTime.MinValue;
    public string formattedValue { get; private set; }
    public string userID { get; private set; }
    public int rank { get; private set; }
    public void ReportScore(Action<bool> callback)
    {
      throw new NotImplementedException();
    }
  }

  /// <summary>
  /// Holds only an achievement's unlocked state. percentCompleted is derived from it as 100 or 0
  /// and ignores assignments, so the state changes only through completed.
  /// </summary>
  public class SteamAchivement : IAchievement
  {
    private bool state;
    public string id { get; set; }

    public double percentCompleted
    {
      get => state ? 100 : 0;
      set { }
    }

    public bool completed
    {
      get => state;
      set => state = value;
    }

    public bool hidden => false;

    public DateTime lastReportedDate { get; set; }

    public void ReportProgress(Action<bool> callback)
    {
    }
  }

  /// <summary>
  /// A scene singleton that owns the Steam client. It must be enabled before use, because OnEnable
  /// creates the client, the overlay and the local user.
  /// </summary>
  public class SteamSocialPlatform : GameObjectSingleton<SteamSocialPlatform>, ISocialPlatform
  {
    /// <summary>
    /// Null when the Steam client did not start, because steamUser is assigned only for a valid
    /// client.
    /// </summary>
    ILocalUser ISocialPlatform.localUser => steamUser;

    void ISocialPlatform.ReportProgress(string achievementID, double progress, Action<bool> callback)
    {
      // steam achievments are just this simple ^^
      if (progress >= 1)
      {
        Client.Instance.Achievements.Trigger(achievementID);
      }
      
      callback?.Invoke(true);
    }

    void ISocialPlatform.ReportScore(long score, string board, Action<bool> callback)
    {
      // The score is submitted only after waitForLeaderboard reports the board valid. The first
      // argument is the library's flag to keep the score only if it beats the stored one.
      waitForLeaderboard(board, leaderboard =>
      {
        // The unchecked int cast keeps only the low 32 bits, so 2147483648 becomes -2147483648.
        leaderboard.AddScore(true, (int) score, null, 
          result =>
          { 
            callback?.Invoke(true);
          }, result =>
          { 
            callback?.Invoke(false);
          });
      });
    }

    private const uint SteamAppId = 0;

    /// <summary>
    /// Board handles keyed by platform ID, so each board is requested from Steam once for the
    /// platform's lifetime.
    /// </summary>
    private readonly Dictionary<string, Leaderboard> leaderboards = new Dictionary<string, Leaderboard>();
    /// <summary>
    /// Profiles keyed by Steam ID, filled only from loaded score lists.
    /// </summary>
    private readonly Dictionary<ulong, SteamUserProfile> profiles = new Dictionary<ulong, SteamUserProfile>();
    private Overlay overlay;
    private SteamUser steamUser;

    void ISocialPlatform.LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
    {
      // let us assume we have all the profiles of everyone that is visible.
      callback?.Invoke(profiles.Where(p => userIDs.Contains(p.Value.id)).Select(p => p.Value).Cast<IUserProfile>().ToArray());
    }

    // ISocialPlatform
    void ISocialPlatform.Authenticate(ILocalUser user, Action<bool, string> callback)
    {
      
    }

    void ISocialPlatform.Authenticate(ILocalUser user, Action<bool> callback)
    {
      
    }

    IAchievement ISocialPlatform.CreateAchievement()
    {
      return null;
    }

    ILeaderboard ISocialPlatform.CreateLeaderboard()
    {
      // Each call returns a fresh board bound to this platform; the Steam handles behind it are
      // shared through the leaderboards cache.
      return new SteamBoard(this);
    }

    bool ISocialPlatform.GetLoading(ILeaderboard board)
    {
      return board.loading;
    }

    void ISocialPlatform.LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
    {
      // steamworkds sdk does not allow to load achievement descriptions
    }

    void ISocialPlatform.LoadAchievements(Action<IAchievement[]> callback)
    {
      // Reads the Steam client's achievement list synchronously and calls back at once; callback
      // must not be null.
      var result = Client.Instance.Achievements.All.Select(t => ConvertToSteamAchievement(t)).ToArray();
      callback.Invoke(result);
    }

    private SteamAchivement ConvertToSteamAchievement(Achievement input)
    {
      // Copies the ID, the unlock state and the unlock time; percentCompleted then follows from
      // completed.
      return new SteamAchivement()
      {
        id = input.Id,
        completed = input.State,
        lastReportedDate = input.UnlockTime
      };
    }

    void ISocialPlatform.LoadFriends(ILocalUser user, Action<bool> callback)
    {
    }

    void ISocialPlatform.LoadScores(ILeaderboard board, Action<bool> callback)
    {
      board.LoadScores(callback);
    }

    void ISocialPlatform.LoadScores(string leaderboardID, Action<IScore[]> callback)
    {
      // The fresh board keeps default settings: Global scope and a Range of from 0, count 0, so
      // the second fetch asks for entries 0 to 0.
      var lb = ((ISocialPlatform) this).CreateLeaderboard();
      lb.id = leaderboardID;
      lb.LoadScores(s =>
      {
        // On failure the callback gets null, not an empty array.
        callback?.Invoke(s ? lb.scores : null);
      });
    }

    void ISocialPlatform.ShowAchievementsUI()
    {
      overlay.OpenAchievements(Client.Instance.SteamId);
    }

    void ISocialPlatform.ShowLeaderboardUI()
    {
      // we can`t tell the steam overlay what id to show.
    }

    protected override void OnEnable()
    {
      base.OnEnable();
      // get the platform wrapper
      Config.ForUnity(Application.platform.ToString());
        
      // create a instance of the platform client for this game.
      if (Client.Instance == null)
        // Create steam client with app id
        new Client(SteamAppId);

      if (Client.Instance == null)
        return;
      
      // init the platform.
      if (!Client.Instance.IsValid)
        Client.Instance.Dispose();
      else
      {
        overlay = new Overlay();
        // The local user counts as authenticated as soon as the client is valid, so
        // SocialAccess.Login returns early.
        steamUser = new SteamUser
        {
          authenticated = true,
          id = Client.Instance.SteamId.ToString(),
          userName = Client.Instance.Username
        };
      }
    }

    internal void AddProfile(ulong uid, string userName)
    {
      // all users who are visible on any requested score are stored for later referal
      if (profiles.ContainsKey(uid))
        return;

      var profile = new SteamUserProfile(uid, userName);
      profiles.Add(uid, profile);
    }

    /// <summary>
    /// A board is requested once, sorted descending with numeric display, and cached before it is
    /// ready. Every caller, repeat callers included, then waits in its own coroutine.
    /// </summary>
    internal void waitForLeaderboard(string id, Action<Leaderboard> boardReady)
    {
      // cache all requested boards
      if (!leaderboards.TryGetValue(id, out var board))
      {
        // if no board was requested before create a board with the current 
        board = Client.Instance.GetLeaderboard(id,
          Client.LeaderboardSortMethod.Descending,
          Client.LeaderboardDisplayType.Numeric);
        leaderboards.Add(id, board);
      }

      StartCoroutine(waitForBoard(board, boardReady));
    }

    private void Update()
    {
      // updates the running leader board tasks.
      // this is only here to convert them from the steam world to the unity world.
      Client.Instance?.Update();
    }

    private IEnumerator waitForBoard(Leaderboard board, Action<Leaderboard> boardInitialized)
    {
      // Waits at least one frame, then polls each frame until the board is valid and not in error.
      // The callback therefore always runs on the main thread in a later frame.
      yield return null;
      while (board.IsError || !board.IsValid)
        yield return null;

      boardInitialized.Invoke(board);
    }
  }

  /// <summary>
  /// The local user record the platform fills at startup. Friends and image are null, state is
  /// always Online, and the Authenticate and LoadFriends calls do nothing.
  /// </summary>
  public class SteamUser : ILocalUser
  {
    public bool authenticated { get; set; }
    public string id { get; set; }
    public string userName { get; set; }

    public IUserProfile[] friends => null;

    public bool isFriend => false;
        
    public UserState state => UserState.Online;

    public bool underage => false;

    public Texture2D image => null;

    public void Authenticate(Action<bool, string> callback)
    {
    }

    public void Authenticate(Action<bool> callback)
    {
    }

    public void LoadFriends(Action<bool> callback)
    {
    }
  }
}
