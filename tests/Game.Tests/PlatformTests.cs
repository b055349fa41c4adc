// Jobs J51–J53: rate-us prompt, ads and shop, Twitch.
using System;
using System.Collections.Concurrent;
using System.Linq;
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
        // A returning player's saved run with a bank of 5000 parts (and some to spare, should the day's event take a few):
        // the day won, the game asks for a rating.
        World.StartRun(5);
        World.ContinueSavedRun(run => run.Parts = 5100);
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
        var shop = World.Type("show Canvas/Shop");
        Assert.DoesNotContain("Loading", shop);
        Assert.Contains("First Purchase Bonus", shop); // still a first purchase's bonus
        Assert.Equal(parts, GameBalance.Instance.PartsBalance.Amount);
        Assert.True(InAppRewarder.CheckIfFirstPurchase());
    }

    /// <summary>Waits (at most ten seconds) for what another thread does, such as the chat stand-in's connections.</summary>
    static void WaitFor(Func<bool> done) => Assert.True(SpinWait.SpinUntil(done, TimeSpan.FromSeconds(10)));

    [Fact]
    public void J51_Twitch()
    {
        // The chat stand-in, started with the channel's key and a viewer in the chat, on free ports that the game is pointed at.
        var chat = new ConcurrentQueue<string>();
        TwitchChat.Show = chat.Enqueue;
        TwitchChat.Start("oauth:key51", 0, 0, "viewer1");
        Environment.SetEnvironmentVariable("TWITCH_IRC_PORT", TwitchChat.IrcPort.ToString());
        Environment.SetEnvironmentVariable("TWITCH_CHATTERS_URL", "http://127.0.0.1:" + TwitchChat.ChattersPort + "/group/user/{0}/chatters");
        try
        {
            // The settings: Twitch on, mission voting and viewers' names on; the credential check logs in to the chat.
            World.Fresh();
            World.ReturningPlayer();
            World.Load(Host.Scenes.MainMenu);
            const string options = "Canvas/Twitch/Options/";
            World.Type("press Canvas/Twitch/Use", "press " + options + "MissionVoting", "press " + options + "ViewerNames",
                "type " + options + "UserName = Streamer", "type " + options + "VotingTime = 20",
                "type " + options + "Key = oauth:wrong", "press " + options + "Check");
            var image = World.Find(options + "Check").GetComponent<Image>();
            WaitFor(() => Array.Exists(chat.ToArray(), l => l.Contains("refused")));
            World.Type("step 5.5");
            Assert.Equal(Color.red, image.color);
            World.Type("type " + options + "Key = oauth:key51", "press " + options + "Check");
            WaitFor(() => Array.Exists(chat.ToArray(), l => l == "streamer joined #streamer"));
            World.Type("step 0.5");
            Assert.Equal(Color.green, image.color);

            // A new run: its survivors are named after the channel's viewers.
            World.Type("press Canvas/New Run", "step 0.5", "press Canvas/Meta Tree/confirmButton", "step 2");
            Assert.All(RunStateFactory.Instance.Characters, c => Assert.Equal("viewer1", c.Representation.FirstName));

            // The day's mission: the chat votes over the cards (a viewer once; a card not dealt counts for none); the most
            // voted card is taken when the time is up.
            World.Type("press Canvas/Base/Start", "step 1");
            var cards = World.Find("Canvas/Missions/Cards").GetComponentsInChildren<MissionCard>();
            WaitFor(() => Array.Exists(chat.ToArray(), l => l.StartsWith("streamer: Type !vote")));
            // While the chat votes the cards take no press, and the missions' header counts the voting's time down.
            Assert.Contains("is hidden", World.Type("press Canvas/Missions/Cards/MissionCard(Clone)"));
            Assert.Matches("Header \"VOTING IN PROGRESS \\(\\d+S\\)\"", World.Type("show Canvas/Missions/Header"));
            foreach (var line in new[] { "viewer1: !vote 2", "viewer1: !vote 1", "viewer2: !vote 9", "viewer3: !vote 2" })
                TwitchChat.Type(line);
            WaitFor(() =>
            {
                EngineLoop.Step(0.001f);
                return cards[1].Votes == 2;
            });
            Assert.Equal(2, Array.ConvertAll(cards, c => c.Votes).Sum());
            var game = RAGameManager.FindInstance();
            IMission chosen = null;
            game.OnMissionSelected += () => chosen = game.MissionManager.SelectedMission;
            var remaining = Object.FindObjectOfType<VotingManager>().CurrentVotingEvent.RemainingVoteTime;
            World.Type("step " + Math.Floor(remaining - 1));
            Assert.Null(chosen);
            World.Type("step 3"); // the time is up, and the panel has closed
            Assert.Same(cards[1].Mission, chosen);
        }
        finally
        {
            TwitchChat.Stop();
            TwitchChat.Show = Console.WriteLine;
            Environment.SetEnvironmentVariable("TWITCH_IRC_PORT", null);
            Environment.SetEnvironmentVariable("TWITCH_CHATTERS_URL", null);
        }
    }
}
