// Jobs J18, J19, J23: loot on the map — lootables searched, items picked up, survivors rescued.
using System.Linq;
using MapGeneration;
using UnityEngine;
using Xunit;

public class LootTests
{
    /// <summary>A fresh session in the Game scene of a run of this seed with an empty team, the truck and the map loot
    /// added; the scene is then filled by the caller and the day started with <see cref="StartDay"/>.</summary>
    static (SurvivorTruck truck, ScrapItem parts) Enter(int seed, int partsPerDay)
    {
        World.Fresh();
        World.NewRun(seed);
        World.Load(Host.Scenes.Game);
        Host.Scenes.Quiet();
        var truck = Object.FindObjectOfType<SurvivorTruck>();
        // The scene's map loot hands out this many parts a day.
        var progression = (ItemWaveProgression)typeof(MapLootDistributionManager).GetField("progression", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .GetValue(Object.FindObjectOfType<MapLootDistributionManager>());
        progression.progressionInfo[0].availableAmount = partsPerDay;
        return (truck, Host.Scenes.MapLootParts);
    }

    /// <summary>Starts the mission (the first of the day's): the day driver sends the truck out, makes the map under the
    /// loading screen and starts the wave; the truck then drives in and, unless <paramref name="unload"/> is false, the test
    /// waits until it has unloaded the team (see <see cref="Unload"/>).</summary>
    static void StartDay(SurvivorTruck truck, IMission mission = null, bool unload = true)
    {
        var game = RAGameManager.FindInstance();
        EngineLoop.Step(1f / 60f);
        game.StartSpecificMission(mission ?? game.GetAvailableMissions()[0]);
        for (int i = 0; i < 600 && !game.WaveInfo.IsWaveRunning; i++) EngineLoop.Step(1f / 60f);
        Assert.True(game.WaveInfo.IsWaveRunning);
        if (unload) Unload(truck);
    }

    /// <summary>Plays until the truck, driven in by the day driver, has unloaded the team and the survivors have landed.</summary>
    static void Unload(SurvivorTruck truck)
    {
        bool unloading = false;
        truck.OnStartedUnloadingCharacters += () => unloading = true;
        var team = Object.FindObjectOfType<SurvivorManager>();
        for (int i = 0; i < 600 && !(unloading && team.AliveSurvivorsInTeam.All(s => s.IsVisible)); i++) EngineLoop.Step(1f / 60f);
        Assert.True(unloading);
        Assert.All(team.AliveSurvivorsInTeam, s => Assert.True(s.IsVisible));
        EngineLoop.Run(1f); // the survivors jump out and land by the truck
    }

    /// <summary>Where the truck stops on the map: its map start point (the map's survivor spawn), driven in by its map move distance.</summary>
    static Vector3 TruckStop(SurvivorTruck truck) =>
        truck.TruckMapStartPoint.position + truck.TruckMapStartPoint.up * truck.MapMoveDistance;

    /// <summary>A left click (press and release) on the world position.</summary>
    static void Click(Vector3 world)
    {
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
        Input.SetMouseButton(0, true);
        EngineLoop.Step(1f / 60f);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(1f / 60f);
    }

    [Fact]
    public void J18_Loot()
    {
        var (truck, _) = Enter(8, partsPerDay: 3);
        var bin = Host.Scenes.LootContainer(new Vector3(3f, 2f, 0f), 2f);
        var survivor = Host.Scenes.Looter(Vector3.zero);
        StartDay(truck, unload: false);
        Assert.Equal(3, bin.ContainedPrefabs.Length);
        long before = GameBalance.Instance.TemporaryBalance.Parts;
        bin.transform.position = TruckStop(truck) + new Vector3(3f, 2f, 0f); // by the truck, which is driving in
        Click(bin.transform.position); // not yet: the team is still in the truck
        Assert.False(survivor.IsVisible);
        Assert.Null(bin.CurrentLooter);
        Unload(truck);

        bin.transform.position = survivor.Position + new Vector3(3f, 2f, 0f); // where the survivor landed
        Click(bin.transform.position);
        Assert.Same(survivor, bin.CurrentLooter);
        Assert.Same(bin, survivor.CurrentTarget);
        EngineLoop.Run(2.5f);
        Assert.InRange(bin.Progress, 0.1f, 0.99f);
        Assert.False(bin.WasLootet);

        EngineLoop.Run(5f);
        Assert.True(bin.WasLootet);
        Assert.Equal(3, survivor.GetComponent<LootSack>().LootInventory.Count);
        Assert.Equal(before + 15, GameBalance.Instance.TemporaryBalance.Parts);
        Assert.Null(survivor.CurrentTarget);
    }

    [Fact]
    public void J19_PickUpItems()
    {
        var (truck, parts) = Enter(10, partsPerDay: 0);
        var survivor = Host.Scenes.Looter(Vector3.zero);
        StartDay(truck);
        long scrap = GameBalance.Instance.TemporaryBalance.Parts;
        var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        var spawner = Object.FindObjectOfType<InitialSurvivorSpawner>();
        var weapons = (Inventory)typeof(InitialSurvivorSpawner).GetField("weaponInventory", flags).GetValue(spawner);
        var starter = ((AbstractScriptableObjectList)typeof(InitialSurvivorSpawner).GetField("startingWeaponList", flags).GetValue(spawner)).Objects<WeaponTypeSpecification>()[0];
        var weaponsBefore = weapons.EquipablesInInventory.ToArray();
        var powersBefore = Host.Scenes.PowerInventory.EquipablesInInventory.ToArray();
        var pieces = Host.Scenes.RunMapPieces();
        int piecesBefore = pieces.CurrentPieces;
        var energy = (EnergyType)Object.FindObjectOfType<ClickerUsable>(true).TokenType; // the basic powers' energy
        Host.Scenes.Set(Object.FindObjectOfType<EnergyGenerator>(), "amount", 0); // no refill meanwhile
        energy.AvailableTokens = 0;

        // The house nearest the survivor holds one of each of the scene's house drops: a weapon, a power, a map piece, energy.
        var house = Object.FindObjectsOfType<LootableHouse>().OrderBy(h => Vector2.Distance(h.Position, survivor.Position)).First();
        house.ContainedPrefabs = Host.Scenes.HouseDrops.Select(d => d.gameObject).ToArray();
        Host.Scenes.Set(house, "lootDropRadius", 1.5f); // all within the survivor's reach where it leaves the house
        var entry = house.Position;
        Host.Scenes.KeyPickup(entry + new Vector3(1.5f, -0.5f));
        var far = Object.Instantiate(Host.Scenes.HouseDrops.OfType<EnergyPickUp>().Single(), entry + (entry - survivor.Position).normalized * 12f, Quaternion.identity);
        var tombstone = Host.Scenes.TombstonePickup(entry + new Vector3(-1f, -1f), parts.gameObject, 1f);
        Click(house.transform.position);
        Assert.Same(survivor, house.CurrentLooter);

        EngineLoop.Run(12f);
        Assert.True(house == null);
        Assert.Equal(piecesBefore + 1, pieces.CurrentPieces);
        Assert.Equal(3, energy.AvailableTokens);
        Assert.True(FinalWaveController.Instance.HasADoorKey);
        Assert.Equal("airdrop", ((SpecialPowerDefinition)Assert.Single(Host.Scenes.PowerInventory.EquipablesInInventory.Except(powersBefore))).Id);
        Assert.Same(starter, ((InventoryWeapon)Assert.Single(weapons.EquipablesInInventory.Except(weaponsBefore))).BuildInformation.WeaponType);
        Assert.False(far.WasLootet);
        Assert.True(tombstone.WasLootet);
        Assert.Equal(scrap + 5, GameBalance.Instance.TemporaryBalance.Parts);
    }

    /// <summary>A rescue day of seed 13: a survivor of the team at the truck; the scene's survivor loot spawner lets Rosa Diaz
    /// wait, with a revolver, in one of the generated map's houses far from the truck; the house is clicked once the day runs.</summary>
    static (CharacterBehaviour survivor, LootableHouse house, Inventory inventory, SurvivorManager team) RescueDay()
    {
        var (truck, _) = Enter(13, partsPerDay: 0);
        var skin = Host.Scenes.Set(ScriptableObject.CreateInstance<CharacterSkinDefinition>(), "OverrideFirstName", "Rosa");
        Host.Scenes.Set(skin, "OverrideLastName", "Diaz");
        var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        var rescue = (SurvivorForLootLevel[])typeof(SurvivorLootSpawner).GetField("survivorForLootLevels", flags).GetValue(Object.FindObjectOfType<SurvivorLootSpawner>());
        rescue[0].availableSkins = Host.Scenes.Set(ScriptableObject.CreateInstance<AvailableCharacterSkins>(), "objects", new ScriptableObject[] { skin });
        var spawnLoot = rescue[0].SurvivorPrefab.GetComponent<SurvivorSpawnLoot>();
        Host.Scenes.Set(spawnLoot, "possibleInitialWeaponProviders", new AbstractScriptableObjectList[] {
            Host.Scenes.Set(ScriptableObject.CreateInstance<WeaponTypeList>(), "objects", new ScriptableObject[] { Host.Scenes.LootWeaponType("revolver") }) });
        var inventory = (Inventory)typeof(SurvivorSpawnLoot).GetField("weaponInventory", flags).GetValue(spawnLoot);
        var survivor = Host.Scenes.Looter(Vector3.zero);
        var game = RAGameManager.FindInstance();
        var settings = ((MapMission)game.GetAvailableMissions()[0]).MapSettings;
        settings.lootNiveu = MapLootNiveu.LOWEST;
        StartDay(truck, new MapMission("Missions/Rescue", settings, null, null, "rescue", ScriptableObject.CreateInstance<RescueMissionAdjuster>(), null));
        var house = (LootableHouse)Assert.Single(ScriptableObject.CreateInstance<SurvivorHouseDefiner>().GetProgressLootables(Object.FindObjectsOfType<ProgressLootable>()));
        Assert.Equal(2, house.ContainedPrefabs.Length);
        Assert.True(house.GetComponentInParent<CompositePrefab>().transform.Find("SurvivorWaiting/Container").gameObject.activeSelf);
        var team = Object.FindObjectOfType<SurvivorManager>();
        Assert.Same(survivor, Assert.Single(team.AliveSurvivorsInTeam));
        return (survivor, house, inventory, team);
    }

    [Fact]
    public void J23_RescueSurvivor()
    {
        var (survivor, house, inventory, team) = RescueDay();
        long food = GameBalance.Instance.TemporaryBalance.Food;
        Click(house.transform.position);
        Assert.Same(survivor, house.CurrentLooter);
        EngineLoop.Run(12f);
        Assert.True(house == null);
        Assert.Equal(2, team.AliveSurvivorsInTeam.Length);
        var rescued = team.AliveSurvivorsInTeam.Single(s => s != survivor);
        Assert.Equal("Rosa Diaz", rescued.Character.Name);
        Assert.Contains(rescued.Character, RunStateFactory.Instance.Characters);
        Assert.Equal("revolver", rescued.Character.Stats.WeaponItemSlot.WeaponType.name);
        Assert.Same(rescued, Assert.Single(inventory.EquipablesInInventory.OfType<InventoryWeapon>()).CharacterAssignedTo);
        Assert.True(survivor.IsVisible);
        // The house's two food: picked up, or still lying where they dropped (one may fall out of the survivors' sight).
        long lying = Object.FindObjectsOfType<ScrapItem>().Where(i => !i.WasLootet).Sum(i => i.CurrencyAmount.Food);
        Assert.Equal(food + 2, GameBalance.Instance.TemporaryBalance.Food + lying);
    }

    [Fact]
    public void Rescue_TeamFull_NoOneJoins()
    {
        int cap = SurvivorManager.MaximumSurvivors;
        SurvivorManager.MaximumSurvivors = 1;
        try
        {
            var (survivor, house, inventory, team) = RescueDay();
            Click(house.transform.position);
            EngineLoop.Run(12f);
            Assert.True(house == null);
            Assert.Same(survivor, Assert.Single(team.AliveSurvivorsInTeam));
            Assert.Empty(RunStateFactory.Instance.Characters);
            Assert.Empty(inventory.EquipablesInInventory);
        }
        finally
        {
            SurvivorManager.MaximumSurvivors = cap;
        }
    }

    [Fact]
    public void LooterKilled_DropsTheLootSack()
    {
        var (truck, parts) = Enter(10, partsPerDay: 0);
        var survivor = Host.Scenes.Looter(Vector3.zero);
        StartDay(truck);
        long before = GameBalance.Instance.TemporaryBalance.Parts;
        var found = new[] { new Vector3(1f, 1f), new Vector3(-1f, 1f) }.Select(p => Object.Instantiate(parts, survivor.Position + p, Quaternion.identity)).ToArray();
        EngineLoop.Run(3f);
        Assert.Equal(before + 10, GameBalance.Instance.TemporaryBalance.Parts);
        Assert.All(found, p => Assert.False(p.gameObject.activeSelf));

        survivor.DealDamage(new Damage { damage = 10, damageType = DamageType.Kinetic });
        EngineLoop.Run(1f);
        Assert.Equal(before, GameBalance.Instance.TemporaryBalance.Parts);
        Assert.All(found, p => Assert.True(p.gameObject.activeSelf && !p.WasLootet));
    }

    [Fact]
    public void AirdropDay_CrateLandsOnASpawnPointAwayFromTheTruck()
    {
        var (truck, parts) = Enter(13, partsPerDay: 0);
        foreach (var point in new[] { new Vector3(3f, -1f, 0f), new Vector3(5f, -4f, 0f), new Vector3(14f, -2f, 0f), new Vector3(8f, -2f, 0f) })
            Host.Scenes.Make("CrateSpawnPoint", null, typeof(CrateSpawnPoint)).transform.position = point; // the map's crate spawn points
        var game = RAGameManager.FindInstance();
        var settings = ((MapMission)game.GetAvailableMissions()[0]).MapSettings;
        StartDay(truck, new MapMission("Missions/Airdrop", settings, null, null, "airdrop", ScriptableObject.CreateInstance<AirdropMissionAdjuster>(), null));
        var crate = Assert.Single(Object.FindObjectsOfType<LootableCrate>());
        Assert.Equal(new Vector3(14f, -2f, 0f), crate.transform.position);
        Assert.Equal(new[] { parts.gameObject, parts.gameObject, parts.gameObject }, crate.ContainedPrefabs);
    }
}
