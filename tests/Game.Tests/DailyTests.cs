// Job J05: the daily challenge, from the daily server's seed to the day's board.
using System.Linq;
using UnityEngine;
using Xunit;

public class DailyTests
{
    [Fact]
    public void J05_DailyChallenge()
    {
        var noServer = Host.Scenes.DailyInfoProvider;
        Host.Scenes.DailyInfoProvider = DailyServer.Start(0);
        try
        {
            World.Fresh();
            var errors = MenuTestsErrors.Collect();
            World.ReturningPlayer();
            World.Load(Host.Scenes.MainMenu);

            // The panel shows the day's item, power, survivors and leader buffs, once the server has answered.
            for (int i = 0; i < 3000 && DailyModeController.Instance.CurrentDailyModeInformation == null; i++) World.Type("step 0.02");
            var day = DailyModeController.Instance.CurrentDailyModeInformation;
            Assert.Contains("New", World.Type("show Canvas/Daily")); // the day's challenge not yet seen
            // Still not seen when the menu comes back from a run begun and left.
            World.Type("press Canvas/New Run", "step 0.5", "press Canvas/Meta Tree/confirmButton", "step 2", "action Menu", "step 0.5",
                "press Canvas/Pause Menu/Panel/Back To Menu", "step 0.5", "press Popup/Confirm", "step 2");
            Assert.Contains("New", World.Type("show Canvas/Daily"));
            var shown = World.Type("press Canvas/Daily", "step 1", "show Canvas/Daily Mode");
            Assert.Contains("Time Remaining \"Ends in", shown);
            Assert.Equal(System.DateTime.UtcNow.Date, day.StartTime.Date);
            foreach (var name in new[] { day.Item.Name, day.Power.Name }.Concat(day.StartSkins.Select(s => s.Name)).Concat(day.LeaderBuffs.Select(b => b.Name)))
                Assert.Contains("Name \"" + name.ToUpper() + "\"", shown);

            // The daily run: the day's seed and survivors, the day's power and item in the first slots; its score goes to the
            // day's board as its first day starts.
            World.Type("press Canvas/Daily Mode/Start", "step 2");
            Assert.Equal(day.seed, RunStateFactory.Instance.RandomGeneratorForRun.Seed);
            Assert.Equal(day.StartSkins.Select(s => s.Id), RunStateFactory.Instance.Characters.Select(c => c.Representation.SkinId));
            Assert.Equal((day.Power.Name.ToUpper(), day.Item.Name.ToUpper()), MenuTests.FirstSlots());
            Assert.False(World.Find("Prestige/Year Button").activeSelf); // no year paid on a daily run
            World.StartDay();
            World.Type("action Menu", "step 0.5", "press Canvas/Pause Menu/Panel/Back To Menu", "step 0.5", "press Popup/Confirm", "step 2");

            // A second start is warned of the score on the board; the day before has none.
            shown = World.Type("press Canvas/Daily", "step 2", "show Canvas/Daily Mode");
            Assert.Contains("Existing Score", shown);
            Assert.DoesNotContain("New", World.Type("show Canvas/Daily"));
            Assert.Contains("Own Score(Clone)", shown);
            shown = World.Type("press Canvas/Daily Mode/Board/Day/Previous", "step 1", "show Canvas/Daily Mode/Board");
            Assert.Contains("No Scores(Clone)", shown);
            Assert.Contains(day.StartTime.AddDays(-1).ToString("d", I2.Loc.LocalizationManager.CurrentCulture), shown);
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }
        finally
        {
            DailyServer.Stop();
            Host.Scenes.DailyInfoProvider = noServer;
        }
    }
}
