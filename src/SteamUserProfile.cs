/*
 * Adapts a Steam user to Unity's IUserProfile using Facepunch.Steamworks. The friend record is
 * fetched once in the constructor, and the friend and presence properties read from it on each
 * access. The image property is never assigned in this class, so it stays null.
 */
using Facepunch.Steamworks;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public sealed class SteamUserProfile : IUserProfile
{
    private readonly ulong steamId;
    private readonly SteamFriend steamFriend;

    public SteamUserProfile(ulong id, string userName)
    {
        this.steamId = id;
        // Requires Client.Instance to exist when the profile is created.
        this.steamFriend = Client.Instance.Friends.Get(steamId);
        this.userName = userName;
    }

    public string userName { get; private set; }

    public string id
    {
        // The numeric Steam id as a decimal string.
        get { return steamId.ToString(); }
    }

    public bool isFriend
    {
        // Counts as a friend only if the fetched record is for this id and is marked as a friend.
        get { return steamFriend.Id == steamId && steamFriend.IsFriend; }
    }

    public UserState state
    {
        get
        {
            // Checked in this order and the first match wins; a user who is both online and
            // playing reports Online.
            if (steamFriend.IsOnline)
            {
                return UserState.Online;
            }
            if (steamFriend.IsAway)
            {
                return UserState.OnlineAndAway;
            }
            if (steamFriend.IsBusy)
            {
                return UserState.OnlineAndBusy;
            }
            if (steamFriend.IsPlaying)
            {
                return UserState.Playing;
            }
            return UserState.Offline;
        }
    }

    public Texture2D image { get; private set; }
}
