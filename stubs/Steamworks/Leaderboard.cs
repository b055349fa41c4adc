// Stand-in for Facepunch.Steamworks v1's Leaderboard: a handle to a board held in memory by the offline client.
// The handle becomes valid on the client's next Update; AddScore and FetchScores answer on a later Update, as Steam
// does. Ranks are 1-based; FetchScores takes ranks start..end (Global), offsets around the user (GlobalAroundUser),
// or lists the user and the user's friends (Friends: only the user here).
using System;
using System.Collections.Generic;
using System.Linq;
using Facepunch.Steamworks.Callbacks;

namespace Facepunch.Steamworks.Callbacks
{
    /// <summary>
    /// Each Board is one client's stored score list for one name. A Leaderboard handle reaches its
    /// Board once the client's Update runs the queued lookup. AddScore and FetchScores then queue
    /// closures that read Board.Ranked when Update runs them.
    /// </summary>
    public enum Result { OK = 1, Fail = 2, NoConnection = 3, InvalidParam = 8, Busy = 10, InvalidState = 11 }
}

namespace Facepunch.Steamworks
{
    public class Leaderboard
    {
        public enum RequestType { Global = 0, GlobalAroundUser = 1, Friends = 2 }

        public struct Entry
        {
            public ulong SteamId;
            public int Score;
            public int[] SubScores;
            public int GlobalRank;
            public string Name;
        }

        public struct AddScoreResult
        {
            public int Score;
            public bool ScoreChanged;
            public int GlobalRankNew;
            public int GlobalRankPrevious;
        }

        public delegate void AddScoreCallback(AddScoreResult result);
        public delegate void FetchScoresCallback(Entry[] results);
        public delegate void FailureCallback(Result reason);

        /// <summary>A board's stored scores, one per user.</summary>
        internal class Board
        {
            readonly bool ascending;
            internal readonly List<Entry> entries = new List<Entry>();

            internal Board(bool ascending)
            {
                this.ascending = ascending;
            }

            internal bool Better(int a, int b) => ascending ? a < b : a > b;

            /// <summary>Entries in rank order (a stable sort, so earlier scores keep ties), with GlobalRank set.</summary>
            internal Entry[] Ranked()
            {
                var ranked = (ascending ? entries.OrderBy(e => e.Score) : entries.OrderByDescending(e => e.Score)).ToArray();
                for (var i = 0; i < ranked.Length; i++) ranked[i].GlobalRank = i + 1;
                return ranked;
            }
        }

        readonly Client client;
        Board board;

        internal Leaderboard(Client client, string name)
        {
            this.client = client;
            Name = name;
        }

        public string Name { get; }
        public bool IsValid => board != null && client.IsValid;
        public bool IsError => !client.IsValid;
        public int TotalEntries => board?.entries.Count ?? 0;

        internal void Resolve(Board data) => board = data;

        /// <summary>
        /// This stub never calls onFailure, so every queued upload succeeds; Steam can report a
        /// failed upload, which the library passes to onFailure.
        /// </summary>
        public bool AddScore(bool onlyIfBeatsOldScore, int score, int[] subscores = null,
            AddScoreCallback onSuccess = null, FailureCallback onFailure = null)
        {
            if (!IsValid) return false;
            client.Queue(() =>
            {
                var userId = client.SteamId;
                var old = board.Ranked().Where(e => e.SteamId == userId).ToArray();
                var result = new AddScoreResult { Score = score, GlobalRankPrevious = old.Length > 0 ? old[0].GlobalRank : 0 };
                if (old.Length == 0 || !onlyIfBeatsOldScore || board.Better(score, old[0].Score))
                {
                    board.entries.RemoveAll(e => e.SteamId == userId);
                    board.entries.Add(new Entry { SteamId = userId, Score = score, SubScores = subscores ?? new int[0], Name = client.Username });
                    result.ScoreChanged = old.Length == 0 || old[0].Score != score;
                }
                result.GlobalRankNew = board.Ranked().First(e => e.SteamId == userId).GlobalRank;
                onSuccess?.Invoke(result);
            });
            return true;
        }

        /// <summary>
        /// As in AddScore, onFailure goes unused here and every queued fetch succeeds.
        /// </summary>
        public bool FetchScores(RequestType RequestType, int start, int end, FetchScoresCallback onSuccess,
            FailureCallback onFailure = null)
        {
            if (!IsValid) return false;
            client.Queue(() =>
            {
                var ranked = board.Ranked();
                var userId = client.SteamId;
                IEnumerable<Entry> picked;
                switch (RequestType)
                {
                    case RequestType.Global:
                        picked = ranked.Where(e => e.GlobalRank >= Math.Max(start, 1) && e.GlobalRank <= end);
                        break;
                    case RequestType.GlobalAroundUser:
                        var me = Array.FindIndex(ranked, e => e.SteamId == userId);
                        picked = me < 0 ? Enumerable.Empty<Entry>() : ranked.Skip(Math.Max(me + start, 0)).Take(Math.Max(end - Math.Max(start, -me) + 1, 0));
                        break;
                    default:
                        picked = ranked.Where(e => e.SteamId == userId || client.Friends.Get(e.SteamId).IsFriend);
                        break;
                }
                onSuccess?.Invoke(picked.ToArray());
            });
            return true;
        }
    }
}
