using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Gives survivors the names of the Twitch channel's viewers. PullViewerNames asks Twitch for the chatters list of a
/// channel (ChattersUrl, {0} = the channel) and returns everyone in the chat but the broadcaster, or null when the list
/// can not be had. The singleton pulls the list of the configured channel when a name is first wanted and pulls it
/// again once it is older than refreshSeconds.
/// </summary>
public class ViewerNamePuller : GameObjectSingleton<ViewerNamePuller>
{
    public static string ChattersUrl = "https://tmi.twitch.tv/group/user/{0}/chatters";
    private const int timeoutSeconds = 5;

    [SerializeField]
    private float refreshSeconds = 60f;

    private string[] viewerNames;
    private bool pulled;
    private float pullTime;

    /// <summary>
    /// The names in the channel's chat, without the broadcaster; null if the channel is empty or the pull failed.
    /// </summary>
    public static string[] PullViewerNames(string channelName)
    {
        if (string.IsNullOrEmpty(channelName))
            return null;

        try
        {
            using (var client = new HttpClient {Timeout = TimeSpan.FromSeconds(timeoutSeconds)})
            {
                var json = client.GetStringAsync(string.Format(ChattersUrl, Uri.EscapeDataString(channelName))).Result;
                var list = JsonUtility.FromJson<ChattersList>(json);
                return list?.chatters?.Viewers.ToArray();
            }
        }
        catch (AggregateException e)
        {
            Debug.LogWarning("Couldn't pull viewer names: " + e.GetBaseException().Message);
            return null;
        }
    }

    /// <summary>
    /// A random viewer's name, or null if there is none.
    /// </summary>
    public string GetRandomViewerName()
    {
        if (!pulled || Time.realtimeSinceStartup - pullTime > refreshSeconds)
        {
            viewerNames = PullViewerNames(TwitchUserNameSetting.UserId);
            pulled = true;
            pullTime = Time.realtimeSinceStartup;
        }

        if (viewerNames == null || viewerNames.Length == 0)
            return null;

        return viewerNames[Random.Range(0, viewerNames.Length)];
    }

    [Serializable]
    private class ChattersList
    {
        public Chatters chatters;
    }

    [Serializable]
    private class Chatters
    {
        public string[] broadcaster;
        public string[] vips;
        public string[] moderators;
        public string[] staff;
        public string[] admins;
        public string[] global_mods;
        public string[] viewers;

        public IEnumerable<string> Viewers =>
            new[] {vips, moderators, staff, admins, global_mods, viewers}.Where(names => names != null).SelectMany(names => names);
    }
}
