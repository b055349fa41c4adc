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

    /// <summary>A left click (press and release) on the world position.</summary>
    static void Click(Vector3 world)
    {
        Input.SetMousePosition(Camera.main.WorldToScreenPoint(world));
        Input.SetMouseButton(0, true);
        EngineLoop.Step(1f / 60f);
        Input.SetMouseButton(0, false);
        EngineLoop.Step(1f / 60f);
    }

    /// <summary>At the base: Start, then the mission card of this title; steps until the truck has driven the team onto the map.</summary>
    static void Day(string title)
    {
        World.Type("press Canvas/Base/Start", "step 1");
        var cards = World.Find("Canvas/Missions/Cards").transform;
        var card = Enumerable.Range(0, cards.childCount).Select(cards.GetChild)
            .First(c => c.Find("Title").GetComponent<TMPro.TextMeshProUGUI>().text == title);
        World.Type("press " + World.PathOf(card.gameObject));
        var game = RAGameManager.FindInstance();
        for (int i = 0; i < 30 && !game.WaveInfo.IsWaveRunning; i++) World.Type("step 0.5");
        Assert.True(game.WaveInfo.IsWaveRunning);
        World.Type("step 3"); // the truck drives in and unloads the team
    }

    /// <summary>Pans to the lootable, clicks it and plays until it is looted and what fell out is picked up.</summary>
    static void Loot(Component lootable)
    {
        World.PanTo(lootable.gameObject);
        World.Type("click " + World.PathOf(lootable.gameObject));
        for (int i = 0; i < 40 && lootable != null && !((ProgressLootable)lootable).WasLootet; i++) World.Type("step 1");
        World.Type("step 4");
    }

    static long Parts => GameBalance.Instance.TemporaryBalance.Parts;

    [Fact]
    public void J18_Loot()
    {
        // An airdrop day: its crate lands on one of the map's crate spawn points away from the truck.
        World.StartRun(8);
        Day("MISSIONS/AIRDROP");
        World.Type("step 1"); // the map loot's parts lie in some of the bins; the others are no containers any more
        var crate = Assert.Single(Object.FindObjectsOfType<LootableCrate>());
        Assert.True(Vector2.Distance(crate.transform.position, Object.FindObjectOfType<SurvivorTruck>().transform.position) > 8f);
        long before = Parts;
        Loot(crate);
        Assert.True(crate == null || crate.WasLootet);
        Assert.Equal(before + 15, Parts);

        var bin = Object.FindObjectsOfType<SearchableContainer>().First();
        int inBin = bin.ContainedPrefabs.Length;
        Assert.InRange(inBin, 1, 3);
        Loot(bin);
        Assert.True(bin.WasLootet);
        Assert.Equal(before + 15 + 5 * inBin, Parts);

        var house = Object.FindObjectsOfType<LootableHouse>().OrderBy(h => Vector2.Distance(h.Position, bin.transform.position)).First();
        Loot(house);
        Assert.True(house == null);
        Assert.True(Parts >= before + 20 + 5 * inBin);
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

    /// <summary>A rescue day of the seed: the survivor who waits in one of the map's houses far from the truck.</summary>
    static LootableHouse RescueDay(int seed)
    {
        World.StartRun(seed);
        Day("MISSIONS/RESCUE");
        var house = (LootableHouse)Assert.Single(ScriptableObject.CreateInstance<SurvivorHouseDefiner>().GetProgressLootables(Object.FindObjectsOfType<ProgressLootable>()));
        Assert.Equal(2, house.ContainedPrefabs.Length); // two food
        Assert.True(house.GetComponentInParent<CompositePrefab>().transform.Find("SurvivorWaiting/Container").gameObject.activeSelf);
        return house;
    }

    [Fact]
    public void J23_RescueSurvivor()
    {
        var house = RescueDay(11);
        var team = Object.FindObjectOfType<SurvivorManager>();
        var before = team.AliveSurvivorsInTeam;
        Loot(house);
        Assert.True(house == null);
        var rescued = Assert.Single(team.AliveSurvivorsInTeam.Except(before));
        Assert.Contains(rescued.Character, RunStateFactory.Instance.Characters);
        Assert.NotNull(rescued.Character.Stats.WeaponItemSlot);
    }

    [Fact]
    public void Rescue_TeamFull_NoOneJoins()
    {
        int cap = SurvivorManager.MaximumSurvivors;
        SurvivorManager.MaximumSurvivors = 2; // the starting team's two
        try
        {
            var house = RescueDay(11);
            var team = Object.FindObjectOfType<SurvivorManager>();
            var before = team.AliveSurvivorsInTeam;
            Loot(house);
            Assert.True(house == null);
            Assert.Equal(before, team.AliveSurvivorsInTeam);
        }
        finally
        {
            SurvivorManager.MaximumSurvivors = cap;
        }
    }
}
