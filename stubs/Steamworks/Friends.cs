// Stand-in for Facepunch.Steamworks v1's Friends, SteamFriend and Overlay. The offline user has no friends: only the
// local user is known (online); every other id is a stranger who is offline. There is no overlay to open.
namespace Facepunch.Steamworks
{
    public class Friends
    {
        readonly Client client;

        internal Friends(Client client)
        {
            this.client = client;
        }

        public SteamFriend Get(ulong steamid)
        {
            var self = steamid == client.SteamId;
            return new SteamFriend(steamid, self ? client.Username : "", self);
        }
    }

    public class SteamFriend
    {
        internal SteamFriend(ulong id, string name, bool online)
        {
            Id = id;
            Name = name;
            IsOnline = online;
        }

        public ulong Id { get; }
        public string Name { get; }
        public bool IsFriend => false;
        public bool IsBlocked => false;
        public bool IsOnline { get; }
        public bool IsAway => false;
        public bool IsBusy => false;
        public bool IsSnoozing => false;
        public bool IsPlaying => false;
    }

    public class Overlay
    {
        /// <summary>The offline client has no Steam overlay.</summary>
        public bool Enabled => false;
        public bool IsOpen => false;

        public void OpenAchievements(ulong steamId)
        {
        }
    }
}
