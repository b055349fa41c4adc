// Jobs J51–J53: rate-us prompt, ads and shop, Twitch.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TalroDor.VSRATE;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Xunit;

public class PlatformTests
{
    [Fact]
    public void J53_RateUsPrompt()
    {
        World.Fresh();
        PlayerPrefs.SetInt("TotalTimePlayed", 1800);
        PlayerPrefs.SetInt("ValidSessionsPlayed", 4);
        World.Load(Host.Scenes.MainMenu);
        RateUsManager.HideRateUsWindows();
        EngineLoop.Step(1f / 60f);
        var played = Object.FindObjectOfType<TimePlayedManager>();
        var popup = Object.FindObjectOfType<RatingPopupManager>();
        Assert.True(played.IsReadyToShowRateMePopup);

        popup.ShowRatingIfAvailable();
        Assert.True(RateUsManager.RateUsIsVisible());
        World.Find("Canvas/RateUs/Rate").GetComponent<Button>().Press();
        Assert.Equal(RateUsManager.RateUsURL, Application.lastOpenedURL);
        Assert.False(RateUsManager.RateUsIsVisible());

        popup.ShowRatingIfAvailable();
        World.Find("Canvas/RateUs/Feedback").GetComponent<Button>().Press();
        Assert.StartsWith("mailto:" + RateUsManager.Email, Application.lastOpenedURL);
        Assert.False(RateUsManager.RateUsIsVisible());

        World.Find("Canvas/RateUs/Later").GetComponent<Button>().Press();
        Assert.False(played.IsReadyToShowRateMePopup);
        Assert.Equal(0, PlayerPrefs.GetInt("TotalTimePlayed"));

        World.Find("Canvas/RateUs/Never").GetComponent<Button>().Press();
        popup.ShowRatingIfAvailable();
        Assert.False(RateUsManager.RateUsIsVisible());
        Assert.Equal(1, PlayerPrefs.GetInt("hasShownThePopup"));
    }

    [Fact]
    public void J52_AdsAndShopUnpaid()
    {
        World.Fresh();
        typeof(ZENRIVAN.Ads.AdController).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        World.Load(Host.Scenes.MainMenu);
        EngineLoop.Step(1f / 60f);

        var tv = Object.FindObjectOfType<TVWatcher>();
        int watched = 0;
        tv.TVWatchingComplete += () => watched++;
        Assert.False(tv.IsRewardedAdAvailable);
        World.Find("Canvas/Tv").GetComponent<Button>().Press();
        Assert.Equal(0, watched);
        Assert.False(tv.WatchedTvThisRound);

        ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt("games_since_last_int_ad", 50);
        Object.FindObjectOfType<ZENRIVAN.Ads.ManagedInterstitialAdController>().ShowInterestial();
        Assert.Equal(51, ZENRIVAN.SaveX.SaveFactory.SaveFile.GetInt("games_since_last_int_ad"));
        Assert.Equal(1, ZENRIVAN.SaveX.SaveFactory.SaveFile.GetInt("played_games"));

        var rewarder = Object.FindObjectOfType<InAppRewarder>();
        string failure = null;
        int purchased = 0;
        rewarder.PurchaseInAppFailed += reason => failure = reason;
        rewarder.PurchasedInApp += () => purchased++;
        World.Find("Canvas/Shop/parts_tier_1").GetComponent<Button>().Press();
        Assert.Equal("PurchasingUnavailable", failure);
        Assert.Equal(0, purchased);
        Assert.True(InAppRewarder.CheckIfFirstPurchase());
    }

    /// <summary>A tiny IRC server on 127.0.0.1: it welcomes every NICK, keeps the lines it is sent, and can say lines.</summary>
    sealed class IrcServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();
        StreamWriter client;

        public IrcServer()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        void Serve()
        {
            try
            {
                while (true)
                {
                    var stream = listener.AcceptTcpClient().GetStream();
                    var writer = new StreamWriter(stream) { NewLine = "\r\n", AutoFlush = true };
                    client = writer;
                    new Thread(() =>
                    {
                        try
                        {
                            var reader = new StreamReader(stream);
                            string line;
                            while ((line = reader.ReadLine()) != null)
                            {
                                Received.Enqueue(line);
                                if (line.StartsWith("NICK ")) writer.WriteLine(":tmi.local 001 " + line.Substring(5) + " :Welcome");
                            }
                        }
                        catch (IOException) { }
                    }) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
        }

        public void Say(string user, string channel, string text) =>
            client.WriteLine(":" + user + "!" + user + "@" + user + ".tmi.local PRIVMSG #" + channel + " :" + text);

        public void Dispose() => listener.Stop();
    }

    static void RunUntil(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Thread.Sleep(10);
            EngineLoop.Step(1f / 60f);
        }
        Assert.True(done());
    }

