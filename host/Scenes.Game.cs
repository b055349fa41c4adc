// The "Game" scene: the base and the map of a run.
using System;
using System.Collections.Generic;
using MapGeneration;
using UnityEngine;
using UnityEngine.UI;
using ZENRIVAN.SaveX;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>The game manager of the "Game" scene: its missions, saving, run rating and day length.</summary>
        static void BuildGame()
        {
            Physics2D.gravity = Vector2.zero;
            Make("SingletonLookup", null, typeof(SingletonLookup));
            Make("GraphUpdateManager", null, typeof(GraphUpdateManager));
            Make("FinalWaveController", null, typeof(FinalWaveController));
            Make("ExtraMissionManager", null, typeof(ExtraMissionManager));
            AddLoadingScreen();

            var difficulty = Set(ScriptableObject.CreateInstance<Difficulty>(), "difficultyId", "normal");
            Set(Set(difficulty, "enemyDMGMultiplier", 1f), "enemyHealthMultiplier", 1f);
            Set(Make("Difficulty", null, typeof(DifficultySelectionState)).GetComponent<DifficultySelectionState>(), "currentDifficulty", difficulty);
            var survivorSpawn = Make("SurvivorSpawn", null).transform;
            Set(Make("SurvivorManager", null, typeof(SurvivorManager)).GetComponent<SurvivorManager>(), "spawnpoints", new[] { survivorSpawn });

            BuildMap();

            var manager = Make("GameManager", null);
            manager.SetActive(false);
            var game = manager.AddComponent<RAGameManager>();
            Set(game, "missionManager", Missions());
            Set(game, "saveGameManager", Set(ScriptableObject.CreateInstance<SaveGameManager>(), "subPersisterProviders", new ScriptableObject[0]));
            Set(game, "runPersistency", ScriptableObject.CreateInstance<RunPersistencyManager>());
            var runRater = ScriptableObject.CreateInstance<RunRater>();
            Set(runRater, "multiplierList", Set(ScriptableObject.CreateInstance<RunMultiplierList>(), "objects", new ScriptableObject[0]));
            Set(runRater, "ratableList", Set(ScriptableObject.CreateInstance<RunRatableList>(), "objects", new ScriptableObject[0]));
            Set(game, "runRater", runRater);
            Set(game, "timeUntilNight", 60f);
            Set(game, "nightWaveTickInterval", 10f);
            manager.SetActive(true);
        }

        /// <summary>The day's missions: plain map missions of small maps.</summary>
        static MissionSelectionManager Missions()
        {
            var lootLevels = Set(ScriptableObject.CreateInstance<LootLevelProgression>(), "weightsForProgression", new[] {
                new LootLevelWeightForProgression { forProgression = 0f, weightedLootLevels = new[] { new WeightedLootLevel { Weight = 1, lootlevel = default(MapLootNiveu) } } } });
            var generator = ScriptableObject.CreateInstance<MapMissionGenerator>();
            Set(generator, "missionId", "map");
            Set(generator, "nameKey", "Missions/Map");
            Set(generator, "potentialPictures", new Sprite[] { null });
            Set(generator, "unsupportedMapSizes", new[] { MapSize.NORMAL });
            Set(generator, "lootLevelProgression", lootLevels);
            Set(generator, "rareChance", 0f);

            var missions = ScriptableObject.CreateInstance<MissionSelectionManager>();
            Set(missions, "defaultMissionGenerators", new[] { generator });
            Set(missions, "regularMissionGenerators", new MapMissionGenerator[0]);
            Set(missions, "eventMissionGenerators", new GenericEventMissionGenerator[0]);
            Set(missions, "firstTutorialMissionGenerators", new MapMissionGenerator[0]);
            Set(missions, "secondTutorialMissionGenerators", new MapMissionGenerator[0]);
            Set(missions, "mapPieceManager", Set(ScriptableObject.CreateInstance<MapPieceManager>(), "pieceRepresentations", new Sprite[4]));
            return missions;
        }

        /// <summary>The map: a coordinator with one tile map generator and a bank of four street tiles.</summary>
        static void BuildMap()
        {
            var tiles = new List<TilePrefab> {
                Tile("Cross", ConnectionType.Road, ConnectionType.Road),
                Tile("Vert", ConnectionType.Road, ConnectionType.House),
                Tile("Horiz", ConnectionType.House, ConnectionType.Road),
                Tile("Block", ConnectionType.House, ConnectionType.House),
            };
            var tileMap = ScriptableObject.CreateInstance<TileMapGenSetting>();
            tileMap.forcedTiles = new ForcedTile[0];
            tileMap.firstPasses = new FirstPassPackage[0];
            tileMap.tileBank = new List<TilePrefabGroup> { new TilePrefabGroup { Tiles = tiles } };
            tileMap.TileSize = new Vector2(2.56f, 2.56f);
            tileMap.finalScale = 1f;
            tileMap.GenerateEdgeTiles = true;

            var settings = ScriptableObject.CreateInstance<MapGenerationSettings>();
            settings.minWidth = 4; settings.maxWidth = 6; settings.minHeight = 3; settings.maxHeight = 5;
            var level = new PriorityLevel();
            level.generatorConfigurations.Add(new PriorityLevel.GeneratorConfiguration { generator = tileMap, weight = 1 });
            settings.priorityLevels = new[] { level };

            var map = new GameObject("Map", typeof(RectTransform));
            map.SetActive(false);
            var coordinator = map.AddComponent<MapGenerationCoordinator>();
            Set(coordinator, "settings", settings);
            Set(coordinator, "postProcessingGenerators", new MonoBehaviour[0]);
            Set(coordinator, "finalScaling", 1f);
            Set(coordinator, "placementLayerMask", (LayerMask)1);
            map.SetActive(true);
            Make("TileMap", null, typeof(TileMapGenerator));
            Make("AdjustMapToMission", null, typeof(AdjustMapToMission));
        }

        /// <summary>A tile prefab: up/down and left/right connections, a spawn point in the middle of each edge.</summary>
        static TilePrefab Tile(string name, ConnectionType vertical, ConnectionType horizontal)
        {
            var prefab = EngineLoop.CreatePrefab(name);
            var tile = prefab.AddComponent<TilePrefab>();
            tile.Connections = new List<ConnectionSpecification> {
                new ConnectionSpecification(vertical, Direction.Up), new ConnectionSpecification(vertical, Direction.Down),
                new ConnectionSpecification(horizontal, Direction.Left), new ConnectionSpecification(horizontal, Direction.Right) };
            tile.joiners = new List<TileJoiner>();
            foreach (var position in new[] { new Vector2(0f, 1.28f), new Vector2(2.56f, 1.28f), new Vector2(1.28f, 0f), new Vector2(1.28f, 2.56f) })
                Make("SpawnPoint", prefab.transform, typeof(SpawnPoint)).transform.localPosition = position;
            return tile;
        }
    }
}
