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

    [Fact]
    public void J30_Weapons()
    {
        var team = AtBase(new[] { Host.Scenes.BaseCharacter("anna", 10, Skill()), Host.Scenes.BaseCharacter("ben", 10, Skill()) });
        var rare = Host.Scenes.Set(Host.Scenes.Set(ScriptableObject.CreateInstance<Rarity>(), "index", 1), "weaponWorthMultiplier", 2f);
        var rifle = new InventoryWeapon(WeaponType("rifle", rare), 0);
        var pistol = new InventoryWeapon(WeaponType("pistol", rare), 0);
        var knife = new InventoryWeapon(WeaponType("knife", rare), 0);
        rifle.Repair(true);
        var inventory = Host.Scenes.WeaponInventory;
        foreach (var weapon in new[] { rifle, pistol, knife }) inventory.AddToInventory(weapon);
        var sellAll = Object.FindObjectOfType<SellAllWeaponsButton>(true); // the scene's, set to this rarity
        Host.Scenes.Set(sellAll, "targetRarity", rare);
        var parts = GameBalance.Instance.PartsBalance;
        parts.AddAmount(15 - parts.Amount);

        // Anna's portrait opens the panel: the empty card, then the repaired weapon before the broken ones.
        Portrait(team[0]).Press();
        EngineLoop.Run(0.5f);
        Assert.Equal(new[] { null, rifle, pistol, knife }, Cards().Select(c => c.Weapon));
        Cards()[1].MyButton.Press();
        EngineLoop.Run(0.5f);
        Assert.Same(team[0], rifle.CharacterAssignedTo);
        Assert.Equal(15f, team[0].Character.Stats.WeaponItemSlot.Damage, 3); // the rolled mod: +50%

        // A broken weapon is repaired for its cost before it can be taken.
        Portrait(team[1]).Press();
        EngineLoop.Run(0.5f);
        Cards().Single(c => c.Weapon == pistol).MyButton.Press();
        Confirm();
        Assert.True(pistol.IsRepaired);
        Assert.Equal(5, parts.Amount);
        Assert.Null(team[1].Character.Stats.WeaponItemSlot);

        // The pistol hovered in Anna's panel is sold for 4 x 2 + half its repair cost; then all the rest of its rarity nobody holds.
        Portrait(team[0]).Press();
        EngineLoop.Run(0.5f);
        Cards().Single(c => c.Weapon == pistol).TryToHighlight();
        EngineLoop.Run(0.5f);
        PressAction("SellWeapon");
        Confirm();
        Assert.Equal(5 + 13, parts.Amount);
        Assert.Equal(new[] { null, knife }, Cards().Select(c => c.Weapon));
        sellAll.GetComponent<UnityEngine.UI.Button>().Press();
        Confirm();
        Assert.Equal(new IEquipable[] { rifle }, inventory.EquipablesInInventory);
        Assert.Equal(5 + 13 + 8, parts.Amount);
    }

    [Fact]
    public void J33_UpgradeSurvivorWithFoodSkillsAndLeader()
    {
        var anna = Host.Scenes.BaseCharacter("anna", 10, Skill());
        var ben = Host.Scenes.BaseCharacter("ben", 10, Skill());
        ben.Stats.Level = 1;
        var team = AtBase(new[] { anna, ben });
        var food = GameBalance.Instance.FoodBalance;
        food.AddAmount(1 - food.Amount);

        // The highest level survivor leads, with the leader's boost; each survivor's skill grows with its level.
        Assert.Same(team[1], Object.FindObjectOfType<LeaderManager>().CurrentLeader);
        Assert.True(ben.Stats.IsLeader);
        Assert.Equal(10 + 5 + 10, ben.Stats.MaxHealth);
        Assert.Equal(10, anna.Stats.MaxHealth);
        Assert.Equal(0.05f, team[0].BuffAccounting.ReadBuffSum(BuffType.WeaponDamage), 3);

        // Anna's portrait highlighted, the upgrade action trades one food for a level.
        Object.FindObjectsOfType<CharacterPortrait>().Single(p => p.CharacterReference == team[0]).TryToHighlight();
        EngineLoop.Run(0.5f);
        PressAction("UpgradeBaseItem");
        EngineLoop.Run(2f);
        Assert.Equal(1, anna.Stats.Level);
        Assert.Equal(0, food.Amount);
        Assert.Equal(10 + 5, anna.Stats.MaxHealth);
        Assert.Equal(0.10f, team[0].BuffAccounting.ReadBuffSum(BuffType.WeaponDamage), 3);

        // Without food the popup says so and nothing changes.
        PressAction("UpgradeBaseItem");
        Assert.True(Popup.Instance.PromptIsVisible);
        Assert.Equal(1, anna.Stats.Level);
    }

    [Fact]
    public void J33_LeaderDiesTheNextLeads()
    {
        var anna = Host.Scenes.BaseCharacter("anna", 10, Skill());
        var ben = Host.Scenes.BaseCharacter("ben", 10, Skill());
        ben.Stats.Level = 1;
        var team = AtBase(new[] { anna, ben });
        var leaders = new System.Collections.Generic.List<CharacterBehaviour>();
        Object.FindObjectOfType<LeaderManager>().NewLeaderAssigned += leaders.Add;

        team[1].DealDamage(new Damage { damage = 1000, damageType = DamageType.Starvation });
        EngineLoop.Run(0.5f);
        Assert.Equal(new[] { team[0] }, leaders);
        Assert.True(anna.Stats.IsLeader);
        Assert.Equal(10 + 10, anna.Stats.MaxHealth);
        Assert.Equal(20f, anna.Stats.CurrentHealth);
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
