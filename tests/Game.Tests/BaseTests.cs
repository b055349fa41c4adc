// Jobs J30-J33: the base — weapons, base items, special power slots, survivors upgraded with food and the leader.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BaseTests
{
    /// <summary>A fresh session in the Game scene at the base (its own panels, its leader's +10 maximum health), the run's
    /// team these characters (the scene spawns them).</summary>
    static CharacterBehaviour[] AtBase(Character[] team)
    {
        World.Fresh();
        World.NewRun(5, team);
        World.Load(Host.Scenes.Game);
        EngineLoop.Run(1f);
        return team.Select(c => Object.FindObjectOfType<SurvivorManager>().BehaviourForCharacter(c)).ToArray();
    }

    static Button Portrait(CharacterBehaviour survivor) =>
        Object.FindObjectsOfType<CharacterPortrait>().Single(p => p.CharacterReference == survivor).MyButton;

    static InventoryWeaponRepresentation[] Cards() =>
        Resources.FindObjectsOfTypeAll<WeaponInventoryPanel>().Single().SpawnedItems.Cast<InventoryWeaponRepresentation>().ToArray();

    static void Confirm()
    {
        Assert.True(Popup.Instance.PromptIsVisible);
        Resources.FindObjectsOfTypeAll<Button>().Single(b => b.name == "Confirm").Press();
        EngineLoop.Run(0.5f);
    }

    /// <summary>The weapon damage skill: +5% and 5% more a level.</summary>
    static AbstractCharacterSkill Skill()
    {
        var skill = ScriptableObject.CreateInstance<WeaponDamageSkill>();
        skill.SkillId = skill.SkillName = "gunner";
        skill.SkillBaseValue = skill.SkillPerLevelValue = 0.05f;
        skill.StaticSkillDescription = skill.DynamicSkillDescription = "survivor_skills/gunner";
        return skill;
    }

    static void PressAction(string action)
    {
        Rewired.HostInput.SetButton(action, true);
        EngineLoop.Step(1f / 60f);
        Rewired.HostInput.SetButton(action, false);
        EngineLoop.Step(1f / 60f);
    }

    /// <summary>A weapon type of this rarity with a damage mod rolled at +50%.</summary>
    static WeaponTypeSpecification WeaponType(string id, Rarity rarity)
    {
        var info = Host.Scenes.Set(ScriptableObject.CreateInstance<WeaponInformation>(), "id", id);
        Host.Scenes.Set(info, "baseStats", new BaseWeaponStats { _damage = 10f, _range = 5f, _attacksPerSeconds = 1f, _ammoInClip = 5f, _reloadDuration = 1f, _bulletSpeed = 10f });
        var mod = Host.Scenes.Set(ScriptableObject.CreateInstance<WeaponStatsModifierFactory>(), "buff", WeaponBuffs.Damage);
        Host.Scenes.Set(mod, "modParameters", new[] { new WeaponModParameter { name = "amount", minValue = 0.5f, maxValue = 0.5f } });
        var type = Host.Scenes.Set(ScriptableObject.CreateInstance<WeaponTypeSpecification>(), "weaponType", info);
        Host.Scenes.Set(type, "rarity", rarity);
        Host.Scenes.Set(type, "numOfModifiers", 1);
        Host.Scenes.Set(type, "availableStatModifiers", new[] { new WeaponModifierDefinition { modFactory = mod } });
        Host.Scenes.Set(type, "availableEffectModifiers", new WeaponModifierDefinition[0]);
        Host.Scenes.Set(type, "forcedModifiers", new WeaponModifierDefinition[0]);
        return type;
    }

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
        World.StartRun(5);
        var team = Object.FindObjectOfType<SurvivorManager>().AliveSurvivorsInTeam;

        // The first survivor puts its pistol down (the empty card); pointed at in the second's panel, it is compared with the
        // second's pistol, then sold for 4 + half its repair cost.
        World.Type($"press {PortraitOf(team[0])}", "step 0.5", $"press {Card}", "step 0.5", $"press {PortraitOf(team[1])}", "step 0.5", $"hover {Card}#2", "step 0.5");
        Assert.Null(team[0].Character.Stats.WeaponItemSlot);
        Assert.Contains("weaponDamagePerSecond \"15\"", World.Type("show BaseUI/Canvas/WeaponComparisonBubble"));
        World.Type("action SellWeapon", "step 0.3", "press Popup/Confirm", "step 0.5");
        Assert.Contains("amountField \"9\"", World.Type("show BaseUI/Canvas/PartsBalance"));
        Assert.Same(team[1], ((InventoryWeapon)Assert.Single(Host.Scenes.WeaponInventory.EquipablesInInventory)).CharacterAssignedTo);
    }

    [Fact]
    public void J33_UpgradeSurvivorWithFoodSkillsAndLeader()
    {
        var team = Continued(5, run => run.FoodAmount = 1);
        var leader = Object.FindObjectOfType<LeaderManager>().CurrentLeader;
        var other = team.Single(s => s != leader).Character.Stats;
        Assert.Equal(other.MaxHealth + 10, leader.Character.Stats.MaxHealth); // the leader's boost

        // The survivor pointed at, the upgrade action trades one food for a level: more health, a stronger skill.
        World.Type($"hover {PortraitOf(team.Single(s => s != leader))}", "action UpgradeBaseItem", "step 2");
        Assert.Equal(1, other.Level);
        Assert.Equal(leader.Character.Stats.MaxHealth - 5, other.MaxHealth);
        Assert.Equal(0.10f, team.Single(s => s != leader).BuffAccounting.ReadBuffSum(BuffType.WeaponDamage), 3);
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

    static GameObject Effect(BaseItemDefinition item) => Resources.FindObjectsOfTypeAll<Transform>().Single(t => t.name == "Effect " + item.Id).gameObject;

    /// <summary>Hovers the icon, then clicks it, as the mouse does.</summary>
    static void Click(AbstractSelectableIcon icon)
    {
        icon.TryToHighlight();
        EngineLoop.Run(0.3f);
        icon.MyButton.Press();
        EngineLoop.Run(0.5f);
    }

    [Fact]
    public void J31_BaseItems()
    {
        AtBase(new[] { Host.Scenes.BaseCharacter("anna", 10, Skill()) });
        var medkit = (BaseItemDefinition)Host.Scenes.BaseItemInventory.EquipablesInInventory.Single(); // the scene's medkit
        var medkitPlus = (BaseItemDefinition)medkit.Upgrade;
        var parts = GameBalance.Instance.PartsBalance;
        parts.AddAmount(100 - parts.Amount);
        var slotsPanel = Object.FindObjectOfType<BaseSlotsPanel>();
        BaseSlotPortrait Slot(int i) => slotsPanel.SpawnedItems.Cast<BaseSlotPortrait>().ElementAt(i);

        // One slot open and the next one shown locked; the scene's medkit was put in the open slot at the start: taken out
        // (the empty card), the open slot takes the item again, whose effect starts.
        Assert.Equal(new[] { true, false }, slotsPanel.SpawnedItems.Cast<BaseSlotPortrait>().Select(p => p.Slot.IsUnlocked));
        Assert.Same(medkit, Slot(0).Slot.EquippedContent);
        Click(Slot(0));
        Click(Resources.FindObjectsOfTypeAll<BaseItemInventoryPanel>().Single().SpawnedItems.Cast<BaseItemRepresentation>().Single());
        Click(Slot(0));
        var cards = Resources.FindObjectsOfTypeAll<BaseItemInventoryPanel>().Single().SpawnedItems.Cast<BaseItemRepresentation>().ToArray();
        Assert.Equal(new[] { null, medkit }, cards.Select(c => c.BaseItem));
        Assert.False(Effect(medkit).activeSelf);
        Click(cards[1]);
        Assert.Same(medkit, Slot(0).Slot.EquippedContent);
        Assert.True(Effect(medkit).activeSelf);

        // The locked slot is bought for parts.
        Click(Slot(1));
        Confirm();
        Assert.Equal(60, parts.Amount);
        Assert.True(Slot(1).Slot.IsUnlocked);
        Assert.Equal(3, slotsPanel.SpawnedItems.Count);

        // The equipped item upgraded: its upgraded form's effect joins in.
        Slot(0).TryToHighlight();
        EngineLoop.Run(0.3f);
        PressAction("UpgradeBaseItem");
        Confirm();
        Assert.True(medkit.IsUpgraded);
        Assert.True(Effect(medkitPlus).activeSelf);
        Assert.Equal(10, parts.Amount);
    }

    [Fact]
    public void J32_SpecialPowerSlots()
    {
        AtBase(new[] { Host.Scenes.BaseCharacter("anna", 10, Skill()) });
        // The scene's powers: the dice and the heal owned, the airstrike among the dice's powers of the day.
        var dice = Host.Scenes.PowerInventory.EquipablesInInventory.Cast<SpecialPowerDefinition>().Single(p => p.Id == "dice");
        var heal = Host.Scenes.PowerInventory.EquipablesInInventory.Cast<SpecialPowerDefinition>().Single(p => p.Id == "heal");
        var parts = GameBalance.Instance.PartsBalance;
        parts.AddAmount(100 - parts.Amount);
        var panel = Object.FindObjectOfType<SpecialPowerSlotsPanel>();
        SpecialPowerPortrait Slot(int i) => panel.SpawnedItems.Cast<SpecialPowerPortrait>().ElementAt(i);

        // The first slot is bought for parts; the next one shows locked.
        Assert.False(Assert.Single(panel.SpawnedItems.Cast<SpecialPowerPortrait>()).Slot.IsUnlocked);
        Click(Slot(0));
        Confirm();
        Assert.Equal(60, parts.Amount);
        Assert.Equal(new[] { true, false }, panel.SpawnedItems.Cast<SpecialPowerPortrait>().Select(p => p.Slot.IsUnlocked));

        // The slot takes the dice from the power inventory.
        Click(Slot(0));
        var cards = Resources.FindObjectsOfTypeAll<SpecialPowerInventoryPanel>().Single().SpawnedItems.Cast<SpecialPowerRepresentation>().ToArray();
        Assert.Equal(new[] { null, dice, heal }, cards.Select(c => c.SpecialPower));
        Click(cards[1]);
        var slot = Slot(0).Slot;
        Assert.Same(dice, slot.EquippedContent);
        Assert.True(dice.IsEquipped);

        // Leaving the base, the dice becomes the power of the day (one the team does not own); back from the map, the dice again.
        var diceLogic = Object.FindObjectOfType<DicePowerLogic>();
        var airstrike = diceLogic.ChosenPower;
        Assert.Equal("airstrike", airstrike.Id);
        var truck = Object.FindObjectOfType<SurvivorTruck>();
        truck.StartMovingToMap();
        EngineLoop.Run(1f);
        Assert.Same(airstrike, slot.EquippedContent);
        truck.StartMovingToBase();
        EngineLoop.Run(1f);
        Assert.Same(dice, slot.EquippedContent);
        Assert.False(airstrike.IsEquipped);
    }
}
