// The "Game" scene's loot pieces: the map loot handed out at the start of a day, the click that sends a survivor to
// loot, and survivors who loot and pick up what falls out.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>Adds the map loot: the main camera, the world mouse clicker and currency looter (a click on a lootable sends
        /// the nearest survivor), the parts feedback, and the map loot distribution that puts this many parts a day into the
        /// map's searchable containers. Returns the parts prefab (worth the given parts).</summary>
        public static ScrapItem AddMapLoot(int partsPerDay, long partsEach = 5)
        {
            if (Camera.main == null)
            {
                var camera = Make("Main Camera", null, typeof(Camera));
                camera.tag = "MainCamera";
                camera.transform.position = new Vector3(0f, 0f, -10f);
            }
            Make("WorldMouseClicker", null, typeof(WorldMouseClicker));
            var looter = Make("CurrencyLooter", null, typeof(CurrencyLooter)).GetComponent<CurrencyLooter>();
            Set(looter, "normalLootMask", (LayerMask)~0);
            Set(looter, "prioritizedLootMask", (LayerMask)~0);

            var feedback = EngineLoop.CreatePrefab("PartsFeedback");
            feedback.AddComponent<CanvasGroup>();
            var effect = feedback.AddComponent<AddPointsWorldspaceEffectInstance>();
            Set(Make("PartsWorldSpaceFeedback", null, typeof(PartsWorldSpaceFeedback)).GetComponent<PartsWorldSpaceFeedback>(), "prefabToSpawn", effect);

            var parts = EngineLoop.CreatePrefab("Parts");
            parts.AddComponent<CircleCollider2D>().radius = 0.2f;
            var scrap = parts.AddComponent<ScrapItem>();
            scrap.CurrencyAmount = new GameBalance.GameEconomyAmount { Parts = partsEach };

            var progression = ScriptableObject.CreateInstance<ItemWaveProgression>();
            progression.progressionInfo = new[] { new ItemWaveProgression.ProgressionPoint { progress = 0f, availableAmount = partsPerDay } };
            progression.containersUsedPercentage = 1f;
            var spawner = Make("LootItemSpawner", null, typeof(LootItemSpawner)).GetComponent<LootItemSpawner>();
            Set(Set(Set(spawner, "map", GameObject.Find("Map").GetComponent<RectTransform>()), "checkRadius", 0.5f), "maxChecks", 10);
            var distribution = Make("MapLootDistribution", null, typeof(SearchableContainerManager), typeof(MapLootDistributionManager)).GetComponent<MapLootDistributionManager>();
            Set(distribution, "containerManager", distribution.GetComponent<SearchableContainerManager>());
            Set(distribution, "prefabs", new AbstractCurrencyLoot[] { scrap });
            Set(distribution, "progression", progression);
            Set(distribution, "randomSpawner", spawner);
            Set(distribution, "sizeBonusMappings", new MapLootDistributionManager.SizeBonusMapping[0]);
            Set(distribution, "lootBonusMappings", new MapLootDistributionManager.LootBonusMapping[0]);
            return scrap;
        }

        /// <summary>A searchable container (a bin) on the map at the position, searched in this many seconds.</summary>
        public static SearchableContainer LootContainer(Vector3 position, float seconds)
        {
            var go = Make("Bin", null, typeof(BoxCollider2D));
            go.transform.position = position;
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            var container = go.AddComponent<SearchableContainer>();
            container.TimeNeeded = seconds;
            container.ContainedPrefabs = new GameObject[0];
            return container;
        }

        /// <summary>A survivor who loots, at the position: a character with its path, collider, loot sack (its finds counted into
        /// the temporary balance), the handler that walks to a lootable and loots it, and the pick-up of loot nearby.</summary>
        public static CharacterBehaviour Looter(Vector3 position, int health = 10)
        {
            var go = Make("Survivor", null, typeof(CircleCollider2D), typeof(Pathfinding.AIPathDD), typeof(LootSack), typeof(CharacterLoot),
                typeof(LootableProgressLootBehaviour), typeof(PickUpInRadius), typeof(CurrencyLootBehaviour));
            go.SetActive(false);
            go.transform.position = position;
            go.GetComponent<CircleCollider2D>().radius = 0.3f;
            Set(go.GetComponent<CharacterLoot>(), "lootSack", go.GetComponent<LootSack>());
            var pickUp = go.GetComponent<PickUpInRadius>();
            Set(pickUp, "radius", 4f);
            Set(pickUp, "lootActionRadius", 0.5f);
            Set(pickUp, "moveSpeed", 2f);
            Set(pickUp, "pickUpRate", 0.25f);
            Set(pickUp, "mask", (LayerMask)~0);
            var survivor = go.AddComponent<CharacterBehaviour>();
            survivor.AssignCharacter(new Character(new CharacterStats(health, 1, 1, 1, 1), null));
            go.SetActive(true);
            return survivor;
        }
    }
}
