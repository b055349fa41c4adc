/*
 * Tutorial asset whose Adjust forces a fixed map size and generation settings and can force a
 * survivor, a loot crate and objectives. It also makes every progress-based zombie spawner skip a
 * day and sets the tutorial state.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "RA/Tutorial Mission Adjuster")]
public sealed class TutorialMissionAdjuster : AbstractMissionAdjuster {
    [SerializeField]
    private Vector2Int missionSize;

    [SerializeField]
    private MapGeneration.TileMapGenSetting mapGenSettings;

    [SerializeField]
    private ObjectiveList Objectives;

    [SerializeField]
    private TutorialState forcedState;

    [SerializeField]
    private bool forceASurvivorMission;

    [SerializeField]
    private bool forceALootCrate;


    [SerializeField]
    private bool ignoreTileConnectingPass = true;
    public override void Adjust() {
        FindObjectOfType<AdjustMapToMission>().ForceTileMapSettings(mapGenSettings, missionSize);
        // The flag is set only when this option is on; when it is off, the generator's flag is
        // left untouched.
        if (ignoreTileConnectingPass)
            FindObjectOfType<TileMapGenerator>().IgnoreTileConnectingPass = true;

        if (forceASurvivorMission) {
            var sSpawner = FindObjectOfType<SurvivorLootSpawner>();
            sSpawner.ForceSurvivor = true;
        }

        if (forceALootCrate) {
            var crateSpawner = GameObjectSingleton<SingletonLookup>.Instance.InstanceOfType<LootCrateSpawner>();
            crateSpawner.SpawnCrateThisWave = true;
        }

        // Without an objective list, the objective system keeps its existing setup.
        if (Objectives != null) {
            var objSystem = FindObjectOfType<MissionBasedObjectiveSysten>();
            objSystem.SetupObjectivesForDay(Objectives);
        }

        // Every ProgressBasedZombieSpawner in the scene is told to skip spawning for one day.
        foreach (var spawner in FindObjectsOfType<ProgressBasedZombieSpawner>())
            spawner.DontSpawnForOneDay = true;

        GameObjectSingleton<TutorialManager>.Instance.currentState = forcedState;
    }
}
