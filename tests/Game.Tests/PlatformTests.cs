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

    /// <summary>This machine's stand-in of Twitch's chatters list: every request is answered with the broadcaster and viewers.</summary>
    sealed class ChattersServer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

        public ChattersServer(string json)
        {
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                        using (var client = listener.AcceptTcpClient())
                        {
                            var stream = client.GetStream();
                            var reader = new StreamReader(stream);
                            while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                            var writer = new StreamWriter(stream) { NewLine = "\r\n" };
                            writer.Write("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + json.Length + "\r\nConnection: close\r\n\r\n" + json);
                            writer.Flush();
                        }
                }
                catch (SocketException) { }
            }) { IsBackground = true }.Start();
        }

        public string Url => "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/group/user/{0}/chatters";

        public void Dispose() => listener.Stop();
    }

    [Fact]
    public void J51_Twitch()
    {
        using var server = new IrcServer();
        using var chatters = new ChattersServer("{\"chatters\":{\"broadcaster\":[\"streamer\"],\"viewers\":[\"viewer1\"]}}");
        Environment.SetEnvironmentVariable("TWITCH_IRC_PORT", server.Port.ToString()); // the chat server's setting
        Environment.SetEnvironmentVariable("TWITCH_CHATTERS_URL", chatters.Url);
        try
        {
            // The settings: Twitch on, mission voting and viewers' names on; the credential check logs in to the chat server.
            World.Fresh();
            World.ReturningPlayer();
            World.Load(Host.Scenes.MainMenu);
            const string options = "Canvas/Twitch/Options/";
            World.Type("press Canvas/Twitch/Use", "press " + options + "MissionVoting", "press " + options + "ViewerNames",
                "type " + options + "UserName = Streamer", "type " + options + "VotingTime = 20", "press " + options + "Check");
            var image = World.Find(options + "Check").GetComponent<Image>();
            RunUntil(() => image.color == Color.green);

            // A new run: its survivors are named after the channel's viewers.
            World.Type("press Canvas/New Run", "step 0.5", "press Canvas/Meta Tree/confirmButton", "step 2");
            Assert.All(RunStateFactory.Instance.Characters, c => Assert.Equal("viewer1", c.Representation.FirstName));

            // The day's mission: the chat votes over the cards; the most voted card is taken when the time is up.
            World.Type("press Canvas/Base/Start", "step 1");
            var cards = World.Find("Canvas/Missions/Cards").GetComponentsInChildren<MissionCard>();
            RunUntil(() => Array.Exists(server.Received.ToArray(), l => l.StartsWith("PRIVMSG #streamer :Type !vote")));
            server.Say("viewer1", "streamer", "!vote 2");
            server.Say("viewer1", "streamer", "!vote 1");
            server.Say("viewer2", "streamer", "!vote 9");
            server.Say("viewer3", "streamer", "!vote 2");
            RunUntil(() => cards[1].Votes == 2);
            Assert.Equal(0, cards[0].Votes);
            var game = RAGameManager.FindInstance();
            IMission chosen = null;
            game.OnMissionSelected += () => chosen = game.MissionManager.SelectedMission;
            World.Type("step 15");
            Assert.Null(chosen);
            World.Type("step 6");
            Assert.Same(cards[1].Mission, chosen);
        }
        finally
        {
            Environment.SetEnvironmentVariable("TWITCH_IRC_PORT", null);
            Environment.SetEnvironmentVariable("TWITCH_CHATTERS_URL", null);
        }
    }
}
