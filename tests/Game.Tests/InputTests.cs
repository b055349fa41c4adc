// Jobs J17, J54: the player's input — directing the squad with the mouse, and a controller driving buttons and panels.
using System.Linq;
using MapGeneration;
using UnityEngine;
using Xunit;

public class InputTests
{
    /// <summary>A returning player's first day of a new run, its team unloaded on the map.</summary>
    static (ShootAtPlayerTarget control, CharacterBehaviour[] team) EnterSquadDay(int seed)
    {
        World.StartRun(seed);
        World.StartDay();
        return (Object.FindObjectOfType<ShootAtPlayerTarget>(), Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam);
    }

    [Fact]
    public void J17_DirectTheSquad()
    {
        var (control, team) = EnterSquadDay(5);
        var tactic = Object.FindObjectOfType<SquadRegroupTactic>();
        var clicker = Object.FindObjectOfType<WorldMouseClicker>();
        int started = 0, ended = 0;
        control.ForcedMovementStarted += () => started++;
        control.ForcedMovementEnded += () => ended++;
        var start = team[0].Position;

        // Hold the left mouse button at the right edge of the screen: the camera pans that way, the squad follows the point.
        World.Type("mouse 1900 540", "key Mouse0 down", "step 8");
        var held = clicker.FindWorldPositionAtScreenTarget(Input.mousePosition);
        Assert.Equal(1, started);
        Assert.All(team, s => Assert.False(s.Autonomous));
        Assert.True(Vector2.Distance(start, held) > 6f);
        Assert.All(team, s => Assert.InRange(Vector2.Distance(s.Position, held), 0f, 1.5f));

        // Release: the squad regroups around the held point and stays there on its own, but for a zombie drawing it into a fight.
        World.Type("key Mouse0 up", "step 5");
        Assert.Equal(1, ended);
        Assert.True(tactic.Activated);
        Assert.Equal((Vector2)held, (Vector2)tactic.RegroupToken.Position);
        Assert.All(team, s => Assert.True(s.Autonomous));
        Assert.All(team, s => Assert.True(s.CurrentTarget is IEnemy || Vector2.Distance(s.Position, held) <= tactic.RegroupToken.Radius));
        Assert.Contains(team, s => s.CurrentTarget == (ICharacterTarget)tactic.RegroupToken);

        // Panned away, the second survivor's portrait button brings the view back to where that survivor stood (it may fight on).
        World.Type("action UIHorizontal -1", "step 2", "action UIHorizontal 0", "step 0.5");
        Vector2 View() => Camera.main.transform.position;
        Vector2 pressedAt = team[1].Position;
        Assert.True(Vector2.Distance(View(), pressedAt) > 5f);
        World.Type("press BaseUI/Canvas/CharacterPanel/CharacterPortrait(Clone)#2/gameplayButton", "step 1");
        Assert.InRange(Vector2.Distance(View(), pressedAt), 0f, 2f);
    }

    [Fact]
    public void HoldingAttackFiresAtThePointWithoutMoving()
    {
        var (control, team) = EnterSquadDay(9);
        var clicker = Object.FindObjectOfType<WorldMouseClicker>();
        bool? shooting = null;
        control.OnShootingStateUpdated += s => shooting = s;

        // The team may come off the truck fighting: held at the point, the attack goes on until every survivor has fired its
        // clip empty and reloaded; then the shots of 3 seconds are counted.
        World.Type("mouse 1440 540", "action AttackPosition down", "step 0.5");
        var reloaded = team.Select(s => false).ToArray();
        for (int i = 0; i < team.Length; i++) { int n = i; team[n].Character.Stats.WeaponItemSlot.IsReloading += () => reloaded[n] = true; }
        bool Ready(int n) { var weapon = team[n].Character.Stats.WeaponItemSlot; return reloaded[n] && weapon.CurrentAmmoInClip >= weapon.AmmoInClip - 1; }
        for (int i = 0; i < 40 && !Enumerable.Range(0, team.Length).All(Ready); i++) World.Type("step 0.25");
        var start = team.Select(s => s.Position).ToArray();
        var shots = team.Select(s => 0).ToArray();
        for (int i = 0; i < team.Length; i++) { int n = i; team[n].Character.Stats.WeaponItemSlot.HasShot += () => shots[n]++; }
        World.Type("step 3");
        var point = clicker.FindWorldPositionAtScreenTarget(Input.mousePosition);
        Assert.True(shooting);
        Assert.Equal(start.Select(p => (Vector2)p), team.Select(s => (Vector2)s.Position));
        Assert.All(team, s => Assert.Equal((Vector2)point, s.GetComponent<FightHandler>().LastFoughtPosition));
        Assert.All(shots, n => Assert.InRange(n, 4, 6));

        World.Type("action AttackPosition up", "step 1");
        Assert.False(shooting);
        Assert.All(team, s => Assert.True(s.Autonomous));
    }