    [Fact]
    public void J51_TwitchChatVotesOnMission()
    {
        using var server = new IrcServer();
        var chattersUrl = ViewerNamePuller.ChattersUrl;
        ViewerNamePuller.ChattersUrl = "http://127.0.0.1:1/{0}";
        try
        {
            World.Fresh();
            World.Load(Host.Scenes.MainMenu);
                EngineLoop.Step(1f / 60f);
            World.Find("Canvas/Twitch/Use").GetComponent<Toggle>().Press();
            World.Find("Canvas/Twitch/Options/MissionVoting").GetComponent<Toggle>().Press();
            World.Find("Canvas/Twitch/Options/UserName").GetComponent<TMPro.TMP_InputField>().text = "Streamer";
            // the input field saves on end of editing
            World.Find("Canvas/Twitch/Options/UserName").GetComponent<TMPro.TMP_InputField>().onEndEdit.Invoke("Streamer");
            World.Find("Canvas/Twitch/Options/VotingTime").GetComponent<TMPro.TMP_InputField>().onEndEdit.Invoke("30");
            Assert.True(TwitchSetting.Active && TwitchUseMissionVotingSetting.Active);

            // the credential check logs in to the chat server and compares the accepted nickname
            var irc = new GameObject("irc").AddComponent<TwitchIRC>();
            irc.port = server.Port;
            World.Find("Canvas/Twitch/Options/Check").GetComponent<Button>().Press();
            var image = World.Find("Canvas/Twitch/Options/Check").GetComponent<Image>();
            RunUntil(() => image.color == Color.green);
            Object.Destroy(irc.gameObject);

            // in the game: the chat client connects at start, the mission vote runs over the cards
            Environment.SetEnvironmentVariable("TWITCH_IRC_PORT", server.Port.ToString()); // the chat server's setting
            World.NewRun(1);
            World.Load(Host.Scenes.Game);
            var panel = Object.FindObjectOfType<MissionsPanel>();
            var cards = new MissionCard[2];
            for (int i = 0; i < cards.Length; i++)
            {
                var go = Host.Scenes.Make("Card" + i, panel.transform, typeof(RectTransform), typeof(MissionCard));
                cards[i] = go.GetComponent<MissionCard>();
                Host.Scenes.Set(cards[i], "voteField", Host.Scenes.Make("Votes", go.transform, typeof(TMPro.TextMeshProUGUI)).GetComponent<TMPro.TextMeshProUGUI>());
                Host.Scenes.Set(cards[i], "voteObject", World.Find("Canvas/Missions/Card" + i + "/Votes"));
                cards[i].Mission = new FinalWaveMission(1, i, null, "mission" + i);
                panel.SpawnedItems.Add(cards[i]);
            }
            var chat = World.Find("TwitchChat").GetComponent<TwitchIRC>();
            RunUntil(() => chat.Connected);
            var voting = Object.FindObjectOfType<VotingManager>();
            var vote = Object.FindObjectOfType<MissionVotingEvent>();
            Assert.True(voting.StartVoting(vote));
            RunUntil(() => server.Received.ToArray().Length > 0 && Array.Exists(server.Received.ToArray(), l => l.StartsWith("PRIVMSG #streamer :Type !vote")));

            server.Say("viewer1", "streamer", "!vote 2");
            server.Say("viewer1", "streamer", "!vote 1");
            server.Say("viewer2", "streamer", "!vote 9");
            server.Say("viewer3", "streamer", "!vote 2");
            RunUntil(() => cards[1].Votes == 2);
            EngineLoop.Run(0.2f);
            Assert.Equal(0, cards[0].Votes);
            Assert.Equal(30f, vote.RemainingVoteTime, 0);
        }
        finally
        {
            ViewerNamePuller.ChattersUrl = chattersUrl;
            Environment.SetEnvironmentVariable("TWITCH_IRC_PORT", null);
        }
    }
}
