// Jobs J20, J21, J22: powers used on the map, the vending machine, the day's objectives.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PowerTests
{
    static ClickerUsable airstrike;

    /// <summary>A fresh session in the Game scene with the arena, the truck, the basic powers and one survivor; its day
    /// begun and the team let out of the truck. Before the day begins, <paramref name="beforeDay"/> adds its pieces (it is
    /// given the arena's zombie prefab); <paramref name="onMap"/> adds what the generated map holds.</summary>
    static (CharacterBehaviour survivor, StupidEnemy zombie) Enter(int seed, System.Action<StupidEnemy> beforeDay = null, System.Action onMap = null)
    {
        World.Fresh();
        World.NewRun(seed);
        World.Load(Host.Scenes.Game);
        var zombie = Host.Scenes.Fight();
        Host.Scenes.Quiet();
        airstrike = Object.FindObjectOfType<ClickerUsable>(true); // inactive until selected
        beforeDay?.Invoke(zombie);
        var survivorObject = new GameObject("Survivor");
        survivorObject.SetActive(false);
        foreach (var part in new[] { typeof(AIPathDDFast), typeof(LootSack), typeof(LootableProgressLootBehaviour), typeof(FleeToBaseHandler) })
            survivorObject.AddComponent(part);
        var survivor = survivorObject.AddComponent<CharacterBehaviour>();
        survivor.AssignCharacter(new Character(new CharacterStats(10, 1, 1, 1, 1), Host.Scenes.Skinned()));
        survivorObject.SetActive(true);

        // The day's driver dispatches the truck: the survivor boards, the map is generated under the loading screen (what
        // the map holds is added then, before the truck appears on it), the wave starts, the truck drives in and unloads.
        var game = RAGameManager.FindInstance();
        Object.FindObjectOfType<MapGeneration.MapGenerationCoordinator>().MapResized += b => onMap?.Invoke();
        EngineLoop.Step(1f / 60f);
        game.StartSpecificMission(game.GetAvailableMissions()[0]);
        for (int i = 0; i < 600 && !(game.WaveInfo.IsWaveRunning && survivor.IsVisible); i++) EngineLoop.Step(1f / 60f);
        Assert.True(game.WaveInfo.IsWaveRunning);
        Assert.True(survivor.IsVisible);
        EngineLoop.Run(1f);
        return (survivor, zombie);
    }

    /// <summary>The player's click on the map at this world position: right (1) or left (0).</summary>
    static void ClickAt(Vector3 world, int button = 1)
    {
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
        Input.SetMouseButton(button, true);
        EngineLoop.Step(1f / 60f);
        Input.SetMouseButton(button, false);
        EngineLoop.Step(1f / 60f);
    }

    /// <summary>Moves the mouse onto the world position and clicks there with the right button.</summary>
    static void RightClickOn(Vector3 world)
    {
        var screen = Camera.main.WorldToScreenPoint(world);
        World.Type(System.FormattableString.Invariant($"mouse {screen.x} {screen.y}"), "key Mouse1");
    }

    [Fact]
    public void J20_UseAPower()
    {
        World.StartRun(1);
        World.StartDay();
        var airstrike = Object.FindObjectOfType<ClickerUsable>(true);
        var energy = (EnergyType)airstrike.TokenType;
        Assert.Equal(10, energy.AvailableTokens); // full at the day's start
        var zombie = Object.FindObjectsOfType<StupidEnemy>().OrderBy(z => z.Position.magnitude).First();
        RightClickOn(zombie.Position); // no power selected: the click does nothing
        Assert.Equal(10, energy.AvailableTokens);

        World.Type("press BasicPowers/UsableToggle(Clone)");
        Assert.Same(airstrike, Object.FindObjectOfType<UsableManager>().CurrentActiveUsable);
        RightClickOn(zombie.Position);
        Assert.Equal(0, energy.AvailableTokens);
        World.Type("step 1");
        Assert.True(zombie.IsCompletelyDamaged);

        World.Type("step 2");
        Assert.InRange(energy.AvailableTokens, 2, 3);
        int refused = 0;
        airstrike.OnNotEnoughEnergy += () => refused++;
        RightClickOn(Vector3.zero);
        Assert.Equal(1, refused);
        World.Type("step 10");
        Assert.Equal(10, energy.AvailableTokens);
    }

    [Fact]
    public void J22_DayObjectives()
    {
        World.StartRun(2);
        World.StartDay();
        var system = Object.FindObjectOfType<MissionBasedObjectiveSysten>();
        var houses = Object.FindObjectsOfType<LootableHouse>();
        var objective = system.CurrentObjectives.Single(); // no survivor waits on this map: only the houses to loot
        Assert.Equal(new[] { 2, 2 }, new[] { houses.Length, objective.Quantity });
        Assert.Contains("\"• objectives/loot_houses\"", World.Type("show Canvas/DayObjectives"));
        int completions = 0;
        system.OnAllObjectivesComplete += () => completions++;

        foreach (var (house, shown) in houses.Zip(new[] { "\"1/2\"", "objectives/loot_houses" }))
        {
            World.PanTo(house.gameObject);
            World.Type($"click {World.PathOf(house.gameObject)}");
            for (int i = 0; i < 30 && !house.WasLootet; i++) World.Type("step 0.5");
            Assert.Contains(shown, World.Type("show Canvas/DayObjectives"));
        }
        Assert.True(objective.Completed);
        Assert.Equal(1, completions);
        Assert.Empty(system.CurrentObjectives);
        Assert.DoesNotContain("/2", World.Type("show Canvas/DayObjectives")); // its count goes once it is complete
    }

    [Fact]
    public void J21_VendingMachine()
    {
        // A returning player's run of seed 5, saved with 100 parts: its first map has a vending machine far from the truck.
        World.StartRun(5);
        World.ContinueSavedRun(run => run.Parts = 100);
        World.StartDay();
        var machine = Object.FindObjectOfType<VendingMachine>();
        Assert.All(machine.CurrentStock, offer => Assert.InRange(offer.price, 0.7f * offer.sellable.PriceToPurchase - 1, 1.3f * offer.sellable.PriceToPurchase));
        World.PanTo(machine.gameObject);
        World.Type($"click {World.PathOf(machine.gameObject)}");
        var panel = Object.FindObjectOfType<MerchantPanel>(true);
        for (int i = 0; i < 30 && !panel.IsExpanded; i++) World.Type("step 0.5"); // a survivor walks up to the machine and works it open
        Assert.True(GameObjectSingleton<PauseManager>.Instance.Paused);
        var offers = World.Type("show MerchantPanel/Content");
        Assert.Contains("AIRDROP", offers);
        Assert.Contains("costField \"90\"", offers);

        World.Type("press MerchantPanel/Content/MerchantItemButton(Clone)#2", "step 0.5", "press Popup/Confirm", "step 0.5"); // the airdrop, for 90 parts
        var parts = GameBalance.Instance.PartsBalance;
        Assert.Equal(10f, parts.Amount);
        Assert.Contains(Host.Scenes.MerchantStock.PowerInventory.EquipablesInInventory, p => p.Name == "Airdrop");

        World.Type("press MerchantPanel/Content/MerchantItemButton(Clone)#3", "step 0.5"); // the medkit, for 73: too few parts
        Assert.Contains("INTERFACE/INSUFFICIENT_SCRAP", World.Type("show Popup"));
        Assert.False(World.Find("Popup/Confirm").activeSelf);
        World.Type("press Popup/Cancel", "step 0.5");
        Assert.Equal(10f, parts.Amount);
    }

    [Fact]
    public void J21_SlotMachineOfDayEvents()
    {
        var parts = GameBalance.Instance.PartsBalance;
        ModifierSlotMachine slots = null;
        AbstractGameEvent blank = null, started = null;
        Enter(8, _ =>
        {
            slots = Object.FindObjectOfType<ModifierSlotMachine>();
            blank = slots.PossibleEvents.AvailableEvents(0f).Single(); // the scene's blank event
            var button = World.Find("SlotMachineButton").GetComponent<Button>();
            int refused = 0;
            slots.NotEnoughParts += () => refused++;
            parts.AddAmount(30f - parts.Amount);
            button.Press();
            Assert.Equal(1, refused);

            parts.AddAmount(170f);
            button.Press();
            Assert.Equal(150f, parts.Amount);
            Assert.Equal(100, slots.CurrentPrice);
            button.Press(); // one spin at a time
            Assert.Equal(150f, parts.Amount);
            GameEventManager.Instance.EventStarted += e => started = e;
        });
        Assert.Same(blank, started);
        RAGameManager.FindInstance().WinWave();
        Assert.Equal(50, slots.CurrentPrice);
        parts.AddAmount(-parts.Amount);
    }
}
