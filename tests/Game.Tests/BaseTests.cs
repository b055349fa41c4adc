// Jobs J30-J33: the base — weapons, base items, special power slots, survivors upgraded with food and the leader.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BaseTests
{
    static string PortraitOf(CharacterBehaviour survivor) =>
        World.PathOf(Object.FindObjectsOfType<CharacterPortrait>().Single(p => p.CharacterReference == survivor).gameObject);

    const string Card = "BaseUI/Canvas/WeaponInventoryPanel/Content/WeaponCard(Clone)";

    /// <summary>A returning player's run of this seed, saved and continued (the mouse in use) on a later day set by <paramref name="later"/>.</summary>
    static CharacterBehaviour[] Continued(int seed, System.Action<RunState> later)
    {
        World.StartRun(seed);
        World.Type("mouse 0 0");
        World.ContinueSavedRun(later);
        return Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
    }

    [Fact]
    public void J30_Weapons()
    {
        // A returning player's run with a part and a broken pistol found earlier in its inventory.
        World.StartRun(5);
        var save = (ZENRIVAN.SaveX.SaveFactory.SaveFile as ES3SaveFile).ES;
        var weapons = save.Load<InventoryWeaponSerialization[]>("weaponInventory");
        var pistol = weapons.First(w => w.weaponId == "pistol");
        var broken = new InventoryWeaponSerialization { weaponId = pistol.weaponId, characterId = "", modSpecs = pistol.modSpecs };
        save.Save("weaponInventory", weapons.Append(broken).ToArray());
        World.Type("mouse 0 0");
        World.ContinueSavedRun(run => run.Parts = 1);
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.OrderBy(s => s.Character.Stats.IsLeader).ToArray();

        // The survivor with a pistol (the leader started with the rifle) puts it down (the empty card); pointed at in the
        // leader's panel, it shows its name, its mod and its damage with the mod, beside the leader's rifle and its two mods.
        // The broken one pressed asks 10 parts for its repair: refused with one part.
        World.Type($"press {PortraitOf(team[0])}", "step 0.5", $"press {Card}", "step 0.5", $"press {PortraitOf(team[1])}", "step 0.5", $"hover {Card}#2", "step 0.5");
        Assert.Null(team[0].Character.Stats.WeaponItemSlot);
        var pointed = World.Type("show BaseUI/Canvas/CharacterInfoBubble");
        Assert.Contains("weaponNameField \"WEAPONS/PISTOL\"", pointed);
        Assert.Matches("Mod\\(Clone\\) \"\\+<COLOR=#\\w+>12%</COLOR> DAMAGE\"", pointed);
        Assert.Contains("weaponDamagePerSecond \"16.8\"", pointed); // 15, +12%
        var compared = World.Type("show BaseUI/Canvas/WeaponComparisonBubble");
        Assert.Contains("weaponNameField \"WEAPONS/RIFLE\"", compared);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(compared, "Mod\\(Clone\\)").Count);
        // Both show the guns' stat bars (no melee ones): the pistol's attacks a second (2) pass the rifle's (1.5), its range
        // (6) falls short of the rifle's (7), shown by its increase and decrease bars.
        Assert.Matches("AttacksPerSecond\n.*\n *increaseBar \\[bar 0.53\\]\n *decreaseBar \\[bar 0\\]\n(.*\n){2} *value \"2\"", pointed);
        Assert.Matches("Range\n.*\n *increaseBar \\[bar 0\\]\n *decreaseBar \\[bar 0.6\\]\n(.*\n){2} *value \"6\"", pointed);
        Assert.Matches("Range\n *barFill \\[bar 0.6\\]\n(.*\n){4} *value \"7\"", compared);
        Assert.Equal(4, System.Text.RegularExpressions.Regex.Matches(compared, "value \"").Count);
        Assert.Contains("INSUFFICIENT_SCRAP", World.Type($"press {Card}#3", "step 0.5", "show Popup"));
        World.Type("press Popup/Cancel", "step 0.5");

        // The pistol put down is sold for 4 + half its repair cost; with the ten parts the broken one is repaired.
        World.Type($"hover {Card}#2", "step 0.3", "action SellWeapon", "step 0.3", "press Popup/Confirm", "step 0.5");
        Assert.Contains("amountField \"10\"", World.Type("show BaseUI/Canvas/PartsBalance"));
        World.Type($"press {PortraitOf(team[0])}", "step 0.5", $"press {Card}#2", "step 0.5", "press Popup/Confirm", "step 0.5");
        Assert.Contains("amountField \"0\"", World.Type("show BaseUI/Canvas/PartsBalance"));
        Assert.All(Host.Scenes.WeaponInventory.EquipablesInInventory, w => Assert.True(((InventoryWeapon)w).IsRepaired));

        // The base's close button closes the open panels.
        Assert.True(World.Find("BaseUI/Canvas/WeaponInventoryPanel").activeSelf);
        World.Type("press BaseUI/Canvas/CloseAllButton", "step 0.5");
        Assert.False(World.Find("BaseUI/Canvas/WeaponInventoryPanel").activeSelf);
    }

    [Fact]
    public void J30_AModActsInAFight()
    {
        // A run whose second survivor's pistol rolled a heal on each kill, continued with the team at half health.
        World.StartRun(1);
        var pistol = Host.Scenes.WeaponInventory.EquipablesInInventory.OfType<InventoryWeapon>().Single(w => !w.CharacterAssignedTo.Character.Stats.IsLeader);
        var mod = pistol.BuildInformation.ModSpecifications.Single();
        Assert.Equal("heal_on_kill", mod.ModFactory.GUID);
        World.Type("mouse 0 0");
        World.ContinueSavedRun(run => { foreach (var c in run.Characters) c.Stats.SetCurrentHealth(c.Stats.MaxHealth / 2); });
        var survivor = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam.Single(s => !s.Character.Stats.IsLeader);

        // On the map each of its kills heals it by the mod's amount.
        World.StartDay();
        var rises = new System.Collections.Generic.List<float>();
        survivor.Character.Stats.HealthChanged += (was, now) => rises.Add(now - was);
        int kills = 0;
        KillObserver.Instance.DestroyedDamagable += (_, killer) => kills += killer == (IDamageDealer)survivor ? 1 : 0;
        for (int i = 0; i < 40 && kills == 0; i++) World.Type("step 0.5");
        Assert.Contains(rises, r => System.Math.Abs(r - mod.ModInputs[0].value) < 0.001f);
    }

    [Fact]
    public void J33_UpgradeSurvivorWithFoodSkillsAndLeader()
    {
        var team = Continued(7, run => run.FoodAmount = 1);
        var leader = Object.FindObjectOfType<LeaderManager>().CurrentLeader;
        var gunner = team.Single(s => s != leader);
        var other = gunner.Character.Stats;
        string Bubble(CharacterBehaviour s) => World.Type($"hover {PortraitOf(s)}", "step 0.5", "show BaseUI/Canvas/CharacterInfoBubble");

        // Pointed at, each survivor shows its skill, the leader its boosts by name; they act: +10 maximum health, and the
        // run begun with the rifle in the leader's hands.
        var shown = Bubble(leader);
        Assert.Contains("classNameField \"LEVEL 1 LOOTER\"", shown);
        Assert.Contains("leader/max_hp:</color> +10 maximum health", shown);
        Assert.Equal(other.MaxHealth + 10, leader.Character.Stats.MaxHealth);
        Assert.Equal("rifle", leader.Character.Stats.WeaponItemSlot.WeaponType.GUID);
        Assert.Contains("classNameField \"LEVEL 1 GUNNER\"", Bubble(gunner));

        // The survivor pointed at, the upgrade action trades one food for a level: more health, a stronger skill.
        World.Type("action UpgradeBaseItem", "step 2");
        Assert.Equal(1, other.Level);
        Assert.Equal(leader.Character.Stats.MaxHealth - 5, other.MaxHealth);
        Assert.Equal(0.10f, gunner.BuffAccounting.ReadBuffSum(BuffType.WeaponDamage), 3);
        Assert.Contains("amountField \"0\"", World.Type("show BaseUI/Canvas/FoodBalance"));

        // Without food the popup says so and nothing changes.
        Assert.Contains("INSUFFICIENT_FOOD", World.Type("action UpgradeBaseItem", "show Popup"));
        Assert.Equal(1, other.Level);
    }

    [Fact]
    public void J33_LeaderStarvesTheNextLeads()
    {
        // The day was won and the program quit before the feeding: one food for two, the leader starves.
        var team = Continued(1, run => { run.FoodAmount = 1; run.DistributedFood = false; });
        var leader = Object.FindObjectOfType<LeaderManager>().CurrentLeader;
        var next = team.Single(s => s != leader);
        World.Type("step 3");
        Assert.True(leader.IsCompletelyDamaged);
        Assert.Same(next, Object.FindObjectOfType<LeaderManager>().CurrentLeader);
        Assert.True(next.Character.Stats.IsLeader);
        Assert.Equal(next.Character.Stats.MaxHealth, next.Character.Stats.CurrentHealth);
    }

    /// <summary>Points at the object, then clicks it, as the mouse does.</summary>
    static string Click(string path) => World.Type($"hover {path}", "step 0.3", $"press {path}", "step 0.5");

    static string Parts() => World.Type("show BaseUI/Canvas/PartsBalance");

    [Fact]
    public void J31_BaseItems()
    {
        // A returning player's run holds, besides its medkit, three items found earlier; its survivors back hurt from the last day.
        World.StartRun(5);
        var save = (ZENRIVAN.SaveX.SaveFactory.SaveFile as ES3SaveFile).ES;
        var found = new[] { "heal_on_mission_start", "funnel", "remove_cost_for_beginning_of_wave" }.Select(id => new EquipableSerialization { equipableId = id });
        save.Save("itemInventory", save.Load<EquipableSerialization[]>("itemInventory").Concat(found).ToArray());
        World.Type("mouse 0 0");
        World.ContinueSavedRun(run => { run.Parts = 190; foreach (var survivor in run.Characters) survivor.Stats.SetCurrentHealth(50); });
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        const string Slot = "BaseUI/Canvas/BaseSlotsPanel/content/BaseSlot(Clone)", Card = "BaseUI/Canvas/BaseItemInventoryPanel/content/BaseItemCard(Clone)";
        // The standard run's medkit sits in the open slot, the next slot shown locked: taken out (the empty card), the medkit's
        // effect stops; put back, it starts again.
        Assert.True(World.Find("BaseUI/Effect medkit").activeSelf);
        Click(Slot);
        Click(Card);
        Assert.False(World.Find("BaseUI/Effect medkit").activeSelf);
        Click(Slot);
        Click(Card + "#2");
        Assert.True(World.Find("BaseUI/Effect medkit").activeSelf);

        // The locked slot is bought for parts.
        Click(Slot + "#2");
        World.Type("press Popup/Confirm", "step 0.5");
        Assert.Contains("amountField \"150\"", Parts());
        Assert.NotNull(World.Find(Slot + "#3")); // the two open ones and the next locked one

        // The equipped item pointed at, the upgrade action upgrades it: its upgraded form's effect joins in.
        World.Type($"hover {Slot}", "step 0.3", "action UpgradeBaseItem", "step 0.3", "press Popup/Confirm", "step 0.5");
        Assert.True(World.Find("BaseUI/Effect medkit_plus").activeSelf);
        Assert.Contains("amountField \"100\"", Parts());

        // The third slot bought, the three items found take the slots: the healing at the day's start, the funnel in place of
        // the medkit, the free first seconds of the basic powers.
        Click(Slot + "#3");
        World.Type("press Popup/Confirm", "step 0.5");
        Click(Slot + "#2");
        Click(Card + "#2");
        Click(Slot);
        Click(Card + "#2");
        Click(Slot + "#3");
        Click(Card + "#3");
        Assert.Equal(new[] { "funnel", "heal_on_mission_start", "remove_cost_for_beginning_of_wave" },
            Host.Scenes.BaseItemSlots.Slots.Where(s => s.IsUnlocked).Select(s => s.EquippedContent?.Id));

        // On the map the team starts the day healed; the first power slot shows two refills (the funnel's one more); the first
        // ten seconds, counted down in the item feedback bar, the airstrike costs nothing: used twice, refused none.
        World.StartDay();
        Assert.All(team, s => Assert.Equal(s.Character.Stats.MaxHealth, s.Character.Stats.CurrentHealth));
        Assert.Contains("Text \"x3\"", World.Type("show BaseUI/Canvas/SpecialPowerSlotsPanel/content/PowerSlotPortrait(Clone)/Refreshes"));
        Assert.Contains("Text \"9\"", World.Type("show Canvas/ItemFeedback"));
        var airstrike = World.Find("Basic/Airstrike").GetComponent<ClickerUsable>();
        int refused = 0, used = 0;
        airstrike.OnNotEnoughEnergy += () => refused++;
        airstrike.WasUsed += _ => used++;
        World.Type("press BasicPowers/UsableToggle(Clone)");
        World.RightClickOn(team[0].Position + Vector3.right * 3f);
        World.Type("step 0.5");
        World.RightClickOn(team[0].Position + Vector3.left * 3f);
        Assert.Equal((2, 0), (used, refused));
    }

    [Fact]
    public void J32_SpecialPowerSlots()
    {
        // A returning player who has won a run starts a chaos run (its dice in the first power slot); the run saved with 150
        // parts and an airstrike found earlier, its survivors back hurt from the last day.
        World.Fresh();
        World.ReturningPlayer();
        World.Load(Host.Scenes.MainMenu);
        GameObjectSingleton<WinsTracker>.Instance.RegisterGameWin();
        UnityEngine.Random.InitState(24);
        World.Type("press Canvas/New Run", "step 0.5", "press Canvas/Meta Tree/Toggles/Path(Clone)#2", "step 0.5", "press Canvas/Meta Tree/confirmButton", "step 2", "mouse 0 0");
        var save = (ZENRIVAN.SaveX.SaveFactory.SaveFile as ES3SaveFile).ES;
        save.Save("powerInventory", save.Load<EquipableSerialization[]>("powerInventory").Append(new EquipableSerialization { equipableId = "airstrike" }).ToArray());
        World.ContinueSavedRun(run => { run.Parts = 150; foreach (var survivor in run.Characters) survivor.Stats.SetCurrentHealth(50); });
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;
        const string Slot = "BaseUI/Canvas/SpecialPowerSlotsPanel/content/PowerSlotPortrait(Clone)", Card = "BaseUI/Canvas/SpecialPowerInventoryPanel/content/PowerCard(Clone)";
        // A new run's first slot is open. Pressed without pointing at it first, the locked second asks nothing; pointed at,
        // it is bought for parts.
        World.Type($"press {Slot}#2", "step 0.5");
        Assert.False(Popup.Instance.PromptIsVisible);
        Click(Slot + "#2");
        World.Type("press Popup/Confirm", "step 0.5");
        Assert.Contains("amountField \"60\"", Parts());

        // The dice moves to the second slot: the first's empty card takes it out, the second's cards (the empty one, then the
        // powers in no slot) put it there; the airstrike takes the first, and is upgraded there for parts.
        Click(Slot);
        Click(Card);
        Click(Slot + "#2");
        Click(Card + "#2");
        Click(Slot);
        Click(Card + "#2");
        var slots = Object.FindObjectOfType<SpecialPowerSlotManager>().Slots;
        Assert.Equal(new[] { "airstrike", "dice" }, slots.Where(s => s.IsUnlocked).Select(s => s.EquippedContent?.Id));
        World.Type($"hover {Slot}", "step 0.3", "action UpgradeBaseItem", "step 0.3", "press Popup/Confirm", "step 0.8");
        Assert.Contains("amountField \"10\"", Parts());

        // On the map the dice is the day's power, the heal. The team gathered, the portrait clicked selects it, which a right
        // click uses there for its slot's energy: the hurt team is healed.
        World.StartDay();
        Assert.Equal("heal", slots[1].EquippedContent.Id);
        Assert.Contains("Text \"x2\"", World.Type($"show {Slot}#2/Refreshes")); // two uses: the energy and a refill
        var hurt = team.Select(s => s.Character.Stats.CurrentHealth).ToArray();
        var looter = Object.FindObjectOfType<CurrencyLooter>(); // a click on loot (a tree, a grave...) loots it instead
        var place = team.Select(s => s.Position).First(p => looter.LootAtPosition(p).Length == 0);
        World.HoldMouseOver(place, 3f); // the team gathered there
        World.Type($"click {Slot}#2");
        World.RightClickOn(place);
        World.Type("step 2"); // 50 a second around the place
        Assert.All(team.Zip(hurt), s => Assert.True(s.First.Character.Stats.CurrentHealth >= s.Second + 75));
        // The slot's energy shows on its portrait, full again by the day's refill, none left to come.
        Assert.Contains("Energy \"10\"", World.Type($"show {Slot}#2"));
        Assert.DoesNotContain("Text", World.Type($"show {Slot}#2/Refreshes"));
        // Pointed at on the map, a survivor's portrait takes the heal key: 50 health to it for the basic energy.
        var stats = team[0].Character.Stats;
        float before = stats.CurrentHealth;
        World.Type($"hover {PortraitOf(team[0])}", "action UseHeal", "step 0.5");
        Assert.Equal(System.Math.Min(before + 50, stats.MaxHealth), stats.CurrentHealth);
        Assert.Contains("Energy \"0\"", World.Type("show Canvas/EnergyBar"));

        // The upgraded airstrike of the first slot drops two bombs; the basic airstrike, once its energy is back, still one.
        int bombs = 0;
        foreach (var launcher in Object.FindObjectsOfType<AirstrikeLauncher>()) launcher.AirstrikeLaunched += _ => bombs++;
        World.Type($"click {Slot}");
        World.RightClickOn(place + Vector3.right * 4f);
        World.Type("step 1");
        Assert.Equal(2, bombs);
        World.Type("step 10", "press BasicPowers/UsableToggle(Clone)");
        World.RightClickOn(place + Vector3.right * 4f);
        World.Type("step 1");
        Assert.Equal(3, bombs);
    }
}
