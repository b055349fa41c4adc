// The "Game" scene's day events (J14, J21): the events a map mission's card or the base's slot machine draws, the scene
// pieces they act on, and the banner that shows an event as it starts on the map.
using System.Linq;
using MapGeneration;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The day events, each of its own id, name ("Events/Name") and description ("Events/Name/Description"): a runner
        /// group; a solar eclipse (the night sprites of the scene's NightMode go down); a lucky find (one of the pieces of scrap
        /// lying on the map's streets is worth 50 parts); a base attack (the zombies go for a target at the truck, each 10 damage
        /// costing a part); a special zombie at one of the spawn points; a horde of five walkers on the map; a camp (a street
        /// tile with supplies: three parts) placed on the map; ruins or a crashed drone (holding a base item of the merchant's not
        /// yet owned) in place of a camp on the map. Also the banner on the canvas that shows the name and description of an
        /// event as it starts (GameEventStartUI).</summary>
        static AbstractGameEvent[] DayEvents(ZombieType walker, ZombieType runner, ZombieType special)
        {
            T Event<T>(string id, string name) where T : AbstractGameEvent =>
                Set(Set(Set(ScriptableObject.CreateInstance<T>(), "_id", id), "_eventName", "Events/" + name), "_eventDescription", "Events/" + name + "/Description");

            var runners = Set(Event<GenericGroupEnemySpawnEvent>("runner_group", "RunnerGroup"), "enemysToSpawn", new[] { runner.LeveledPrefabs[0].gameObject });

            var night = Make("NightMode", null);
            night.SetActive(false);
            Set(night.AddComponent<NightMode>(), "nightSpriteAnimators", new[] { Make("NightSprite", night.transform, typeof(Animator)).GetComponent<Animator>() });
            night.SetActive(true);
            var eclipse = Event<SolarEclipseEvent>("solar_eclipse", "SolarEclipse");
            var luckyFind = Set(Event<LuckyFindEvent>("lucky_find", "LuckyFind"), "luckyAmount", new GameBalance.GameEconomyAmount { Parts = 50 });

            var attack = Make("BaseAttack", GameObject.Find("Truck").transform);
            attack.SetActive(false);
            var target = Make("Target", attack.transform, typeof(CircleCollider2D));
            target.layer = SurvivorLayer; // out of the survivors' sight checks, as the team is
            Set(Set(target.AddComponent<BaseAttackable>(), "damageNeededForPartLoose", 10), "partLooseAmount", 1L);
            attack.AddComponent<BaseAttackUnitSpecifier>();
            attack.SetActive(true);
            var baseAttack = Event<BaseAttackEvent>("base_attack", "BaseAttack");

            var specialSpawn = Set(Event<GenericSpawnEvent>("special_spawn", "SpecialSpawn"), "possibleEnemyToSpawn", new[] { special.LeveledPrefabs[0].gameObject });
            var horde = Set(Set(Event<GenericInitialSpawnEvent>("horde", "Horde"), "normalSpawn", walker.LeveledPrefabs[0].gameObject), "amount", 4);

            // A piece of scrap lies on each street tile of the map (beside its west edge's spawn point, which the map's border
            // tiles drop); a lucky find makes one of them worth its parts.
            foreach (var tile in MapTiles().Where(t => t.Connections.Any(c => c.connectionType == ConnectionType.Road)))
                Scrap(tile.GetComponentInChildren<SpawnPoint>().transform, new Vector3(0.4f, 0.4f, 0f));

            var middle = new Vector3(1.28f, 1.28f, 0f);
            var parts = MapLootParts.gameObject;
            var camp = EventTile("Camp", tile => Lootable<SearchableContainer>(Make("Supplies", tile), middle, parts, parts, parts));
            var addCamp = Set(Event<AddFirstPassTileEvent>("camp", "Camp"), "tile", camp);
            var ruins = Set(Set(Event<OverrideFirstPassTileEvent>("ruins", "Ruins"), "originalTile", camp), "newTile",
                EventTile("Ruins", tile => Scrap(tile, middle)));
            var items = Get<Inventory>(Object.FindObjectOfType<MerchantShop>(), "itemsInventory");
            var loot = Get<AbstractScriptableObjectList>(MerchantStock, "itemList");
            var baseItem = LootPrefab<DropableRareItem>("BaseItem", (item, _) => Set(Set(Set(item, "baseEquipables", loot), "inventory", items), "forcedItems", new BaseItemDefinition[0]));
            var drone = Set(Set(Event<DroneFirstPassTileEvent>("drone", "Drone"), "originalTile", camp), "newTile",
                EventTile("DroneCrash", tile => Lootable<SearchableContainer>(Make("Drone", tile), middle, baseItem.gameObject)));
            Set(Set(drone, "itemInventory", items), "potentialLoot", loot.Objects<BaseItemDefinition>());

            var banner = Make("GameEvent", GameObject.Find("Canvas").transform);
            banner.SetActive(false);
            var ui = banner.AddComponent<GameEventStartUI>();
            Set(Set(ui, "titleText", Make("Title", banner.transform, typeof(Text)).GetComponent<Text>()), "descriptionText", Make("Description", banner.transform, typeof(Text)).GetComponent<Text>());
            Set(ui, "gameEventManager", Object.FindObjectOfType<GameEventManager>());
            banner.SetActive(true);
            return new AbstractGameEvent[] { runners, eclipse, luckyFind, baseAttack, specialSpawn, horde, addCamp, ruins, drone };
        }

        /// <summary>A first-pass tile of one crossing (a street tile of roads on all sides) holding what <paramref name="fill"/> puts on it.</summary>
        static FirstPassTile EventTile(string name, System.Action<Transform> fill)
        {
            var tile = Tile(name, ConnectionType.Road, ConnectionType.Road);
            fill(tile.transform);
            return Set(ScriptableObject.CreateInstance<FirstPassTile>(), "SubTiles", new System.Collections.Generic.List<FirstPassSubTile> { new FirstPassSubTile { tilePrefab = tile } });
        }

        /// <summary>A piece of scrap (worth nothing, unless a lucky find makes it worth more) lying at that place under the parent.</summary>
        static void Scrap(Transform parent, Vector3 place)
        {
            var scrap = Make("Scrap", parent, typeof(CircleCollider2D), typeof(ScrapItem));
            scrap.transform.localPosition = place;
            scrap.GetComponent<CircleCollider2D>().radius = 0.2f;
        }
    }
}
