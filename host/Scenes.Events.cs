// The "Game" scene's day events (J14, J21): the events a map mission's card or the base's slot machine draws, the scene
// pieces they act on, and the banner that shows an event as it starts on the map.
using MapGeneration;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The day events, each of its own id, name ("Events/Name") and description ("Events/Name/Description"): a runner
        /// group; a solar eclipse (the night sprites of the scene's NightMode go down); a lucky find (a piece of scrap lying on
        /// the map is worth 50 parts); a base attack (the zombies go for a target at the truck, each 10 damage costing a part); a
        /// special zombie at one of the spawn points; a horde of five walkers on the map; a camp (a tile of supplies: three parts)
        /// placed on the map; ruins or a crashed drone (holding a base item of the merchant's not yet owned) in place of the map's
        /// square, a crossing that each map has (a piece of scrap lies on each of them, for the lucky find). Also the banner on the
        /// canvas that shows the name and description of an event as it starts (GameEventStartUI).</summary>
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

            var middle = new Vector3(1.28f, 1.28f, 0f);
            var parts = MapLootParts.gameObject;
            var square = EventTile("Square", tile => Scrap(tile));
            var camp = Set(Event<AddFirstPassTileEvent>("camp", "Camp"), "tile",
                EventTile("Camp", tile => Lootable<SearchableContainer>(Make("Supplies", tile), middle, parts, parts, parts)));
            var ruins = Set(Set(Event<OverrideFirstPassTileEvent>("ruins", "Ruins"), "originalTile", square), "newTile", EventTile("Ruins", tile => Scrap(tile)));
            var items = Get<Inventory>(Object.FindObjectOfType<MerchantShop>(), "itemsInventory");
            var loot = Get<AbstractScriptableObjectList>(MerchantStock, "itemList");
            var baseItem = LootPrefab<DropableRareItem>("BaseItem", (item, _) => Set(Set(Set(item, "baseEquipables", loot), "inventory", items), "forcedItems", new BaseItemDefinition[0]));
            var drone = Set(Set(Event<DroneFirstPassTileEvent>("drone", "Drone"), "originalTile", square), "newTile",
                EventTile("DroneCrash", tile => { Scrap(tile); Lootable<SearchableContainer>(Make("Drone", tile), middle, baseItem.gameObject); }));
            Set(Set(drone, "itemInventory", items), "potentialLoot", loot.Objects<BaseItemDefinition>());
            foreach (var tiles in Object.FindObjectOfType<MapGenerationCoordinator>().Settings.priorityLevels[0].generatorConfigurations)
                if (tiles.generator is TileMapGenSetting setting)
                    setting.firstPasses = new[] { new FirstPassPackage { GenerationCount = 1, possibleTiles = new System.Collections.Generic.List<FirstPassTile> { square } } };

            var banner = Make("GameEvent", GameObject.Find("Canvas").transform);
            banner.SetActive(false);
            var ui = banner.AddComponent<GameEventStartUI>();
            Set(Set(ui, "titleText", Make("Title", banner.transform, typeof(Text)).GetComponent<Text>()), "descriptionText", Make("Description", banner.transform, typeof(Text)).GetComponent<Text>());
            Set(ui, "gameEventManager", Object.FindObjectOfType<GameEventManager>());
            banner.SetActive(true);
            return new AbstractGameEvent[] { runners, eclipse, luckyFind, baseAttack, specialSpawn, horde, camp, ruins, drone };
        }

        /// <summary>A first-pass tile of one crossing (a street tile of roads on all sides) holding what <paramref name="fill"/> puts on it.</summary>
        static FirstPassTile EventTile(string name, System.Action<Transform> fill)
        {
            var tile = Tile(name, ConnectionType.Road, ConnectionType.Road);
            fill(tile.transform);
            return Set(ScriptableObject.CreateInstance<FirstPassTile>(), "SubTiles", new System.Collections.Generic.List<FirstPassSubTile> { new FirstPassSubTile { tilePrefab = tile } });
        }

        /// <summary>A piece of scrap (worth nothing, unless a lucky find makes it worth more) lying in the tile's middle, for the team to pick up.</summary>
        static void Scrap(Transform tile)
        {
            var scrap = Make("Scrap", tile, typeof(CircleCollider2D), typeof(ScrapItem));
            scrap.transform.localPosition = new Vector3(1f, 1.28f, 0f);
            scrap.GetComponent<CircleCollider2D>().radius = 0.2f;
        }
    }
}
