// Jobs J18, J19, J23: loot on the map — lootables searched, items picked up, survivors rescued.
using System.Linq;
using MapGeneration;
using UnityEngine;
using Xunit;

public class LootTests
{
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
        World.StartRun(7);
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

        // Over each house the help button of the looting page (J04), gone once a house is looted.
        System.Collections.Generic.IEnumerable<TutorialButton> Helps<T>() => Object.FindObjectsOfType<TutorialButton>().Where(b => b.GetComponentInParent<T>() != null);
        Assert.Equal(Object.FindObjectsOfType<LootableHouse>().Length, Helps<LootableHouse>().Count());
        var house = Object.FindObjectsOfType<LootableHouse>().OrderBy(h => Vector2.Distance(h.Position, bin.transform.position)).First();
        Loot(house);
        Assert.True(house == null);
        Assert.True(Parts >= before + 20 + 5 * inBin);
        Assert.Empty(Helps<LootableHouse>());
    }

    [Fact]
    public void J19_PickUpItems()
    {
        // A house holds a piece of the map to the factory besides its parts; the zombies the team kills drop medkits, which a
        // survivor picks up on its way.
        World.StartRun(1);
        World.StartDay();
        var medkits = new System.Collections.Generic.List<HealLoot>();
        var house = Object.FindObjectsOfType<LootableHouse>().Single(h => h.ContainedPrefabs.Any(p => p.name == "MapPiece"));
        World.PanTo(house.gameObject);
        World.Type("click " + World.PathOf(house.gameObject));
        for (int i = 0; i < 80 && Host.Scenes.RunMapPieces().CurrentPieces == 0; i++) World.Type("step 0.5");
        Assert.Equal(1, Host.Scenes.RunMapPieces().CurrentPieces);
        // The piece found shows in the HUD's bubble of items found.
        Assert.Contains("itemNameField \"MAP PIECE 1\"", World.Type("step 0.5", "show Canvas/ItemFoundInfoBubble"));
        for (int i = 0; i < 60 && !medkits.Any(m => m.WasLootet); i++)
        {
            World.Type("step 1");
            medkits.AddRange(Object.FindObjectsOfType<HealLoot>().Except(medkits));
        }
        Assert.Contains(medkits, m => m.WasLootet);
    }

    [Fact]
    public void J23_RescueSurvivor()
    {
        // A rescue day: a survivor waits in one of the map's houses far from the truck, with two food; the day's objectives
        // show the rescue.
        World.StartRun(5);
        Day("MISSIONS/RESCUE");
        Assert.Contains("objectives/rescue_survivors", World.Type("show Canvas/DayObjectives"));
        var waiting = Assert.Single(Object.FindObjectsOfType<SurvivorHouseLootRepresentation>(), r => r.transform.Find("Container").gameObject.activeSelf);
        var house = waiting.GetComponentInParent<CompositePrefab>().GetComponentInChildren<LootableHouse>();
        Assert.True(Vector2.Distance(house.Position, Object.FindObjectOfType<MapGenerationCoordinator>().SurvivorSpawnPoint.position) > 10f);
        Assert.Equal(2, house.ContainedPrefabs.Length);
        var team = Object.FindObjectOfType<SurvivorManager>();
        var before = team.AliveSurvivorsInTeam;
        Loot(house);
        Assert.True(house == null);
        var rescued = Assert.Single(team.AliveSurvivorsInTeam.Except(before));
        Assert.True(World.Find("BaseUI/Canvas/NewSurvivorInfoBubble").activeInHierarchy, World.Type("show BaseUI/Canvas")); // by the new survivor's portrait
        Assert.Contains(rescued.Character, RunStateFactory.Instance.Characters);
        Assert.NotNull(rescued.Character.Stats.WeaponItemSlot);
    }
}
