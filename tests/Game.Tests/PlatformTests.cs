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
    [Fact(Skip = "a continued run's team has no weapons until the Game save holds the weapon inventory (issue 34)")]
    public void J53_RateUsPrompt()
    {
        // A returning player's saved run with a bank of 5000 parts: the day won, the game asks for a rating.
        World.StartRun(5);
        World.ContinueSavedRun(run => run.Parts = 5000);
        Assert.Equal("", World.Type("show Canvas/RateUs"));
        World.StartDay();
        World.BackToTruck();
        Assert.Contains("Rate [button]", World.Type("show Canvas/RateUs"));

        World.Type("press Canvas/RateUs/Rate");
        Assert.Equal(RateUsManager.RateUsURL, Application.lastOpenedURL);
        Assert.Equal("", World.Type("show Canvas/RateUs"));
    }

    [Fact]
    public void J52_TvAndShopUnpaid()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        World.Type("step 1");

        // No ad to show: the TV pays nothing and stays offered.
        var parts = GameBalance.Instance.PartsBalance.Amount;
        World.Type("press Canvas/Tv/Shown/Watch", "step 1");
        Assert.Equal(parts, GameBalance.Instance.PartsBalance.Amount);
        Assert.Contains("Watch [button]", World.Type("show Canvas/Tv"));

        // The shop's purchase fails (unpaid): its loading sign goes, nothing is granted.
        World.Type("press Canvas/Open Shop", "step 1", "press Canvas/Shop/parts_tier_1", "step 0.5");
        Assert.DoesNotContain("Loading", World.Type("show Canvas/Shop"));
        Assert.Equal(parts, GameBalance.Instance.PartsBalance.Amount);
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
