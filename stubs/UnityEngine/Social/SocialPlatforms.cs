// Stand-in for UnityEngine.SocialPlatforms (the social API's interfaces) and UnityEngine.Social, whose default platform
// is a local one that keeps the user, achievements and leaderboard scores in memory for the run.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
    public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
    public enum UserScope { Global, FriendsOnly }
    public enum TimeScope { Today, Week, AllTime }

    public struct Range
    {
        public int from;
        public int count;
        public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        bool isFriend { get; }
        UserState state { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void Authenticate(Action<bool, string> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IAchievementDescription
    {
        string id { get; set; }
        string title { get; }
        Texture2D image { get; }
        string achievedDescription { get; }
        string unachievedDescription { get; }
        bool hidden { get; }
        int points { get; }
    }

    public interface IAchievement
    {
        void ReportProgress(Action<bool> callback);
        string id { get; set; }
        double percentCompleted { get; set; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
    }

    public interface IScore
    {
        void ReportScore(Action<bool> callback);
        string leaderboardID { get; set; }
        long value { get; set; }
        DateTime date { get; }
        string formattedValue { get; }
        string userID { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        void SetUserFilter(string[] userIDs);
        void LoadScores(Action<bool> callback);
        bool loading { get; }
        string id { get; set; }
        UserScope userScope { get; set; }
        Range range { get; set; }
        TimeScope timeScope { get; set; }
        IScore localUserScore { get; }
        uint maxRange { get; }
        IScore[] scores { get; }
        string title { get; }
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
        IAchievement CreateAchievement();
        void ReportScore(long score, string board, Action<bool> callback);
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
        ILeaderboard CreateLeaderboard();
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void Authenticate(ILocalUser user, Action<bool> callback);
        void Authenticate(ILocalUser user, Action<bool, string> callback);
        void LoadFriends(ILocalUser user, Action<bool> callback);
        void LoadScores(ILeaderboard board, Action<bool> callback);
        bool GetLoading(ILeaderboard board);
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile : IUserProfile
    {
        public UserProfile() { }
        public UserProfile(string name, string id, bool friend, UserState state, Texture2D image) { userName = name; this.id = id; isFriend = friend; this.state = state; this.image = image; }
        public string userName { get; protected set; } = "Uninitialized";
        public string id { get; protected set; } = "0";
        public bool isFriend { get; protected set; }
        public UserState state { get; protected set; } = UserState.Offline;
        public Texture2D image { get; protected set; }
        public void SetUserName(string name) => userName = name;
        public void SetUserID(string id) => this.id = id;
        public override string ToString() => $"{id} - {userName} - {isFriend} - {state}";
    }

    public class LocalUser : UserProfile, ILocalUser
    {
        IUserProfile[] friendList = new IUserProfile[0];
        public LocalUser() { userName = "Player"; id = "1"; state = UserState.Online; }
        public void Authenticate(Action<bool> callback) => Social.Active.Authenticate(this, callback);
        public void Authenticate(Action<bool, string> callback) => Social.Active.Authenticate(this, callback);
        public void LoadFriends(Action<bool> callback) => Social.Active.LoadFriends(this, callback);
        public IUserProfile[] friends => friendList;
        public bool authenticated { get; private set; }
        public bool underage => false;
        public void SetAuthenticated(bool value) => authenticated = value;
        public void SetFriends(IUserProfile[] friends) => friendList = friends ?? new IUserProfile[0];
    }

    public class Achievement : IAchievement
    {
        public Achievement() { id = ""; }
        public Achievement(string id, double percentCompleted) { this.id = id; this.percentCompleted = percentCompleted; }
        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed => percentCompleted >= 100.0;
        public bool hidden { get; internal set; }
        public DateTime lastReportedDate { get; internal set; } = DateTime.MinValue;
        public void ReportProgress(Action<bool> callback) => Social.Active.ReportProgress(id, percentCompleted, callback);
    }

    public class Score : IScore
    {
        public Score() : this("unknown", -1) { }
        public Score(string leaderboardID, long value) : this(leaderboardID, value, "0", DateTime.Now, "", -1) { }
        public Score(string leaderboardID, long value, string userID, DateTime date, string formattedValue, int rank)
        { this.leaderboardID = leaderboardID; this.value = value; this.userID = userID; this.date = date; this.formattedValue = formattedValue; this.rank = rank; }
        public string leaderboardID { get; set; }
        public long value { get; set; }
        public DateTime date { get; internal set; }
        public string formattedValue { get; internal set; }
        public string userID { get; internal set; }
        public int rank { get; internal set; }
        public void ReportScore(Action<bool> callback) => Social.Active.ReportScore(value, leaderboardID, callback);
    }

    public class Leaderboard : ILeaderboard
    {
        internal string[] userFilter = new string[0];
        public string id { get; set; } = "Invalid";
        public UserScope userScope { get; set; }
        public Range range { get; set; } = new Range(1, 10);
        public TimeScope timeScope { get; set; } = TimeScope.AllTime;
        public IScore localUserScore { get; internal set; }
        public uint maxRange { get; internal set; }
        public IScore[] scores { get; internal set; } = new IScore[0];
        public string title { get; internal set; }
        public bool loading => false;
        public void SetUserFilter(string[] userIDs) => userFilter = userIDs ?? new string[0];
        public void LoadScores(Action<bool> callback) => Social.Active.LoadScores(this, callback);
    }

    /// <summary>The default social platform: everything stays in memory, and every call completes at once.</summary>
    public class Local : ISocialPlatform
    {
        readonly LocalUser user = new LocalUser();
        readonly Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

        public ILocalUser localUser => user;

        public void Authenticate(ILocalUser user, Action<bool> callback) { (user as LocalUser)?.SetAuthenticated(true); callback?.Invoke(true); }
        public void Authenticate(ILocalUser user, Action<bool, string> callback) { (user as LocalUser)?.SetAuthenticated(true); callback?.Invoke(true, null); }
        public void LoadFriends(ILocalUser user, Action<bool> callback) => callback?.Invoke(user != null && user.authenticated);
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
            => callback?.Invoke(userIDs == null ? new IUserProfile[0] : userIDs.Where(i => i == user.id).Select(i => (IUserProfile)user).ToArray());

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!user.authenticated) { callback?.Invoke(false); return; }
            // Any achievement ID gets an entry here on its first report, starting at 0 percent,
            // whereas Unity's local platform accepts only IDs found among its achievement
            // descriptions and otherwise logs an error and reports failure.
            if (!achievements.TryGetValue(achievementID, out var a)) achievements[achievementID] = a = new Achievement(achievementID, 0);
            a.percentCompleted = Math.Max(a.percentCompleted, progress);
            a.lastReportedDate = DateTime.Now;
            callback?.Invoke(true);
        }

        /// <summary>
        /// Always an empty array here, so nothing reported through ReportProgress ever gets a
        /// description.
        /// </summary>
        public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => callback?.Invoke(new IAchievementDescription[0]);
        public void LoadAchievements(Action<IAchievement[]> callback) => callback?.Invoke(achievements.Values.Cast<IAchievement>().ToArray());
        public IAchievement CreateAchievement() => new Achievement();

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated || board == null) { callback?.Invoke(false); return; }
            if (!boards.TryGetValue(board, out var b)) boards[board] = b = new Dictionary<string, long>();
            if (!b.TryGetValue(user.id, out var old) || score > old) b[user.id] = score;
            callback?.Invoke(true);
        }

        Score[] Ranked(string board)
        {
            if (board == null || !boards.TryGetValue(board, out var b)) return new Score[0];
            return b.OrderByDescending(kv => kv.Value).Select((kv, i) => new Score(board, kv.Value, kv.Key, DateTime.Now, kv.Value.ToString(), i + 1)).ToArray();
        }

        public void LoadScores(string leaderboardID, Action<IScore[]> callback) => callback?.Invoke(Ranked(leaderboardID).Cast<IScore>().ToArray());

        public ILeaderboard CreateLeaderboard() => new Leaderboard();

        public void LoadScores(ILeaderboard board, Action<bool> callback)
        {
            if (!user.authenticated || !(board is Leaderboard lb)) { callback?.Invoke(false); return; }
            var all = Ranked(lb.id);
            IEnumerable<Score> chosen = all;
            if (lb.userScope == UserScope.FriendsOnly) chosen = chosen.Where(s => s.userID == user.id || user.friends.Any(f => f.id == s.userID));
            if (lb.userFilter.Length > 0) chosen = chosen.Where(s => lb.userFilter.Contains(s.userID));
            var r = lb.range;
            if (r.count > 0) chosen = chosen.Where(s => s.rank >= r.from && s.rank < r.from + r.count);
            lb.scores = chosen.Cast<IScore>().ToArray();
            lb.localUserScore = all.FirstOrDefault(s => s.userID == user.id);
            lb.maxRange = (uint)all.Length;
            lb.title = lb.id;
            callback?.Invoke(true);
        }

        public bool GetLoading(ILeaderboard board) => false;
        /// <summary>
        /// Both UI calls do nothing here, where Unity's local platform only logs that the UI is not
        /// implemented.
        /// </summary>
        public void ShowAchievementsUI() { }
        public void ShowLeaderboardUI() { }
    }
}

namespace UnityEngine
{
    using UnityEngine.SocialPlatforms;

    public static class Social
    {
        static ISocialPlatform active;
        public static ISocialPlatform Active { get => active ??= new SocialPlatforms.Impl.Local(); set => active = value; }
        public static ILocalUser localUser => Active.localUser;
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) => Active.LoadUsers(userIDs, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) => Active.LoadAchievementDescriptions(callback);
        public static void LoadAchievements(Action<IAchievement[]> callback) => Active.LoadAchievements(callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) => Active.LoadScores(leaderboardID, callback);
        public static ILeaderboard CreateLeaderboard() => Active.CreateLeaderboard();
        public static IAchievement CreateAchievement() => Active.CreateAchievement();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
