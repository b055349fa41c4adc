// Job J07: the intro movies, then the menu; the credits.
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
}
