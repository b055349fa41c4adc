// The "Game" scene's pieces for the zombies of a day (their spawners, the kinds a run meets by threat, the day's
// events) and for the final wave (the final-wave mission; the factory's rooms, doors, keys, alarms and boss).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>A kind of zombie of these stats with one level-0 prefab of the enemy class T (back to the pool when the day
        /// is won).</summary>
        static ZombieType Kind<T>(string id, int rewardPoints, float maxHealth, float damage, float speed = 2f) where T : StupidEnemy
        {
            var type = ScriptableObject.CreateInstance<ZombieType>();
            Set(Set(Set(Set(type, "id", id), "maxHealth", maxHealth), "damage", damage), "movementSpeed", speed);
            Set(type, "rarity", Set(ScriptableObject.CreateInstance<Rarity>(), "enemyRewardPoints", rewardPoints));
            var prefab = EngineLoop.CreatePrefab(id);
            prefab.AddComponent<CircleCollider2D>();
            prefab.AddComponent<Pathfinding.AIPathDD>();
            prefab.AddComponent<RemoveOnWaveWon>();
            Set(type, "leveledPrefabs", new StupidEnemy[] { Set(prefab.AddComponent<T>(), "typeStats", type) });
            return type;
        }

        /// <summary>The day's zombies (J14, J15, J16): the kinds a run meets by threat
        /// iteration (tier 0 the walker, tier 1 the runner, then one of the special enemies an iteration) on the map's zombie spawner,
        /// which spawns two zombies at a time after three initial ones on the map and two lurking ones; the day's missions are
        /// of normal threat on the first day and up to hard after it, each with one of the day events (DayEvents) drawn for its
        /// card (GameEventManager runs it on the map day). Returns the day events.</summary>
        static AbstractGameEvent[] AddZombies()
        {
            var walker = Kind<StupidEnemy>("walker", 1, 40f, 10f);
            var runner = Kind<StupidEnemy>("runner", 2, 30f, 8f, speed: 3f);
            var specials = SpecialKinds();
            DayZombies(new[] { new[] { walker }, new[] { runner }, specials }, initial: 3, lurking: 2, amount: 2);

            var dayEvents = DayEvents(walker, runner, specials[0]);
            var events = Set(ScriptableObject.CreateInstance<GameEventProgression>(), "eventProbability", 1f);
            Set(events, "progressionIndependentEvents", System.Array.ConvertAll(dayEvents, e => new GameEventProgression.WeightedEvent { Event = e, weight = 1 }));
            foreach (var generator in GameObject.FindObjectOfType<RAGameManager>().MissionManager.DefaultMissionGenerators)
                Set(Set(Set(generator, "minThreatLevel", MapThreatLevel.NORMAL), "maxThreatLevel", MapThreatLevel.HARD), "gameEventProgression", events);
            return dayEvents;
        }

        /// <summary>The day's zombies without their day events (see AddZombies): the kinds of each tier, the spawner spawns this
        /// amount at a time.</summary>
        static void DayZombies(ZombieType[][] tiers, int initial, int lurking, int amount)
        {
            var difficulty = GameObject.FindObjectOfType<DifficultySelectionState>().CurrentDifficulty;
            Set(Set(difficulty, "spawnAmountModifier", 1f), "spawnFrequencyModifier", 1f);
            Make("TutorialManager", null, typeof(TutorialManager));
            Make("ZombieThreatManager", null, typeof(ZombieThreatManager));
            Make("EnemySpawnObserver", null, typeof(EnemySpawnObserver));
            if (GameObject.FindObjectOfType<GameEventManager>() == null) Make("GameEventManager", null, typeof(GameEventManager));
            Set(Make("LurkingSpawnpoint", null, typeof(InitialLurkingZombieSpawnpoint)).GetComponent<InitialLurkingZombieSpawnpoint>(), "spawnRadius", 1f);

            TieredAvailableZombies Tier(ZombieType[] types) => Set(ScriptableObject.CreateInstance<TieredAvailableZombies>(), "availableZombies",
                System.Array.ConvertAll(types, type => new ZombieSpawn { ZombieType = type, SpawnWeight = 1 }));
            var root = Make("ZombieSpawner", null);
            root.SetActive(false);
            var available = Set(root.AddComponent<AvailableZombieManager>(), "tiers", System.Array.ConvertAll(tiers, Tier));
            var spawner = root.AddComponent<ProgressBasedZombieSpawner>();
            Set(spawner, "amount", amount);
            Set(spawner, "maxEnemies", 30);
            Set(spawner, "minSpawnFrequency", 5f);
            Set(spawner, "maxSpawnFrequency", 10f);
            Set(spawner, "spawnPoints", new Transform[0]);
            Set(spawner, "availableZombies", available);
            var initialSpawner = root.AddComponent<InitialZombieSpawner>();
            Set(initialSpawner, "map", GameObject.FindObjectOfType<MapGeneration.MapGenerationCoordinator>().GetComponent<RectTransform>());
            Set(initialSpawner, "numberOfZombies", initial);
            Set(initialSpawner, "spawner", spawner);
            var lurkingSpawner = root.AddComponent<InitialLurkingZombieSpawner>();
            Set(lurkingSpawner, "numberOfZombies", lurking);
            Set(lurkingSpawner, "spawner", spawner);
            root.SetActive(true);
        }

        /// <summary>Adds the final wave to the day (after the day's zombies): the final-wave mission among the day's missions
        /// (offered once the run holds all four map pieces), and a factory of two rooms that the FinalWaveController runs.
        /// The first room's boss (KillSpecificZombie, a zombie kind of its own) drops the key of its door; in the second
        /// room (FactoryEventRoomNormalSpawns) a machine holds the key of the last door; the mission card shows the boss. Each
        /// room has a zombie spawner, an alarm after a few seconds and a locked door next to its spawn point. Once the map is
        /// made, the rooms are put at these offsets from the map's survivor spawn point and turned to its facing (y into the map,
        /// where the truck drives in; the first room is the one nearest the spawn point, where the truck stands as the wave
        /// starts): the first room's zombies come from the map's edge, the second's from further in. They stand on the final
        /// wave's map only.</summary>
        static void AddFactory(Vector3 first, Vector3 second)
        {
            var missions = GameObject.FindObjectOfType<RAGameManager>().MissionManager;
            var finalMission = Set(ScriptableObject.CreateInstance<FinalWaveMissionGenerator>(), "missionId", "final");
            Set(missions, "finalMissionGenerator", Set(finalMission, "minAvailableWave", 0));

            var key = EngineLoop.CreatePrefab("FactoryKey");
            key.AddComponent<CircleCollider2D>();
            key.AddComponent<LootableFactoryKey>();

            var bossRoom = ScriptableObject.CreateInstance<KillSpecificZombie>();
            var boss = Boss();
            // The mission card shows the final wave's boss (from a spawn event of it) in a picture of its own.
            var card = (MissionCard)typeof(AbstractInventoryPanel).GetField("itemPrefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .GetValue(Object.FindObjectOfType<MissionsPanel>(true));
            Set(card, "bossReference", Set(ScriptableObject.CreateInstance<GenericSpawnEvent>(), "possibleEnemyToSpawn", new[] { boss.gameObject }));
            Set(card, "bossField", Make("Boss", card.transform, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>());
            Set(Set(Set(bossRoom, "enemy", boss.gameObject), "keyPrefab", key), "timeUntilAlarm", 5f);
            var machineRoom = ScriptableObject.CreateInstance<FactoryEventRoomNormalSpawns>();
            Set(machineRoom, "timeUntilAlarm", 5f);
            Set(GameObject.FindObjectOfType<FinalWaveController>(), "rooms", new AbstractFactoryEventRoom[] { bossRoom, machineRoom });

            var rooms = new[] { Room("BossRoom", new Vector3(0f, -3f, 0f)), Room("MachineRoom", new Vector3(0f, 5f, 0f)) };
            var machine = Make("Machine", rooms[1].transform, typeof(CircleCollider2D), typeof(GenericLootableMachine));
            machine.transform.localPosition = new Vector3(0f, -1f, 0f);
            Set(Set(machine.GetComponent<GenericLootableMachine>(), "timeNeeded", 1f), "containedPrefabs", new[] { key });
            // The survivors follow the team to an opened factory door.
            Get<GameObject>(Object.FindObjectOfType<SurvivorManager>(), "characterPrefab").AddComponent<GroupToFactoryDoorHandler>();
            foreach (var room in rooms) room.gameObject.SetActive(false);
            var game = GameObject.FindObjectOfType<RAGameManager>();
            game.OnMissionSelected += () => { foreach (var room in rooms) room.gameObject.SetActive(game.MissionManager.SelectedMission is FinalWaveMission); };
            OnMapMade(spawn =>
            {
                rooms[0].transform.SetPositionAndRotation(spawn.TransformPoint(first), spawn.rotation);
                rooms[1].transform.SetPositionAndRotation(spawn.TransformPoint(second), spawn.rotation);
            });
        }

        /// <summary>A factory room: its spawn point, a spawner (started by the room's event; the day's kinds of zombie) with one
        /// zombie spawn at this offset from the spawn point, an alarm over that spawner, and a locked door beside the spawn point
        /// (a FactoryDoorLock showing the door only with a key).</summary>
        static FactoryRoom Room(string name, Vector3 zombieSpawnOffset)
        {
            var room = Make(name, null);
            room.SetActive(false);
            var spawnPoint = Make("SpawnPoint", room.transform);
            Set(room.AddComponent<FactoryRoom>(), "spawnPoint", spawnPoint.transform);

            var zombieSpawn = Make("ZombieSpawn", room.transform);
            zombieSpawn.transform.localPosition = zombieSpawnOffset;
            var spawner = Make("Spawner", room.transform, typeof(ProgressBasedZombieSpawner)).GetComponent<ProgressBasedZombieSpawner>();
            Set(Set(Set(spawner, "noAutoStart", true), "spawnPoints", new[] { zombieSpawn.transform }), "amount", 1);
            Set(Set(Set(spawner, "maxEnemies", 3), "minSpawnFrequency", 5f), "maxSpawnFrequency", 10f);
            Set(spawner, "availableZombies", Object.FindObjectOfType<AvailableZombieManager>());

            var alarm = Make("Alarm", room.transform, typeof(AudioSource), typeof(FactoryAlarmSystem)).GetComponent<FactoryAlarmSystem>();
            Set(alarm, "alarmRepresentation", Make("AlarmLight", alarm.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
            Set(Set(alarm, "alarmAudio", alarm.GetComponent<AudioSource>()), "alarmTickIntervall", 5f);
            Set(alarm, "spawners", new[] { spawner });

            var door = Make("Door", room.transform);
            door.transform.localPosition = new Vector3(1f, 0f, 0f);
            var open = Make("Lootable", door.transform, typeof(CircleCollider2D), typeof(SpriteRenderer), typeof(FactoryDoor));
            Set(Set(open.GetComponent<FactoryDoor>(), "doorRenderer", open.GetComponent<SpriteRenderer>()), "timeNeeded", 1f);
            Set(open.GetComponent<FactoryDoor>(), "containedPrefabs", new GameObject[0]);
            Make("Target", open.transform, typeof(BaseCharacterTarget));
            var locked = Make("Locked", door.transform, typeof(SpriteRenderer));
            Set(Set(door.AddComponent<FactoryDoorLock>(), "lootable", open), "unlootable", locked);
            room.SetActive(true);
            return room.GetComponent<FactoryRoom>();
        }
    }
}
