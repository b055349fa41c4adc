// Stand-in for Facepunch.Steamworks v1's Client: an offline Steam client for this run. It is never signed in to a
// real service; it is valid at once, with a fixed local user, and keeps achievements and leaderboards in memory
// (per client) until it is disposed. Like Steam, it answers requests from Update(), which the game calls each frame.
using System;
using System.Collections.Generic;

namespace Facepunch.Steamworks
{
    public class Client : IDisposable
    {
        public enum LeaderboardSortMethod { None = 0, Ascending = 1, Descending = 2 }
        public enum LeaderboardDisplayType { None = 0, Numeric = 1, TimeSeconds = 2, TimeMilliSeconds = 3 }

        /// <summary>The Steam id of the offline local user.</summary>
        public const ulong LocalSteamId = 76561197960287930UL;

        public static Client Instance { get; private set; }

        readonly List<Action> pending = new List<Action>();
        internal readonly Dictionary<string, Leaderboard.Board> boards = new Dictionary<string, Leaderboard.Board>();

        public Client(uint appId)
        {
            AppId = appId;
            Instance = this;
            IsValid = true;
            Achievements = new Achievements(this);
            Friends = new Friends(this);
            Overlay = new Overlay();
        }

        public uint AppId { get; }
        public bool IsValid { get; private set; }
        public ulong SteamId => LocalSteamId;
        public string Username => "Player";
        public Achievements Achievements { get; }
        public Friends Friends { get; }
        public Overlay Overlay { get; }

        /// <summary>Requests a board by name; it is created if missing and becomes valid on the next Update.</summary>
        public Leaderboard GetLeaderboard(string name, LeaderboardSortMethod sortMethod = LeaderboardSortMethod.None,
            LeaderboardDisplayType displayType = LeaderboardDisplayType.None)
        {
            var board = new Leaderboard(this, name);
            Queue(() =>
            {
                if (!boards.TryGetValue(name, out var data))
                    boards[name] = data = new Leaderboard.Board(sortMethod == LeaderboardSortMethod.Ascending);
                board.Resolve(data);
            });
            return board;
        }

        /// <summary>Runs the answers to the requests made since the last call (Steam's callbacks).</summary>
        public void Update()
        {
            if (!IsValid) return;
            Action[] due;
            lock (pending)
            {
                due = pending.ToArray();
                pending.Clear();
            }
            foreach (var a in due) a();
        }

        internal void Queue(Action answer)
        {
            lock (pending) pending.Add(answer);
        }

        public void Dispose()
        {
            IsValid = false;
            lock (pending) pending.Clear();
            if (Instance == this) Instance = null;
        }
    }

    /// <summary>Stand-in for Facepunch.Steamworks v1's Config: the platform setup, which the offline client only records.</summary>
    public static class Config
    {
        public static string Platform { get; private set; }

        public static void ForUnity(string platform)
        {
            Platform = platform;
        }
    }
}
