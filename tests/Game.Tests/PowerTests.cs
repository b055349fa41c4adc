// Jobs J20, J21, J22: powers used on the map, the vending machine and the slot machine of day events, the day's objectives.
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerTests
{
    [Fact]
    public void J20_UseAPower()
    {
        World.StartRun(1);
        World.StartDay();
        var airstrike = World.Find("Basic/Airstrike").GetComponent<ClickerUsable>();
        var energy = (EnergyType)airstrike.TokenType;
        Assert.Equal(10, energy.AvailableTokens); // full at the day's start
        var zombie = Object.FindObjectsOfType<StupidEnemy>().OrderBy(z => z.Position.magnitude).First();
        World.RightClickOn(zombie.Position); // no power selected: the click does nothing
        Assert.Equal(10, energy.AvailableTokens);

        World.Type("press BasicPowers/UsableToggle(Clone)");
        Assert.Same(airstrike, Object.FindObjectOfType<UsableManager>().CurrentActiveUsable);
        World.RightClickOn(zombie.Position);
        Assert.Equal(0, energy.AvailableTokens);
        Assert.Contains("text \"10\"", World.Type("show BasicPowers/UsableToggle(Clone)/Cooldown")); // ten seconds to wait
        World.Type("step 1");
        Assert.True(zombie.IsCompletelyDamaged);

        World.Type("step 2");
        Assert.InRange(energy.AvailableTokens, 2, 3);
        int refused = 0;
        airstrike.OnNotEnoughEnergy += () => refused++;
        World.RightClickOn(Vector3.zero);
        Assert.Equal(1, refused);
        for (int i = 0; i < 24 && energy.AvailableTokens < 10; i++) World.Type("step 0.5");
        World.Type("step 0.5");
        Assert.Equal(10, energy.AvailableTokens);
        Assert.Contains("fill (not drawn)", World.Type("show BasicPowers/UsableToggle(Clone)/Cooldown")); // ready
        // Full again, the energy shows its bubble; its bar, the airstrike still selected, shows behind the fill the part a
        // strike takes: all of it.
        Assert.True(World.Find("Canvas/EnergyFullInfoBubble").activeInHierarchy);
        var bar = World.Type("show Canvas/EnergyBar");
        Assert.Contains("Energy \"10\"", bar);
        Assert.Contains("Background [bar 1]", bar);
        Assert.Contains("Fill [bar 0]", bar);
    }

    [Fact]
    public void J20_SlotPowerRefusedWithItsEnergySpent()
    {
        // A new run's airstrike in its open power slot: on the map it strikes twice a day (its energy, then the day's refill).
        World.StartRun(5);
        const string Slot = "BaseUI/Canvas/SpecialPowerSlotsPanel/content/PowerSlotPortrait(Clone)";
        World.StartDay();
        var airstrike = Object.FindObjectOfType<SpecialPowerSlotManager>().Slots[0].MyUsable;
        int used = 0, refused = 0;
        airstrike.WasUsed += _ => used++;
        airstrike.OnNotEnoughEnergy += () => refused++;
        World.Type($"click {Slot}");
        for (int i = 0; i < 3; i++) World.RightClickOn(Vector3.zero);
        Assert.Equal(new[] { 2, 1 }, new[] { used, refused });
        Assert.Contains("Energy \"0\"", World.Type($"show {Slot}"));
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
            World.ClickAndLoot(house);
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
        World.Type("step 0.5"); // its opening ends
        Assert.True(GameObjectSingleton<PauseManager>.Instance.Paused);
        Assert.False(World.Find("Canvas/Pause/Button").activeSelf); // no pause menu over the machine's panel
        var offers = World.Type("show MerchantPanel/Content");
        Assert.Contains("AIRDROP", offers);
        var airdrop = machine.CurrentStock.Single(o => o.sellable is SpecialPowerDefinition power && power.Id == "airdrop");
        Assert.Contains($"costField \"{airdrop.price}\"", offers);
        Assert.Equal(1, machine.CurrentStock.IndexOf(airdrop));

        // The airdrop bought (its button the second) leaves fewer parts than any other offer costs (at least 70).
        var parts = GameBalance.Instance.PartsBalance;
        float before = parts.Amount; // 100, less any the day's event took before the machine opened (a base attack)
        World.Type("press MerchantPanel/Content/MerchantItemButton(Clone)#2", "step 0.5", "press Popup/Confirm", "step 0.5");
        Assert.Equal(before - airdrop.price, parts.Amount);
        Assert.Contains(Host.Scenes.MerchantStock.PowerInventory.EquipablesInInventory, p => ((SpecialPowerDefinition)p).Id == "airdrop");

        World.Type("press MerchantPanel/Content/MerchantItemButton(Clone)#3", "step 0.5"); // the base item: too few parts
        Assert.Contains("INTERFACE/INSUFFICIENT_SCRAP", World.Type("show Popup"));
        Assert.False(World.Find("Popup/Confirm").activeSelf);
        World.Type("press Popup/Cancel", "step 0.5");
        Assert.Equal(before - airdrop.price, parts.Amount);

        // The machine's panel closed, the day's time runs again.
        var time = World.Type("show Canvas/GameTime/WaveTime");
        World.Type("press MerchantPanel/Close", "step 2");
        Assert.False(GameObjectSingleton<PauseManager>.Instance.Paused);
        Assert.NotEqual(time, World.Type("show Canvas/GameTime/WaveTime"));
    }

    [Fact]
    public void J21_SlotMachineOfDayEvents()
    {
        // A returning player's run saved with 70 parts: at the base a spin of the slot machine of day events takes 50 parts and
        // doubles the price, one spin at a time.
        World.StartRun(3);
        World.ContinueSavedRun(run => run.Parts = 70);
        var slots = Object.FindObjectOfType<ModifierSlotMachine>();
        var parts = GameBalance.Instance.PartsBalance;
        int refused = 0;
        AbstractGameEvent drawn = null;
        slots.NotEnoughParts += () => refused++;
        slots.NewModifierRandomed += e => drawn = e;
        World.Type("press SlotMachineButton", "press SlotMachineButton");
        Assert.Equal(new[] { 0f, 20f, 100f }, new[] { refused, parts.Amount, slots.CurrentPrice });
        // Its screen spins the reels for some seconds (of the real clock: the game steps on until the machine is playable), then
        // shows the event drawn, a day event of the scene (not the blank), and the new price; played again, it refuses for too few parts.
        var button = World.Find("SlotMachineButton").GetComponent<UnityEngine.UI.Button>();
        for (int i = 0; i < 20000 && !button.interactable; i++) World.Type("step 0.25");
        var screen = World.Type("show SlotMachineUi");
        Assert.IsNotType<BlankEvent>(drawn);
        Assert.Contains($"currentModifierText \"{drawn.EventName}\"", screen);
        Assert.Contains("Price \"100\"", screen);
        World.Type("press SlotMachineButton");
        Assert.Equal(new[] { 1f, 20f }, new[] { refused, parts.Amount });
        // The event drawn runs on the next map day, beside the card's own.
        var started = new System.Collections.Generic.List<AbstractGameEvent>();
        GameEventManager.Instance.EventStarted += started.Add;
        World.StartDay();
        Assert.Contains(drawn, started);
    }
}
