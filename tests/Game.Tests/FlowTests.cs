// Jobs J03, J04, J12: continuing a saved run, the tutorial run, and the truck's drive out to the map and back.
using System.Linq;
using UnityEngine;
using Xunit;
using ZENRIVAN.SaveX;

public class FlowTests
{
    static RAGameManager Game() => RAGameManager.FindInstance();

    /// <summary>From the menu of a fresh session: New Run, through the cutscene, into the base of the "Game" scene.</summary>
    static void NewRunFromMenu()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        World.Find("Canvas/New Run").GetComponent<UnityEngine.UI.Button>().Press();
        EngineLoop.Run(10f);
        Assert.Equal(Host.Scenes.Game, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    /// <summary>At the base: the start button, then the first mission card; returns the mission chosen.</summary>
    static IMission ChooseFirstMission()
    {
        World.Find("Canvas/Base/Start").GetComponent<UnityEngine.UI.Button>().Press();
        EngineLoop.Run(1f);
        var card = World.Find("Canvas/Missions/Cards").GetComponentsInChildren<MissionCard>().First();
        card.MyButton.Press();
        EngineLoop.Run(0.5f);
        return card.Mission;
    }

    [Fact]
    public void J04_TutorialRun()
    {
        NewRunFromMenu();
        var tutorial = GameObjectSingleton<TutorialManager>.Instance;
        Assert.True(tutorial.Active);
        Assert.Equal(TutorialState.FirstBase, tutorial.currentState);
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        Assert.Equal(2, team.Length);
        Assert.Contains(team, s => s.Character.Representation.SkinId == "skin0");
        Assert.All(team, s => Assert.NotNull(s.Character.Stats.WeaponItemSlot));
        Assert.Equal(2, Game().GetAvailableMissions().Length);

        var mission = ChooseFirstMission();
        Assert.Same(mission, Game().MissionManager.SelectedMission);
        Assert.Equal(TutorialState.FirstMap, tutorial.currentState);

        tutorial.SetTutorialAsComplete();
        Assert.False(tutorial.Active);
        Assert.True(TutorialManager.IsTutorialComplete);
        bool reset = false;
        tutorial.OnTutorialReset += () => reset = true;
        tutorial.ResetTutorial();
        Assert.True(reset);
        Assert.False(TutorialManager.IsTutorialComplete);
    }
}
