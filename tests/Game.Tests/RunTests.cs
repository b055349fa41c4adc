// Jobs J24, J26: the end of a day on the map — recalled and won, or the whole team dead and the run lost.
using System.Linq;
using System.Reflection;
using MapGeneration;
using UnityEngine;
using Xunit;

public class RunTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    [Fact]
    public void J24_RecallAndWinTheDay()
    {
        var survivor = World.EnterDay(6, withTruck: true);
        var game = Game();
        var recall = Object.FindObjectOfType<BackToTruckManager>();
        int won = -1;
        game.WaveWon += wave => won = wave;
        var button = Resources.FindObjectsOfTypeAll<UnityEngine.UI.Button>().Single(b => b.name == "BackToTruckButton");
        EngineLoop.Run(30f);
        button.Press();
        EngineLoop.Run(6f);
        Assert.Equal(-1, won);
        Assert.True(recall.CooldownRemaining < 30f);

        EngineLoop.Run(30f);
        button.Press();
        EngineLoop.Run(2f);
        Assert.Equal(-1, won);
        EngineLoop.Run(3f);
        Assert.Equal(1, won);
        Assert.False(game.WaveInfo.IsWaveRunning);
        Assert.False(survivor.IsVisible);
        Assert.Equal(recall.InitialCooldown, recall.CooldownRemaining);
    }

    [Fact]
    public void J26_LoseTheRun()
    {
        var survivor = World.EnterDay(4);
        var game = Game();
        Assert.Same(survivor, Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Single());
        var save = (ZENRIVAN.SaveX.SaveFactory.SaveFile as ES3SaveFile).ES;
        save.Save("runState", "a run in progress");
        RunRatingStatsFactory.ResetInstance();
        var rater = (RunRater)typeof(RAGameManager).GetField("runRater", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
        ((ChillRating)rater.OrderedRatables.Single()).Chill(120);
        int score = rater.FinalScore;
        var leveling = GameObjectSingleton<RunSpecializationSelection>.Instance.CurrentRunSpecialization.Leveling;
        long experience = leveling.Experience;
        bool? finished = null;
        game.GameFinished += won => finished = won;

        survivor.DealDamage(new Damage { damage = 4, damageType = DamageType.Starvation });
        EngineLoop.Run(1f);
        Assert.Null(finished);

        survivor.DealDamage(new Damage { damage = survivor.Character.Stats.CurrentHealth, damageType = DamageType.Starvation });
        EngineLoop.Run(1f);
        Assert.False(finished);
        Assert.False(game.WaveInfo.IsWaveRunning);
        Assert.Null(game.MissionManager.SelectedMission);
        Assert.False(save.KeyExists("runState"));

        // The end-game panel shows the defeat and the day, then the run's rating; the run specialization gained its score as XP.
        EngineLoop.Run(8f);
        Assert.True(World.Find("Canvas/EndGamePanel/defeatObject").activeSelf);
        Assert.False(World.Find("Canvas/EndGamePanel/victoryObject").activeSelf);
        Assert.Equal("DAY 1", World.Find("Canvas/EndGamePanel/currentDayField").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(90, score); // 60 chill points, +50% on the scene's difficulty
        Assert.Equal("90", World.Find("Canvas/RatingPanel/content/FinalScore/scoreTextField").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal(score, leveling.Experience - experience);
        Assert.True(save.KeyExists("runSpecializationProgress_standard"));

        // Back to the menu.
        World.Find("Canvas/EndGamePanel/BackToMenuButton").GetComponent<UnityEngine.UI.Button>().Press();
        EngineLoop.Run(3f);
        Assert.Equal(Host.Scenes.MainMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
