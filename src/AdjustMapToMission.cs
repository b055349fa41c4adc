/*
 * The map driver of the Game scene. When RAGameManager prepares a wave for a mission with map settings
 * (IMapMission: map missions and the final wave; base events have none and get no map), it fits the map to
 * the mission and has MapGenerationCoordinator generate it: the mission's seed seeds the map generator, its
 * size in tiles becomes the map's width and height (a mission without a size keeps the coordinator's range),
 * the first-pass tiles the mission requires (IFirstTileRequirementProvider) are placed first, and the tile map
 * settings or tiles forced for this mission (ForceTileMapSettings, OverrideFirstPassTile) apply to this one
 * map. When the map is done loading, the wave starts.
 * It also drives the day's truck (SurvivorTruckDispatcher): the survivors board and the truck leaves the base, the
 * map is generated under the loading screen and the truck put at the map's survivor spawn point; when the screen
 * uncovers, the truck drives in and unloads the survivors onto the freely navigable map. When the day is won (the
 * survivors are back in the truck), the truck drives off the map, and under the loading screen the map is cleared,
 * the truck put at the base and the mission finished (the GUI returns to the base); then it arrives and unloads.
 * The day's events require and override first-pass tiles 0.2 s after the mission started, so the generation
 * waits a little longer than that.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MapGeneration;
using UnityEngine;

public class AdjustMapToMission : MonoBehaviour {
    [SerializeField]
    private float delayBeforeGeneration = 0.5f;

    private RAGameManager gameManager;
    private MapGenerationCoordinator mapGen;
    private SurvivorTruck truck;
    private SurvivorTruckDispatcher dispatcher;
    private ZoomToBase cam;
    private Action loadingScreenDone;
    private MapGenerationSettings baseSettings;
    private TileMapGenSetting forcedTileMapSettings;
    private Vector2Int forcedSize;
    private readonly List<TileOverride> tileOverrides = new List<TileOverride>();
    private int preparedWave;

    private struct TileOverride {
        public FirstPassTile originalTile;
        public FirstPassTile newTile;
        public bool overrideRequiredTiles;
    }

    private void Start() {
        gameManager = RAGameManager.FindInstance();
        mapGen = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<MapGenerationCoordinator>();
        truck = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruck>();
        dispatcher = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<SurvivorTruckDispatcher>();
        cam = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<ZoomToBase>();
        gameManager.BeginPrepareWave += OnBeginPrepareWave;
        gameManager.WaveWon += OnWaveWon;
    }

    private void OnDestroy() {
        if (gameManager != null) {
            gameManager.BeginPrepareWave -= OnBeginPrepareWave;
            gameManager.WaveWon -= OnWaveWon;
        }
        if (mapGen != null) {
            mapGen.MapDoneLoading -= OnMapDoneLoading;
        }
    }

    /// <summary>Generates the next map with these tile map settings and this size in tiles.</summary>
    public void ForceTileMapSettings(TileMapGenSetting settings, Vector2Int size) {
        forcedTileMapSettings = settings;
        forcedSize = size;
    }

    /// <summary>Puts <paramref name="newTile"/> in place of <paramref name="originalTile"/> in the first passes of
    /// the next map, and also among the mission's required tiles when <paramref name="overrideRequiredTiles"/>.</summary>
    public void OverrideFirstPassTile(FirstPassTile originalTile, FirstPassTile newTile, bool overrideRequiredTiles) {
        tileOverrides.Add(new TileOverride { originalTile = originalTile, newTile = newTile, overrideRequiredTiles = overrideRequiredTiles });
    }

    private void OnBeginPrepareWave(int waveNum) {
        if (!(gameManager.MissionManager.SelectedMission is IMapMission mission)) {
            return;
        }
        preparedWave = waveNum;
        dispatcher.DispatchSurvivors(done => {
            loadingScreenDone = done;
            StartCoroutine(generateMap(mission));
        }, () => truck.ArriveAtMap(cam.SetFreeMap));
    }

    private void OnWaveWon(int waveNum) {
        truck.StartMovingToBase(() => dispatcher.ReturnSurvivors(done => {
            gameManager.WaveCleanup.CleanupEnemiesAndItems(0f, new List<Type>());
            truck.SpawnInBase();
            gameManager.MarkMissionFinished();
            done();
        }, null));
    }

    private IEnumerator generateMap(IMapMission mission) {
        yield return new WaitForSeconds(delayBeforeGeneration);

        applyMission(mission);
        forcedTileMapSettings = null;
        tileOverrides.Clear();

        mapGen.MapDoneLoading -= OnMapDoneLoading;
        mapGen.MapDoneLoading += OnMapDoneLoading;
        mapGen.GenerateMap(null);
    }

    private void OnMapDoneLoading() {
        mapGen.MapDoneLoading -= OnMapDoneLoading;
        truck.truckMapStartPoint = mapGen.SurvivorSpawnPoint;
        truck.SpawnOnMap();
        gameManager.StartWave(preparedWave);
        loadingScreenDone();
    }

    private void applyMission(IMapMission mission) {
        if (baseSettings == null) {
            baseSettings = mapGen.Settings;
        }
        mapGen.Seed = mission.MapSettings.seed.ToString();

        MapGenerationSettings settings = Instantiate(baseSettings);
        Vector2Int size = forcedTileMapSettings != null ? forcedSize : mission.MapSettings.sizeVector;
        if (size.x > 0 && size.y > 0) {
            settings.minWidth = settings.maxWidth = size.x;
            settings.minHeight = settings.maxHeight = size.y;
        }

        var requiredTiles = new List<FirstPassTile>();
        if (mission is IFirstTileRequirementProvider provider) {
            requiredTiles.AddRange(provider.RequiredTiles);
        }

        foreach (PriorityLevel level in settings.priorityLevels) {
            foreach (PriorityLevel.GeneratorConfiguration configuration in level.generatorConfigurations) {
                if (configuration.generator is TileMapGenSetting tileMapSettings) {
                    configuration.generator = adjustTileMapSettings(forcedTileMapSettings != null ? forcedTileMapSettings : tileMapSettings, requiredTiles);
                }
            }
        }
        mapGen.Settings = settings;
    }

    private TileMapGenSetting adjustTileMapSettings(TileMapGenSetting original, List<FirstPassTile> requiredTiles) {
        TileMapGenSetting settings = Instantiate(original);
        var required = new List<FirstPassTile>(requiredTiles);
        foreach (TileOverride tileOverride in tileOverrides) {
            foreach (FirstPassPackage package in settings.firstPasses) {
                replace(package.possibleTiles, tileOverride.originalTile, tileOverride.newTile);
            }
            if (tileOverride.overrideRequiredTiles) {
                replace(required, tileOverride.originalTile, tileOverride.newTile);
            }
        }

        settings.firstPasses = settings.firstPasses.Concat(required.Select(tile => new FirstPassPackage {
            RequiredToPlace = true,
            GenerationCount = 1,
            chanceToGenerateEach = 1f,
            possibleTiles = new List<FirstPassTile> { tile }
        })).ToArray();
        return settings;
    }

    private static void replace(List<FirstPassTile> tiles, FirstPassTile originalTile, FirstPassTile newTile) {
        for (int i = 0; i < tiles.Count; i++) {
            if (tiles[i] == originalTile) {
                tiles[i] = newTile;
            }
        }
    }
}
