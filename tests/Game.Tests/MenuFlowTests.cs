// Jobs J01–J07: menu and run flow.
using UnityEngine;
using Xunit;
using ZENRIVAN.SaveX;

public class MenuFlowTests
{
    [Fact]
    public void J07_IntroMoviesSkippableOnceSeen()
    {
        World.Fresh();
        World.Load(Host.Scenes.Intro);
        int finished = 0;
        Object.FindObjectOfType<MoviePlayer>().onIntroFinished.AddListener(() => finished++);

        Input.SetKey(KeyCode.Space, true);
        EngineLoop.Run(1f);
        Assert.Equal(0, finished);
        EngineLoop.Run(6f);
        Assert.Equal(1, finished);
        Assert.Equal(1, SaveFactory.SaveFile.GetInt("HasViewedIntroMovies"));

        World.Load(Host.Scenes.Intro);
        Object.FindObjectOfType<MoviePlayer>().onIntroFinished.AddListener(() => finished++);
        Input.SetKey(KeyCode.Space, false);
        for (int i = 0; i < 2; i++)
        {
            Input.SetKey(KeyCode.Space, true);
            EngineLoop.Step(0.1f);
            Input.SetKey(KeyCode.Space, false);
            EngineLoop.Step(0.1f);
        }
        Assert.Equal(2, finished);
    }
}