    [Fact]
    public void J54_ControllerInput()
    {
        World.Fresh();
        World.ReturningPlayer();
        World.Load(Host.Scenes.MainMenu);
        var events = UnityEngine.EventSystems.EventSystem.current;
        var settings = Object.FindObjectOfType<SettingsMenu>();
        World.Type("mouse 10 10", "step 0.5");
        Assert.Null(events.currentSelectedGameObject);

        // A pad takes over: the menu's default button is selected; the pad moves down the column to Settings and presses it.
        World.Type("pad UIVertical 0", "step 0.1");
        Assert.Same(World.Find("Canvas/New Run"), events.currentSelectedGameObject);
        for (int i = 0; i < 3; i++) World.Type("pad UIVertical -1", "pad UIVertical 0");
        World.Type("pad UISubmit", "step 0.5");
        Assert.True(settings.IsExpanded);
        Assert.Same(World.Find("Canvas/Settings Menu/Panel/Main/Music"), events.currentSelectedGameObject);

        // Cancel closes the panel and selects its button again; "Menu" presses the button (but not while the panel is open).
        World.Type("pad UICancel", "step 0.5");
        Assert.False(settings.IsExpanded);
        Assert.Same(World.Find("Canvas/Settings Button"), events.currentSelectedGameObject);
        World.Type("pad Menu", "step 0.5", "pad Menu", "step 0.5");
        Assert.True(settings.IsExpanded);

        // The language's dropdown: submit opens its list on the chosen option, down moves to the next, submit picks it.
        const string language = "Canvas/Settings Menu/Panel/Main/Language";
        try
        {
            for (int i = 0; i < 4; i++) World.Type("pad UIVertical -1", "pad UIVertical 0");
            Assert.Contains("Item 0: ENGLISH [on]", World.Type("pad UISubmit", "show " + language));
            World.Type("pad UIVertical -1", "pad UIVertical 0", "pad UISubmit", "step 0.5");
            Assert.Equal("German", I2.Loc.LocalizationManager.CurrentLanguage);
            Assert.Equal("Language [choice 1: DEUTSCH]", World.Type("show " + language).Trim()); // the list closed
            Assert.Same(World.Find(language), events.currentSelectedGameObject);
        }
        finally { I2.Loc.LocalizationManager.CurrentLanguage = "English"; }

        // Back in the menu, New Run opens the meta tree, and the pad's StartGame starts the run from it.
        World.Type("pad UICancel", "step 0.5");
        for (int i = 0; i < 3; i++) World.Type("pad UIVertical 1", "pad UIVertical 0");
        Assert.Same(World.Find("Canvas/New Run"), events.currentSelectedGameObject);
        World.Type("pad UISubmit", "step 1");
        Assert.True(Object.FindObjectOfType<MetaTreePanel>().IsExpanded);
        World.Type("pad StartGame", "step 2");
        Assert.Equal(Host.Scenes.Game, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);

        // At the base of the run the pad's panel shortcut selects a survivor (down moves to the next), whose upgrade takes
        // one of the ten food.
        World.Type("pad SelectPanelModifier down", "pad SelectCharacterPanel", "pad SelectPanelModifier up", "step 1",
            "pad UIVertical -1", "pad UIVertical 0", "step 0.5", "pad UpgradeBaseItem", "step 2");
        Assert.Contains("characterLevelText \"2\"", World.Type("show BaseUI/Canvas/CharacterPanel"));
        Assert.Contains("amountField \"9\"", World.Type("show BaseUI/Canvas/FoodBalance"));

        // The pad's StartGame opens the missions with a card selected, which the pad picks. On the map the pad pans the view's
        // middle onto the bin nearest the truck: the loot glyph shows, and UseLooter sends a survivor to loot it.
        World.Type("pad StartGame", "step 1");
        Assert.Same(World.Find("Canvas/Missions/Cards/MissionCard(Clone)"), UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject);
        World.Type("pad UISubmit");
        var game = RAGameManager.FindInstance();
        for (int i = 0; i < 30 && !game.WaveInfo.IsWaveRunning; i++) World.Type("step 0.5");
        World.Type("step 3");
        var camera = Camera.main;
        var bin = Object.FindObjectsOfType<SearchableContainer>().OrderBy(b => Vector2.Distance(b.transform.position, camera.transform.position)).First();
        Assert.Equal("PadGlyphs\n  LootGlyph", World.Type("show Canvas/PadGlyphs").Replace("\r", "").Trim());
        for (int i = 0; i < 100 && !bin.GetComponent<Collider2D>().OverlapPoint(camera.ScreenToWorldPoint(WorldMouseClicker.ScreenCenterPosition())); i++)
        {
            var off = (camera.WorldToScreenPoint(bin.transform.position) - WorldMouseClicker.ScreenCenterPosition()) / 500f;
            World.Type(System.FormattableString.Invariant($"pad UIHorizontal {Mathf.Clamp(off.x, -1f, 1f)}"), System.FormattableString.Invariant($"pad UIVertical {Mathf.Clamp(off.y, -1f, 1f)}"), "step 0.05");
        }
        World.Type("pad UIHorizontal 0", "pad UIVertical 0", "step 0.5");
        Assert.Contains("LootGlyph\n    Glyph", World.Type("show Canvas/PadGlyphs").Replace("\r", ""));
        World.Type("pad UseLooter");
        for (int i = 0; i < 30 && !bin.WasLootet; i++) World.Type("step 0.5");
        Assert.True(bin.WasLootet);

        // UseAirStrike, let go, strikes at the view's middle for the basic energy (its cooldown shows), but not while
        // SelectSpecialPower is held: that picks a slot's power. The glyphs go once the mouse is in use.
        const string cooldown = "BasicPowers/UsableToggle(Clone)/Cooldown/text";
        World.Type("pad SelectSpecialPower down", "pad UseAirStrike", "step 0.5");
        Assert.Equal("text", World.Type("show " + cooldown).Trim());
        World.Type("pad SelectSpecialPower up", "pad UseAirStrike", "step 0.5");
        Assert.Matches("text \"\\d+\"", World.Type("show " + cooldown));
        World.Type("mouse 10 10", "step 0.5");
        Assert.False(World.Find("Canvas/PadGlyphs").activeSelf);
    }
}
