// Jobs J17, J54: the player's input — directing the squad with the mouse, and a controller driving buttons and panels.
using System.Linq;
using MapGeneration;
using UnityEngine;
using Xunit;

public class InputTests
{
    /// <summary>A fresh session in the Game scene with the truck and the squad controls, one squad survivor in the run's team,
    /// and the first mission's day running: the day driver has driven the truck in and unloaded the survivor by it.</summary>
    static (ShootAtPlayerTarget control, CharacterBehaviour survivor) EnterSquadDay(int seed, float gunDamage = 0f)
    {
        World.Fresh();
        World.NewRun(seed);
        World.Load(Host.Scenes.Game);
        Host.Scenes.Quiet();
        var control = Object.FindObjectOfType<ShootAtPlayerTarget>();
        var survivor = Host.Scenes.SquadSurvivor(10, gunDamage);
        var truck = Object.FindObjectOfType<SurvivorTruck>();
        var game = RAGameManager.FindInstance();
        bool unloading = false;
        truck.OnStartedUnloadingCharacters += () => unloading = true;
        EngineLoop.Step(1f / 60f);
        game.StartSpecificMission(game.GetAvailableMissions()[0]);
        for (int i = 0; i < 600 && !(game.WaveInfo.IsWaveRunning && unloading && survivor.IsVisible); i++) EngineLoop.Step(1f / 60f);
        Assert.True(game.WaveInfo.IsWaveRunning);
        Assert.True(survivor.IsVisible);
        EngineLoop.Run(1f); // the survivor jumps out and lands by the truck
        return (control, survivor);
    }

    [Fact]
    public void J17_DirectTheSquad()
    {
        var (control, survivor) = EnterSquadDay(17);
        var tactic = Object.FindObjectOfType<SquadRegroupTactic>();
        var clicker = Object.FindObjectOfType<WorldMouseClicker>();
        int started = 0, ended = 0;
        control.ForcedMovementStarted += () => started++;
        control.ForcedMovementEnded += () => ended++;
        var start = survivor.Position;

        // Hold the left mouse button at the right edge of the screen: the camera pans that way, the squad follows the point.
        Rewired.HostInput.SetLastActiveController(Rewired.ControllerType.Mouse);
        Input.SetMousePosition(new Vector3(1900, 540, 0));
        Input.SetMouseButton(0, true);
        EngineLoop.Run(12f);
        var held = clicker.FindWorldPositionAtScreenTarget(Input.mousePosition);
        Assert.Equal(1, started);
        Assert.False(survivor.Autonomous);
        Assert.True(Vector2.Distance(start, held) > 6f);
        Assert.InRange(Vector2.Distance(survivor.Position, held), 0f, 1f);

        // Release: the squad regroups around the held point and stays there on its own.
        Input.SetMouseButton(0, false);
        EngineLoop.Run(5f);
        Assert.Equal(1, ended);
        Assert.True(tactic.Activated);
        Assert.Equal((Vector2)held, (Vector2)tactic.RegroupToken.Position);
        Assert.True(survivor.Autonomous);
        Assert.Same(tactic.RegroupToken, survivor.CurrentTarget);
        Assert.InRange(Vector2.Distance(survivor.Position, held), 0f, tactic.RegroupToken.Radius);
    }

    [Fact]
    public void HoldingAttackFiresAtThePointWithoutMoving()
    {
        var (control, survivor) = EnterSquadDay(2, gunDamage: 5f);
        var clicker = Object.FindObjectOfType<WorldMouseClicker>();
        var weapon = survivor.Character.Stats.WeaponItemSlot;
        bool? shooting = null;
        control.OnShootingStateUpdated += s => shooting = s;
        var start = survivor.Position;

        Rewired.HostInput.SetLastActiveController(Rewired.ControllerType.Mouse);
        Input.SetMousePosition(new Vector3(1440, 540, 0));
        Rewired.HostInput.SetButton("AttackPosition", true);
        EngineLoop.Run(3.5f);
        var point = clicker.FindWorldPositionAtScreenTarget(Input.mousePosition);
        Assert.True(shooting);
        Assert.Equal((Vector2)start, (Vector2)survivor.Position);
        Assert.Equal((Vector2)point, survivor.GetComponent<FightHandler>().LastFoughtPosition);
        Assert.InRange(weapon.CurrentAmmoInClip, 6, 7);

        Rewired.HostInput.SetButton("AttackPosition", false);
        EngineLoop.Run(1f);
        Assert.False(shooting);
        Assert.True(survivor.Autonomous);
    }

    static void Tap(string action)
    {
        Rewired.HostInput.SetButton(action, true);
        EngineLoop.Step(1f / 60f);
        Rewired.HostInput.SetButton(action, false);
        EngineLoop.Run(0.5f);
    }

    [Fact]
    public void J54_ControllerInput()
    {
        World.Fresh();
        World.Load(Host.Scenes.MainMenu);
        var settings = Object.FindObjectOfType<SettingsMenu>();
        var button = World.Find("Canvas/Settings Button");
        EngineLoop.Run(0.5f);
        Assert.Null(UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

        // A controller takes over: its default button is selected for navigation.
        Rewired.HostInput.SetLastActiveController(Rewired.ControllerType.Joystick);
        EngineLoop.Step(1f / 60f);
        Assert.Same(button, UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);

        // "Menu" presses the button, which opens the panel; pressed again while the panel is open, it is ignored.
        Tap("Menu");
        Assert.True(settings.IsExpanded);
        Tap("Menu");
        Assert.True(settings.IsExpanded);

        // "UICancel" closes the panel; "Menu" opens it again.
        Tap("UICancel");
        Assert.False(settings.IsExpanded);
        Tap("Menu");
        Assert.True(settings.IsExpanded);
    }
}
