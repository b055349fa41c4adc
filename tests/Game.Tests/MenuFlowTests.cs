// Jobs J07 and J04 (the menu's side): the intro movies, then the menu; the credits; the meta tree's hints after the tutorial
// and the tutorial's reset.
using Xunit;

public class MenuFlowTests
{
    [Fact]
    public void J07_IntroMoviesThenMenuAndCredits()
    {
        // The start's first scene: the movies can't be skipped the first time; once they have played, the menu opens.
        World.Fresh();
        World.Load(Host.Scenes.Intro);
        World.Type("key Space", "step 1", "key Space", "step 1");
        Assert.Equal(Host.Scenes.Intro, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        World.Type("step 6");
        Assert.Equal(Host.Scenes.MainMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        // On the next start a key skips each movie.
        World.Reboot();
        World.Load(Host.Scenes.Intro);
        World.Type("key Space", "step 0.2", "key Space", "step 2");
        Assert.Equal(Host.Scenes.MainMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        // The credits hide the menu and show the credited people one after another, until skipped.
        World.Type("press Canvas/Credits", "step 1");
        Assert.False(World.Find("Canvas").activeSelf);
        var first = World.Type("show Credits Panel/Panel/Credit");
        Assert.Contains("Name \"", first);
        Assert.NotEqual(first, World.Type("step 3", "show Credits Panel/Panel/Credit"));
        World.Type("press Credits Panel/Panel/Skip", "step 1");
        Assert.True(World.Find("Canvas").activeSelf);
        Assert.DoesNotContain("Skip", World.Type("show Credits Panel"));
    }

    [Fact]
    public void J04_SpecializationHintsThenResetTutorial()
    {
        // A player just past the tutorial: New Run opens the meta tree, where the teacher explains the specializations.
        World.Fresh();
        World.ReturningPlayer();
        ZENRIVAN.SaveX.SaveFactory.SaveFile.SetInt(TutorialManager.SpecSaveKey, 0); // the meta tree's hints not seen yet
        var errors = MenuTestsErrors.Collect();
        World.Load(Host.Scenes.MainMenu);
        World.Type("press Canvas/New Run", "step 3");
        Assert.Contains("walkthrough_specialization_start\"", World.Type("show Canvas/TeacherBubble"));
        World.Type("key Mouse0", "step 3");
        Assert.Contains("walkthrough_specialization_end\"", World.Type("show Canvas/TeacherBubble"));
        World.Type("key Mouse0", "step 2");
        Assert.DoesNotContain("walkthrough", World.Type("show Canvas/TeacherBubble"));
        World.Type("press Canvas/Meta Tree/confirmButton", "step 2");
        Assert.Equal(Host.Scenes.Game, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(GameObjectSingleton<TutorialManager>.Instance.Active);

        // Back in the menu the settings reset the tutorial: the next New Run plays the tutorial again.
        World.Type("action Menu", "step 0.5", "press Canvas/Pause Menu/Panel/Back To Menu", "step 2");
        Assert.True(World.Find("Canvas/Daily").activeSelf);
        World.Type("press Canvas/Settings Button", "step 0.5", "press Canvas/Settings Menu/Panel/Main/Reset Tutorial", "step 0.5", "press Popup/Confirm", "step 0.5");
        World.Type("press Canvas/Settings Menu/Panel/Main/Back", "step 0.5");
        Assert.False(World.Find("Canvas/Daily").activeSelf); // until the tutorial is done again
        World.Type("press Canvas/New Run", "step 2");
        Assert.Equal(Host.Scenes.Game, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.True(GameObjectSingleton<TutorialManager>.Instance.Active);
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }

    [Fact]
    public void J04_HelpPagesTurn()
    {
        // The HUD's help button: the squad's pages, one after another, the game paused until the last is read.
        World.StartRun(1);
        World.Type("press Canvas/Help/Button", "step 1");
        Assert.Contains("Page \"1/2\"", World.Type("show Canvas/Tutorial Bubble"));
        Assert.Equal(0f, UnityEngine.Time.timeScale);
        World.Type("press Canvas/Tutorial Bubble/Next", "step 1");
        var second = World.Type("show Canvas/Tutorial Bubble");
        Assert.Contains("Page \"2/2\"", second);
        Assert.Contains("TUTORIALS/SQUAD_REGROUP_HOLD", second);
        World.Type("press Canvas/Tutorial Bubble/Next", "step 1");
        Assert.Equal(1f, UnityEngine.Time.timeScale);
        Assert.False(World.Find("Canvas/Help").activeSelf);
    }
}
