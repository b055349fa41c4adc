// The typed start: what a player's hands and eyes do through host/Commands.cs (press, hover, type, show, quit; the
// mouse wheel, buttons of hidden panels, pointing again after a prompt).
using System.Linq;
using UnityEngine;
using Xunit;

public class CommandsTests
{
    [Fact]
    public void TypedSession_PressHoverTypeClickShowQuit()
    {
        World.Fresh();
        World.ReturningPlayer();
        World.Load(Host.Scenes.MainMenu);

        // A toggle flips, an input field takes what is typed, and the screen shows both.
        var shown = World.Type("press Canvas/Settings Button", "step 0.5", "press Canvas/Settings Menu/Panel/Main/Screen Shake", "press Canvas/Twitch/Use", "type Canvas/Twitch/Options/UserName = viewer", "show Canvas");
        Assert.Contains("Screen Shake [off]", shown);
        Assert.Contains("UserName [field \"viewer\"]", shown);

        // Pointing at an icon highlights it; pointing at another moves the highlight.
        World.Type("press Canvas/Encyclopedia Button", "step 1");
        const string page = "Canvas/Encyclopedia Holder/Encyclopedia/";
        World.Type("hover " + page + "rightPage/Encyclopedia Icon(Clone)");
        Assert.Contains("HighLightObject", World.Type("show " + page + "rightPage"));
        World.Type("hover " + page + "leftPage/Encyclopedia Icon(Clone)");
        Assert.DoesNotContain("HighLightObject", World.Type("show " + page + "rightPage"));
        Assert.Contains("HighLightObject", World.Type("show " + page + "leftPage"));

        // Quit ends the session as the engine does: the game saves, and the next start has the setting as left.
        Assert.False(Host.Commands.Run("quit", System.IO.TextWriter.Null));
        World.Restart();
        EngineLoop.Reset();
        World.Load(Host.Scenes.MainMenu);
        Assert.Contains("Screen Shake [off]", World.Type("press Canvas/Settings Button", "step 0.5", "show Canvas/Settings Menu"));
    }

    [Fact]
    public void TypedBase_HiddenButtonsPointingAgainWheelAndBars()
    {
        World.StartRun(5);
        // A weapon card pointed at, its sale cancelled: once the prompt no longer covers it, the card is pointed at again
        // and sold without pointing elsewhere first.
        const string panel = "BaseUI/Canvas/CharacterPanel/CharacterPortrait(Clone)", card = "BaseUI/Canvas/WeaponInventoryPanel/Content/WeaponCard(Clone)";
        World.Type($"press {panel}", "step 0.5", $"press {card}", "step 0.5", $"press {panel}#2", "step 0.5", $"hover {card}#2",
            "action SellWeapon", "step 0.5", "press Popup/Cancel", "step 0.5", "action SellWeapon", "step 0.5", "press Popup/Confirm", "step 0.5");
        Assert.Contains("amountField \"9\"", World.Type("show BaseUI/Canvas/PartsBalance"));
        Assert.Null(World.Find(card + "#2"));

        // A button on a panel that isn't shown is refused, as a missing one is.
        Assert.StartsWith("error: ", World.Type("press Canvas/Settings Menu/Panel/Main/Back"));
        // The survivors' XP bars show their value; the wheel leaves the base's fixed view as it is.
        Assert.Contains("characterExpBar [bar 0]", World.Type("show BaseUI/Canvas/CharacterPanel"));
        Assert.Equal("Main Camera [zoom 5]", World.Type("wheel 1", "show Main Camera").Trim());
    }

}
