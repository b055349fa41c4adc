// Jobs J24, J26: the end of a day on the map — recalled and won, or the whole team dead and the run lost.
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RunTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    [Fact]
    public void J24_RecallAndWinTheDay()
    {
        World.StartRun(6);
        var game = World.StartDay();
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        var recall = Object.FindObjectOfType<BackToTruckManager>();
        var truck = Object.FindObjectOfType<SurvivorTruck>();
        int won = -1;
        game.WaveWon += wave => won = wave;

        // The back-to-truck button shows once its cooldown has passed; before that a press does nothing.
        var button = World.Find("Canvas/BackToTruckButton");
        Assert.False(button.activeInHierarchy);
        World.Type("press Canvas/BackToTruckButton", "step 1");
        Assert.False(truck.IsRecalling);
        for (int i = 0; i < 70 && !button.activeInHierarchy; i++) World.Type("step 1");
        Assert.True(recall.CooldownRemaining <= 0f);

        // The team is led away from the truck (it may still stand by it, nothing having drawn it off). Pressed, the engine
        // starts for three seconds, then the team is recalled: the survivors led to the truck board it, and once all are in
        // the day is won.
        World.HoldMouseOver(truck.transform.position + Vector3.up * 8f, 4f);
        World.Type("press Canvas/BackToTruckButton", "step 2");
        Assert.False(truck.IsRecalling);
        World.Type("step 1.5");
        Assert.True(truck.IsRecalling);
        Assert.Equal(-1, won);
        World.HoldMouseOver(truck.GetComponentInChildren<BaseCharacterTarget>().Position, 4f);

        for (int i = 0; i < 20 && won == -1; i++) World.Type("step 0.5");
        Assert.Equal(1, won);
        Assert.False(game.WaveInfo.IsWaveRunning);
        Assert.All(team, s => Assert.False(s.IsVisible));
        Assert.False(button.activeInHierarchy);
        Assert.Equal(recall.InitialCooldown, recall.CooldownRemaining);
    }

    [Fact]
    public void J26_LoseTheRun()
    {
        World.StartRun(4);
        var game = World.StartDay();
        var save = (ZENRIVAN.SaveX.SaveFactory.SaveFile as ES3SaveFile).ES;
        Assert.True(save.KeyExists("runState"));
        var rater = (RunRater)typeof(RAGameManager).GetField("runRater", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
        var leveling = GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.Leveling;
        long Total() => Enumerable.Range(1, leveling.Level - 1).Sum(l => leveling.expForLevel(l)) + leveling.Experience; // over its levels
        long experience = Total();
        bool? finished = null;
        game.GameFinished += won => finished = won;

        // The squad holds its fire on a far corner of the screen until the zombies have killed the whole team.
        World.Type("mouse 0 0", "action AttackPosition down");
        for (int i = 0; i < 60 && finished == null; i++) World.Type("step 0.5");
        Assert.False(finished);
        Assert.Empty(Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam);
        Assert.False(game.WaveInfo.IsWaveRunning);
        Assert.Null(game.MissionManager.SelectedMission);
        Assert.False(save.KeyExists("runState"));

        // The end-game panel shows the defeat and the day, then the run's rating; the run specialization gained its score as XP.
        World.Type("action AttackPosition up", "step 8");
        Assert.True(World.Find("Canvas/EndGamePanel/defeatObject").activeSelf);
        Assert.False(World.Find("Canvas/EndGamePanel/victoryObject").activeSelf);
        Assert.Equal("DAY 1", World.Find("Canvas/EndGamePanel/currentDayField").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(rater.FinalScore.ToString(), World.Find("Canvas/RatingPanel/content/FinalScore/scoreTextField").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(rater.FinalScore, Total() - experience);
        Assert.True(save.KeyExists("runSpecializationProgress_standard"));
        // Beside the rating the fallen are listed, both of the team, with the day they died; the end panel shows the XP.
        var fallen = World.Type("show Canvas/EndGameSurvivorPanel/content");
        Assert.StartsWith("content\n  deadSurvivorsTitle\n", fallen.Replace("\r", ""));
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(fallen, "NameField \".* - 1</color>\"").Count);
        Assert.DoesNotContain("(hidden)", fallen);
        Assert.Contains($"experienceTextField \"{leveling.Experience}\"", World.Type("show Canvas/EndGamePanel/Experience"));

        // Back to the menu.
        World.Type("press Canvas/EndGamePanel/BackToMenuButton", "step 3");
        Assert.Equal(Host.Scenes.MainMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
